// Stand-in for I2 Localization's LocalizationManager: the current language and term translations, read from Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Terms come from the text asset Resources/I2Languages (e.g. I2Languages.txt), UTF-8, one line
    /// each, cells separated by tabs:
    ///   first line:  Term&lt;TAB&gt;English|en&lt;TAB&gt;Thai|th ...   (language name, '|', language code)
    ///   other lines: AssetsBehaviour/desc_1&lt;TAB&gt;English text&lt;TAB&gt;Thai text ...
    /// A "\n" inside a cell stands for a line break. Empty lines are skipped. Until the file is found,
    /// there is no language (CurrentLanguage is "") and no term.
    /// The first language is current until another is set; setting a language that the file does not
    /// list leaves the current one, as I2 does. GetTermTranslation gives null for a term that is not
    /// listed, and an empty string for a cell that is missing.
    /// </summary>
    public static class LocalizationManager
    {
        public const string TermsFile = "I2Languages";

        private static List<string> _languages;
        private static List<string> _codes;
        private static Dictionary<string, string[]> _terms;
        private static int _current;

        public static string CurrentLanguage
        {
            get
            {
                Load();
                return _current < _languages.Count ? _languages[_current] : string.Empty;
            }
            set
            {
                Load();
                int index = _languages.IndexOf(value);
                if (index >= 0) _current = index;
            }
        }

        public static string CurrentLanguageCode
        {
            get
            {
                Load();
                return _current < _codes.Count ? _codes[_current] : string.Empty;
            }
        }

        public static string GetTermTranslation(string Term)
        {
            Load();
            string[] cells;
            if (Term == null || _terms == null || !_terms.TryGetValue(Term, out cells)) return null;
            return _current + 1 < cells.Length ? cells[_current + 1] : string.Empty;
        }

        private static void Load()
        {
            if (_terms != null) return;
            _languages = new List<string>();
            _codes = new List<string>();
            // Without the file nothing is kept, so the next call looks again.
            TextAsset asset = Resources.Load<TextAsset>(TermsFile);
            if (asset == null) return;
            _terms = new Dictionary<string, string[]>();
            bool header = true;
            foreach (string line in asset.text.Split('\n'))
            {
                string trimmed = line.TrimEnd('\r');
                if (trimmed.Length == 0) continue;
                string[] cells = trimmed.Split('\t');
                if (header)
                {
                    header = false;
                    for (int i = 1; i < cells.Length; i++)
                    {
                        int bar = cells[i].IndexOf('|');
                        _languages.Add(bar < 0 ? cells[i] : cells[i].Substring(0, bar));
                        _codes.Add(bar < 0 ? string.Empty : cells[i].Substring(bar + 1));
                    }
                    continue;
                }
                for (int i = 1; i < cells.Length; i++) cells[i] = cells[i].Replace("\\n", "\n");
                _terms[cells[0]] = cells;
            }
        }
    }
}
