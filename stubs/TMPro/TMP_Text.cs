// Stand-in for TextMeshPro's TMPro.TMP_Text and TextMeshProUGUI (text kept, not drawn), not the real package.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private int m_maxVisibleCharacters = 99999;

        public virtual string text { get => m_text; set => m_text = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
