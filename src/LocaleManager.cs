using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton that hands out the game's display strings by key. The strings are read once
/// from the locale XML in Resources: <string key="...">text</string> under the root.
/// </summary>
public class LocaleManager : MonoBehaviour
{
    public static LocaleManager instance;

    private Dictionary<string, string> localeStrings = new Dictionary<string, string>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        TextAsset localeFile = Resources.Load("Xmls/Locale/English") as TextAsset;
        XDocument doc = XDocument.Parse(localeFile.text);
        foreach (XElement item in doc.Root.Elements("string"))
        {
            localeStrings[item.Attribute("key").Value] = item.Value;
        }
    }

    /// <summary>
    /// Returns the text for key; a key missing from the file comes back as itself.
    /// </summary>
    public string GetLocaleString(string key)
    {
        string text;
        if (localeStrings.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
