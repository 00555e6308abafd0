using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Texts by key in the player's language, read once from the Resources asset texts/language (an XML file). Each
/// <text key="..."> entry holds one child per language code (es, en, pt, jp). A key the table
/// lacks comes back as it is, so raw names can be passed in too.
/// </summary>
public class Translation
{
    private static Translation instance = null;

    /// <summary>
    /// Used when a key has no text in the language asked for.
    /// </summary>
    private const string m_DefaultLanguage = "en";

    /// <summary>
    /// key -> (language code -> text).
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> m_Texts;

    public static Translation GetInstance()
    {
        if (instance == null)
        {
            instance = new Translation();
        }
        return instance;
    }

    private Translation()
    {
        m_Texts = new Dictionary<string, Dictionary<string, string>>();
        loadTexts();
    }

    private void loadTexts()
    {
        TextAsset file = Resources.Load<TextAsset>("texts/language");
        if (file == null)
        {
            Debug.LogError("Translation: language file texts/language not found");
            return;
        }

        XDocument doc = XDocument.Parse(file.text);
        foreach (XElement text in doc.Root.Elements("text"))
        {
            XAttribute key = text.Attribute("key");
            if (key == null || key.Value == string.Empty)
            {
                continue;
            }

            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (XElement language in text.Elements())
            {
                values[language.Name.LocalName] = language.Value;
            }
            m_Texts[key.Value] = values;
        }
    }

    /// <summary>
    /// Two-letter code of a language: "es", "pt", "jp", or "en" for any other.
    /// </summary>
    private string getLanguageCode(SystemLanguage language)
    {
        if (language == SystemLanguage.Spanish)
        {
            return "es";
        }
        else if (language == SystemLanguage.Portuguese)
        {
            return "pt";
        }
        else if (language == SystemLanguage.Japanese)
        {
            return "jp";
        }
        return "en";
    }

    /// <summary>
    /// The device language as the game's code: "es", "en", "pt" or "jp".
    /// </summary>
    public string getSystemLanguage()
    {
        return getLanguageCode(Application.systemLanguage);
    }

    /// <summary>
    /// Text of the key in the device language.
    /// </summary>
    public string getString(string key)
    {
        return getStringByCode(key, getSystemLanguage());
    }

    /// <summary>
    /// Text of the key in the given language (for instance English for analytics names).
    /// </summary>
    public string getStringByLanguage(string key, SystemLanguage language)
    {
        return getStringByCode(key, getLanguageCode(language));
    }

    /// <summary>
    /// True when the string is a key of the table, i.e. getString would translate it.
    /// </summary>
    public bool isTranslatedString(string key)
    {
        return !string.IsNullOrEmpty(key) && m_Texts.ContainsKey(key);
    }

    /// <summary>
    /// Falls back to English, then to the key itself.
    /// </summary>
    private string getStringByCode(string key, string code)
    {
        if (key == null)
        {
            return string.Empty;
        }

        Dictionary<string, string> values;
        if (!m_Texts.TryGetValue(key, out values))
        {
            return key;
        }

        string text;
        if (values.TryGetValue(code, out text) || values.TryGetValue(m_DefaultLanguage, out text))
        {
            return text;
        }
        return key;
    }
}
