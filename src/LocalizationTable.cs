using System;
using System.Collections.Generic;
using UnityEngine;

namespace NorderenLocalization
{
    /// <summary>
    /// The dialogue texts: one entry per key with its text in each language, in language order.
    /// The asset is loaded from Resources at "Localization".
    /// </summary>
    [CreateAssetMenu(fileName = "Localization", menuName = "Localization/Table")]
    public class LocalizationTable : ScriptableObject
    {
        public const string ResourcePath = "Localization";

        // Index of the selected language in each entry's texts.
        public static int SelectedLanguage;

        public List<Entry> entries = new List<Entry>();

        /// <summary>
        /// The text for key in the selected language (the first language when that one is missing),
        /// or the key when there is no table or entry.
        /// </summary>
        public static string GetText(string key)
        {
            LocalizationTable table = Resources.Load<LocalizationTable>(ResourcePath);
            if (table == null || table.entries == null)
                return key;

            foreach (Entry entry in table.entries)
            {
                if (entry == null || entry.key != key || entry.texts == null || entry.texts.Length == 0)
                    continue;

                if (SelectedLanguage >= 0 && SelectedLanguage < entry.texts.Length)
                    return entry.texts[SelectedLanguage];
                return entry.texts[0];
            }
            return key;
        }

        [Serializable]
        public class Entry
        {
            public string key;
            public string[] texts;
        }
    }
}
