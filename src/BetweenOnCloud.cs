/*
 * Each time this object is enabled, it shows every listed cloud when the saved world is 5 and shop
 * mode is off, and hides them all otherwise.
 */
using UnityEngine;

public class BetweenOnCloud : MonoBehaviour
{
    [SerializeField]
    private GameObject[] betweenClouds;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("playerWorld") == 5 && PlayerPrefs.GetInt("isShopWorld") != 1)
        {
            for (int i = 0; i < betweenClouds.Length; i++)
            {
                betweenClouds[i].SetActive(true);
            }
        } else {
            for (int i = 0; i < betweenClouds.Length; i++)
            {
                betweenClouds[i].SetActive(false);
            }
        }
    }
}
