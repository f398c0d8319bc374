using System;

namespace NorderenLocalization
{
    /// <summary>
    /// A dialogue text by key; GetText gives it in the selected language, or the key itself when
    /// the table has no text for it.
    /// </summary>
    [Serializable]
    public class LocalizedString
    {
        public string key;

        public string GetText()
        {
            return LocalizationTable.GetText(key);
        }
    }
}
