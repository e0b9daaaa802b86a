using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The free coins button of the game over screen. While the end time saved under EndTimeYear ...
/// EndTimeSecond is ahead, the button can't be pressed and shows the time left.
/// </summary>
public class UnityAdsButton : MonoBehaviour
{
    public static UnityAdsButton Instance { get; private set; }

    [SerializeField]
    private Text timerText;

    private Button button;
    private bool timerOn;

    private void Awake()
    {
        Instance = this;
        button = GetComponent<Button>();
    }

    public void EnableTimer()
    {
        button.interactable = false;
        timerOn = true;
        timerText.gameObject.SetActive(true);
        Update();
    }

    public void DisableTimer()
    {
        button.interactable = true;
        timerOn = false;
        timerText.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!timerOn)
        {
            return;
        }
        DateTime endTime = new DateTime(PlayerPrefs.GetInt("EndTimeYear"), PlayerPrefs.GetInt("EndTimeMonth"),
            PlayerPrefs.GetInt("EndTimeDay"), PlayerPrefs.GetInt("EndTimeHour"),
            PlayerPrefs.GetInt("EndTimeMinute"), PlayerPrefs.GetInt("EndTimeSecond"));
        TimeSpan timeLeft = endTime.Subtract(DateTime.Now);
        if (timeLeft.Ticks > 0)
        {
            timerText.text = timeLeft.ToString(@"hh\:mm\:ss");
        }
        else
        {
            DisableTimer();
        }
    }
}
