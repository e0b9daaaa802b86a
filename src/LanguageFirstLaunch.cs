/*
 * Sets the game language from the device's system language on first launch, then fills the loading
 * label with the localized "Loading" word. Start runs the language selection only when the stored
 * FirstLaunch value is 0, which is also what PlayerPrefs returns when the key is absent. It then
 * starts a coroutine that writes the label at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LanguageFirstLaunch : MonoBehaviour {

    /// <summary>
    /// The enum order is the stored value: EN is 0, RU is 1, and so on up to KR at 11. Reordering
    /// the enum changes what saved "language" numbers mean.
    /// </summary>
    private enum LanguageName { EN, RU, JP, ES, PT, DE, CNT, CNS, IT, FR, AR, KR }

    [SerializeField] Text loadingText;

    void Start () {
        if (PlayerPrefs.GetInt("FirstLaunch") == 0)
        {
            FirstLaunchGame();
        }
        // This starts after any first-launch selection, so the word lookup uses the newly set
        // language.
        StartCoroutine(LateLoading());
    }
    
    IEnumerator LateLoading()
    {
        // Waiting until the end of the frame lets every Start call of this frame run before
        // LanguageManager.instance is used here.
        yield return new WaitForEndOfFrame();
        loadingText.text = LanguageManager.instance.GetWord("Loading");
    }

    void FirstLaunchGame()
    {
        // The cases match SystemLanguage enum names as strings. Each case stores the enum value,
        // passes the matching code to LanguageManager and saves PlayerPrefs at once. Example: a
        // device set to Russian stores 1 and selects "RU".
        switch (Application.systemLanguage.ToString())
        {
            case "English":
                PlayerPrefs.SetInt("language", (int)LanguageName.EN);
                LanguageManager.instance.SetLang("EN");
                PlayerPrefs.Save();
                break;
            case "Russian":
                PlayerPrefs.SetInt("language", (int)LanguageName.RU);
                LanguageManager.instance.SetLang("RU");
                PlayerPrefs.Save();
                break;
            case "Japanese":
                PlayerPrefs.SetInt("language", (int)LanguageName.JP);
                LanguageManager.instance.SetLang("JP");
                PlayerPrefs.Save();
                break;
            case "Spanish":
                PlayerPrefs.SetInt("language", (int)LanguageName.ES);
                LanguageManager.instance.SetLang("ES");
                PlayerPrefs.Save();
                break;
            case "Portuguese":
                PlayerPrefs.SetInt("language", (int)LanguageName.PT);
                LanguageManager.instance.SetLang("PT");
                PlayerPrefs.Save();
                break;
            case "German":
                PlayerPrefs.SetInt("language", (int)LanguageName.DE);
                LanguageManager.instance.SetLang("DE");
                PlayerPrefs.Save();
                break;
            case "ChineseTraditional":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNT);
                LanguageManager.instance.SetLang("CNT");
                PlayerPrefs.Save();
                break;
            case "ChineseSimplified":
                PlayerPrefs.SetInt("language", (int)LanguageName.CNS);
                LanguageManager.instance.SetLang("CNS");
                PlayerPrefs.Save();
                break;
            case "Italian":
                PlayerPrefs.SetInt("language", (int)LanguageName.IT);
                LanguageManager.instance.SetLang("IT");
                PlayerPrefs.Save();
                break;
            case "French":
                PlayerPrefs.SetInt("language", (int)LanguageName.FR);
                LanguageManager.instance.SetLang("FR");
                PlayerPrefs.Save();
                break;
            case "Arabic":
                PlayerPrefs.SetInt("language", (int)LanguageName.AR);
                LanguageManager.instance.SetLang("AR");
                PlayerPrefs.Save();
                break;
            case "Korean":
                PlayerPrefs.SetInt("language", (int)LanguageName.KR);
                LanguageManager.instance.SetLang("KR");
                PlayerPrefs.Save();
                break;
            // Any system language not listed, including Unknown, falls back to English, stored as
            // 0.
            default: 
                PlayerPrefs.SetInt("language", (int)LanguageName.EN);
                LanguageManager.instance.SetLang("EN");
                PlayerPrefs.Save();
                break;
        }
    }

}
