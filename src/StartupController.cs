/*
 * Runs the startup scene. On the first launch it saves default unlock flags and volumes and picks
 * a language from the device's system language. A coroutine then shows the localized loading text
 * at the end of the frame. It subscribes to manager messages in Awake and removes them in
 * OnDestroy, and once the managers report they have started, it asks the mission manager to load
 * the SandBox scene behind its loading screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartupController : MonoBehaviour
{
    [SerializeField]
    private Text loadingText;

   

    private void Awake()
    {
        // Awake runs before any Start in the scene, so the listeners are registered before any
        // Start method runs.
        Messenger<int, int>.AddListener("MANAGERS_PROGRESS", OnManagersProgress);
        Messenger.AddListener("MANAGERS_STARTED", OnManagersStarted);
    }
    
    void Start()
    {
        // GetInt returns 0 for a missing key, so this block runs only while the saved FirstLaunch
        // value is not yet 1.
        if (PlayerPrefs.GetInt("FirstLaunch") != 1)
        {
            PlayerPrefs.SetInt("FirstLaunch", 1);
            PlayerPrefs.SetInt("platformWorld", 1);
            PlayerPrefs.SetInt("greenballWorld", 1);
            PlayerPrefs.SetInt("torchWorld", 1);
            PlayerPrefs.SetInt("playerWorld", 1);
            PlayerPrefs.SetInt("GB", 1);
            PlayerPrefs.SetInt("myWorld", 1);
            PlayerPrefs.SetFloat("SoundVolume", 0.3f);
            PlayerPrefs.SetFloat("MusicVolume", 0.3f);
            PlayerPrefs.SetInt("Access1", 1);
            // FirstLaunchGame runs after the defaults are set and calls PlayerPrefs.Save in every
            // branch, so the defaults are written along with the language.
            FirstLaunchGame();
        }

        StartCoroutine(LateLoading());
    }

    
    //Поиск и соответствие языка пользователя (при первом запуске языка)
    void FirstLaunchGame()
    {
        // The system language name is matched as a string, and any language not listed, such as
        // Dutch, falls back to English. The saved integer is the position in LanguageName, so
        // Spanish stores 3.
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
            default:
                PlayerPrefs.SetInt("language", (int)LanguageName.EN);
                LanguageManager.instance.SetLang("EN");
                PlayerPrefs.Save();
                break;
        }
    }

    //Запуск корутин
    IEnumerator LateLoading()
    {
        // Waiting for the end of the frame means the word lookup happens after every Start of that
        // frame has run.
        yield return new WaitForEndOfFrame();

        loadingText.text = LanguageManager.instance.GetWord("Loading");
        // Arabic text is passed through ArabicFixer and shown at font size 70; other languages
        // keep the font size set on the Text.
        if (PlayerPrefs.GetInt("language") == (int)LanguageName.AR)
        {
            loadingText.text = ArabicSupport.ArabicFixer.Fix(loadingText.text);
            loadingText.fontSize = 70;
        }  
    }

    /// <summary>
    /// Removing both listeners here stops the messenger from calling handlers on this object after
    /// it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("MANAGERS_PROGRESS", OnManagersProgress);
        Messenger.RemoveListener("MANAGERS_STARTED", OnManagersStarted);
    }
    private void OnManagersProgress(int numReady, int numModules)
    {
    }

    private void OnManagersStarted()
    {
        // The scene is loaded by name through SceneManager, so SandBox has to be a scene included
        // in the build.
        Managers.Mission.activeScreen("SandBox");
    }
    //Язык пользователя
    private enum LanguageName
    {
        /// <summary>
        /// Each name's position is the integer saved under the language key, so reordering the
        /// names would change what stored values mean.
        /// </summary>
        EN, RU, JP, ES, PT, DE, CNT, CNS, IT, FR, AR, KR
    };
}
