// Stand-in for Lean Localization: reads the game's phrase table (Localization.tsv beside the build).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        static Dictionary<string, Dictionary<string, string>> phrases;
        static string currentLanguage = "English";

        static LeanLocalization() { UnityEngine.Engine.Resetting += () => currentLanguage = "English"; }

        public static void SetCurrentLanguageAll(string newLanguage) { currentLanguage = newLanguage; }

        /// <summary>The phrase in the current language, or null where it has none.</summary>
        public static string GetTranslationText(string name)
        {
            // Phrases come from the tab-separated file, read on first lookup, not from Lean's
            // phrase components in the scene. A missing file throws here.
            phrases = phrases ?? Load(Path.Combine(AppContext.BaseDirectory, "Localization.tsv"));
            return phrases.TryGetValue(name, out var row) && row.TryGetValue(currentLanguage, out var text) && text != "" ? text : null;
        }

        static Dictionary<string, Dictionary<string, string>> Load(string path)
        {
            var lines = File.ReadAllLines(path).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToList();
            string[] languages = lines[0];
            return lines.Skip(1).ToDictionary(cells => cells[0],
                cells => Enumerable.Range(1, Math.Min(cells.Length, languages.Length) - 1).ToDictionary(i => languages[i], i => cells[i]));
        }
    }
}
