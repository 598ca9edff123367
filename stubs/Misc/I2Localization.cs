// Stand-in for I2 Localization (I2.Loc.LocalizationManager): translations read from the terms file
// Resources/I2Languages.tsv (a Key column, then one column for each language). An empty cell falls
// back to the first language; a term the file lacks comes back empty.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string[] languages;
        static Dictionary<string, string[]> terms;
        static string current;

        static void Load()
        {
            if (terms != null) return;
            terms = new Dictionary<string, string[]>();
            var asset = Resources.Load("I2Languages") as TextAsset;
            var lines = asset == null ? new string[0] : asset.text.Replace("\r", "").Split('\n');
            languages = lines.Length > 0 ? lines[0].Split('\t') : new[] { "Key", "English" };
            for (int i = 1; i < lines.Length; i++)
            {
                var cells = lines[i].Split('\t');
                if (cells[0].Length > 0) terms[cells[0]] = cells;
            }
            current = languages.Length > 1 ? languages[1] : "English";
        }

        public static string CurrentLanguage
        {
            get { Load(); return current; }
            set { Load(); if (Array.IndexOf(languages, value) > 0) current = value; }
        }

        public static string GetTermTranslation(string term, bool FixForRTL = true)
        {
            Load();
            if (term == null || !terms.TryGetValue(term, out var cells)) return string.Empty;
            int col = Array.IndexOf(languages, current);
            string text = col > 0 && col < cells.Length ? cells[col] : "";
            if (text.Length == 0 && cells.Length > 1) text = cells[1];
            return text.Replace("\\n", "\n");
        }
    }
}
