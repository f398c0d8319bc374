using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

namespace NorderenLocalization
{
    /// <summary>
    /// The dialogue texts: one entry per key with its text in each language, in the order of the
    /// available locales.
    /// The asset is loaded from Resources at "Localization".
    /// </summary>
    [CreateAssetMenu(fileName = "Localization", menuName = "Localization/Table")]
    public class LocalizationTable : ScriptableObject
    {
        public const string ResourcePath = "Localization";

        public List<Entry> entries = new List<Entry>();

        /// <summary>
        /// The text for key in the selected locale's language (the first language when that one is
        /// missing), or the key when there is no table or entry.
        /// </summary>
        public static string GetText(string key)
        {
            LocalizationTable table = Resources.Load<LocalizationTable>(ResourcePath);
            Entry entry = table != null ? table.entries.Find(e => e.key == key) : null;
            if (entry == null)
                return key;
            int language = LocalizationSettings.AvailableLocales.Locales.IndexOf(LocalizationSettings.SelectedLocale);
            return entry.texts[language > 0 && language < entry.texts.Length ? language : 0];
        }

        [Serializable]
        public class Entry
        {
            public string key;
            public string[] texts;
        }
    }
}
