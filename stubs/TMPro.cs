// Stand-in for TextMeshPro (TMPro): text components holding a string and a colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value;
        }

        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
