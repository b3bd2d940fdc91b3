using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads and writes the game's XML data. Application resources are the defaults shipped in
/// Resources; persistent resources are the player's copies in Application.persistentDataPath.
/// </summary>
public static class XMLParser
{
    public enum FileLocation
    {
        PersistantResource,
        ApplicationResource
    }

    public static bool fileExists(string fileName, FileLocation location)
    {
        if (location == FileLocation.PersistantResource)
        {
            return File.Exists(Path.Combine(Application.persistentDataPath, fileName));
        }
        TextAsset asset = Resources.Load(fileName) as TextAsset;
        return asset != null && !string.IsNullOrEmpty(asset.text);
    }

    /// <summary>
    /// fileName is a file name in persistentDataPath, or a Resources path without extension.
    /// isDataFile marks the .dat save files; both kinds are plain XML text.
    /// </summary>
    public static XDocument ParseXML(string fileName, FileLocation location, bool isDataFile)
    {
        if (location == FileLocation.PersistantResource)
        {
            return XDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, fileName)));
        }
        TextAsset asset = Resources.Load(fileName) as TextAsset;
        return XDocument.Parse(asset.text);
    }

    /// <summary>
    /// Writes the whole document to fileName in persistentDataPath, replacing the old copy.
    /// </summary>
    public static void SaveXML(XDocument doc, string fileName, bool isDataFile)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), doc.ToString());
    }
}
