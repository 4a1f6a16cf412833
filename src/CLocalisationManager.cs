using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's text, read from Data/Localisation.txt: one "key=text" a line, "\n" for a line break.
/// An unknown key comes back as itself.
/// </summary>
public class CLocalisationManager
{
    public enum ETextType
    {
        EAllText
    }

    private static Dictionary<string, string> texts;

    public static string GetText(string key)
    {
        return GetText(key, ETextType.EAllText);
    }

    public static string GetText(string key, ETextType type)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Data", "Localisation.txt");
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    texts[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
            }
        }
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }
}
