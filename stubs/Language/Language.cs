// Stand-in of the localisation plug-in: reads its sheets from the tab-separated file Resources/Language.txt
// next to the assemblies and answers Get in the current language (English at start); a missing key gives "empty".
using System;
using System.Collections.Generic;
using System.IO;

public static class Language
{
    static Dictionary<string, string[]> rows;      // "sheet\tkey" -> texts, one per language column
    static string[] languages;                     // the language codes of the columns, English first
    static int current;                            // column of the current language

    /// <summary>The text of key in sheetTitle, in the current language; English where that language has
    /// no text of its own; "empty" when the sheet has no such key.</summary>
    public static string Get(string key, string sheetTitle)
    {
        Load();
        string[] texts;
        if (!rows.TryGetValue(sheetTitle + "\t" + key, out texts)) return "empty";
        string text = current < texts.Length ? texts[current] : "";
        if (text == "") text = texts.Length > 0 ? texts[0] : "";
        return text == "" ? "empty" : text;
    }

    /// <summary>Makes langCode ("EN", "FR", "ES", "DE", "RU", "IT") the current language. A code without
    /// a column of its own reads English.</summary>
    public static void SwitchLanguage(string langCode)
    {
        Load();
        int column = Array.IndexOf(languages, langCode);
        current = column < 0 ? 0 : column;
    }

    static void Load()
    {
        if (rows != null) return;
        rows = new Dictionary<string, string[]>();
        languages = new string[] { "EN" };
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Language.txt");
        if (!File.Exists(path)) return;
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] cells = line.Split('\t');
            if (cells.Length < 3) continue;
            string[] texts = new string[cells.Length - 2];
            Array.Copy(cells, 2, texts, 0, texts.Length);
            // The first row names the columns: sheet, key, then the language codes.
            if (cells[0] == "sheet") languages = texts;
            else rows[cells[0] + "\t" + cells[1]] = texts;
        }
    }
}
