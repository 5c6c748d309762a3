using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's texts from StreamingAssets/localisation.txt, one "cle=texte" per line, and
/// gives the text of a key. Sits on the object named "LocalizationManager" beside PlayerData.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public bool mortActive = true;

    private Dictionary<string, string> localizedText = new Dictionary<string, string>();

    void Awake()
    {
        // Set in Awake so every Start can already ask for its texts.
        instance = this;
        LoadLocalizedText();
    }

    void LoadLocalizedText()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "localisation.txt");
        foreach (string ligne in File.ReadAllLines(filePath))
        {
            int index = ligne.IndexOf('=');
            if (index > 0)
            {
                localizedText[ligne.Substring(0, index)] = ligne.Substring(index + 1);
            }
        }
    }

    public string GetLocalizedValue(string key)
    {
        string value;
        // An unknown or empty key gives an empty text, since callers show the result as it is.
        if (!string.IsNullOrEmpty(key) && localizedText.TryGetValue(key, out value))
        {
            return value;
        }
        return string.Empty;
    }
}
