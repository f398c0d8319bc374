// Stand-in for Unity Localization's UnityEngine.Localization.Locale, not the real package.
namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject
    {
        // Host use: a locale named after its code, e.g. "en".
        public static Locale CreateLocale(string code)
        {
            Locale locale = CreateInstance<Locale>();
            locale.name = code;
            return locale;
        }
    }
}
