using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Gives the words of the current language, read from Resources/Languages/CODE.xml. It sits on the
/// Managers object, so both scenes use the same one. Starts in the language saved under "language".
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance { get; private set; }

    //Коды языков в порядке номеров, сохраненных в "language"
    private static readonly string[] languageCodes = { "EN", "RU", "JP", "ES", "PT", "DE", "CNT", "CNS", "IT", "FR", "AR", "KR" };

    private Dictionary<string, string> words = new Dictionary<string, string>();

    private void Awake()
    {
        instance = this;
        SetLang(languageCodes[PlayerPrefs.GetInt("language")]);
    }

    public void SetLang(string languageCode)
    {
        TextAsset file = Resources.Load("Languages/" + languageCode) as TextAsset;
        XmlDocument document = new XmlDocument();
        document.LoadXml(file.text);

        words.Clear();
        foreach (XmlNode word in document.SelectNodes("/words/word"))
        {
            words[word.Attributes["key"].Value] = word.InnerText;
        }
    }

    public string GetWord(string key)
    {
        return words[key];
    }
}
