/*
 * Loads a localized table of text keys and values from a Resources text asset and keeps it in
 * Data. GetLang first maps the system language to one of eight supported languages, and the result
 * names the asset to load. Instance lazily creates one shared reader, so callers must call Read
 * before using Data. Each successful Read replaces Data. If the asset is missing, Read returns
 * early and leaves Data as it was, which is null if Read has never succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

public class LanguageXmlReader
{
    private static LanguageXmlReader _instance;
    public Dictionary<string, string> Data;

    public static LanguageXmlReader Instance
    {
        get
        {
            return _instance ?? (_instance = new LanguageXmlReader());
        }
    }

    /// <summary>
    /// Belarusian and Ukrainian collapse to Russian, the six listed languages and Russian pass
    /// through unchanged, and anything else falls back to English; for example, Japanese loads the
    /// English table.
    /// </summary>
    public SystemLanguage GetLang(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Ukrainian:
            return SystemLanguage.Russian;
                
            case SystemLanguage.Polish:
            case SystemLanguage.Portuguese:
            case SystemLanguage.Spanish:
            case SystemLanguage.French:
            case SystemLanguage.German:
            case SystemLanguage.Italian:
            return language;
                
            default:
            return SystemLanguage.English;
        }
    }

    public void Read(SystemLanguage language)
    {
        // The asset path is the folder plus the enum's name, so German resolves to
        // "Xml/Language/German".
        string langPath = "Xml/Language/" + GetLang(language);
        var xml = Resources.Load(langPath) as TextAsset;
        if (!xml)
            return;

        var fileContents = new StringReader(xml.text);
        var reader = System.Xml.XmlReader.Create(fileContents);
        Data = new Dictionary<string, string>();

        string keyS = string.Empty;
        string valS = string.Empty;

        // A start element records its "key" attribute, which is null when absent, and a text node
        // records the value. The next end element stores the pair only if a key was set, then
        // clears both. A keyed element with no text is stored with an empty value, and a repeated
        // key makes Dictionary.Add throw.
        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case System.Xml.XmlNodeType.Element: // The node is an element.
                keyS = reader["key"];
                break;

                case System.Xml.XmlNodeType.Text:
                valS = reader.Value;
                break;

                case System.Xml.XmlNodeType.EndElement:
                if (!string.IsNullOrEmpty(keyS))
                {
                    Data.Add(keyS, valS);
                    keyS = string.Empty;
                    valS = string.Empty;
                }
                break;
            }
        }

        reader.Close();
    }
}
