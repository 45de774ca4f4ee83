// Stand-in for TextMeshPro (TMPro): text components that keep their text, colour and font sizes.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Stores text and sizes only; unlike TextMeshPro, it lays out and draws nothing.
    /// </summary>
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string textValue = "";
        [SerializeField] private float fontSizeValue = 36f;
        [SerializeField] private float fontSizeMaxValue = 72f;

        public virtual string text { get => textValue; set => textValue = value ?? ""; }
        public float fontSize { get => fontSizeValue; set => fontSizeValue = value; }
        public float fontSizeMax { get => fontSizeMaxValue; set => fontSizeMaxValue = value; }

        public void SetText(string value) => text = value;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
