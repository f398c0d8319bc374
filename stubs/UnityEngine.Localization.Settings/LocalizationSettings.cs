// Stand-in for Unity Localization's LocalizationSettings (host-filled locales and string tables), not the real package.
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }
        void AddLocale(Locale locale);
    }

    internal class LocalesProvider : ILocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public void AddLocale(Locale locale) => Locales.Add(locale);
    }

    public class LocalizationSettings : ScriptableObject
    {
        private static readonly LocalesProvider s_Locales = new LocalesProvider();
        private static Locale s_Selected;
        private static readonly Dictionary<string, Dictionary<string, string>> s_Tables = new Dictionary<string, Dictionary<string, string>>();

        // The host adds locales with AvailableLocales.AddLocale(Locale.CreateLocale("en")).
        public static ILocalesProvider AvailableLocales => s_Locales;

        // Defaults to the first available locale.
        public static Locale SelectedLocale
        {
            get => s_Selected != null ? s_Selected : s_Locales.Locales.Count > 0 ? s_Locales.Locales[0] : null;
            set => s_Selected = value;
        }

        // Already done: yielding it resumes at once.
        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation => default;

        // Host use: adds (or extends) a string table, entry key -> text.
        public static void AddStringTable(string tableName, Dictionary<string, string> entries)
        {
            if (!s_Tables.TryGetValue(tableName, out var table)) s_Tables[tableName] = table = new Dictionary<string, string>();
            foreach (var pair in entries) table[pair.Key] = pair.Value;
        }

        static LocalizationSettings() => EngineLoop.Resetting += Reset;

        // On EngineLoop.Reset: forgets tables, locales and the selected locale.
        private static void Reset()
        {
            s_Tables.Clear();
            s_Locales.Locales.Clear();
            s_Selected = null;
        }

        internal static bool TryGetEntry(string tableName, string key, out string text)
        {
            text = null;
            return tableName != null && key != null && s_Tables.TryGetValue(tableName, out var table) && table.TryGetValue(key, out text);
        }
    }
}
