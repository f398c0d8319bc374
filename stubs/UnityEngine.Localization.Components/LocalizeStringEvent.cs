// Stand-in for Unity Localization's LocalizeStringEvent, not the real package.
using TMPro;

namespace UnityEngine.Localization.Components
{
    public abstract class LocalizedMonoBehaviour : MonoBehaviour
    {
    }

    // While enabled it follows its StringReference, as in Unity: each refresh writes the text to the
    // TMP_Text on the same object (the target Unity's OnUpdateString event is wired to).
    public class LocalizeStringEvent : LocalizedMonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        private bool m_Registered;

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                bool registered = m_Registered;
                if (registered) Unregister();
                m_StringReference = value;
                if (registered) Register();
            }
        }

        public void RefreshString() => m_StringReference?.RefreshString();

        private void OnEnable() => Register();

        private void OnDisable() => Unregister();

        private void Register()
        {
            m_Registered = true;
            if (m_StringReference != null) m_StringReference.StringChanged += UpdateString;
        }

        private void Unregister()
        {
            m_Registered = false;
            if (m_StringReference != null) m_StringReference.StringChanged -= UpdateString;
        }

        private void UpdateString(string value)
        {
            TMP_Text target = GetComponent<TMP_Text>();
            if (target != null) target.text = value;
        }
    }
}
