/*
 * Fills one TMP text with the localized string for Key when the component starts, lowercased if
 * ToLower is set.
 */
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class LocalizationModule : MonoBehaviour
    {
        [SerializeField] private string key;
        [SerializeField] private TMP_Text localizableText;
        [SerializeField] private bool toLower;

        public string Key { get => key; set => key = value; }
        public TMP_Text LocalizableText { get => localizableText; set => localizableText = value; }
        public bool ToLower { get => toLower; set => toLower = value; }
        private void Start() => LocalizeText();

        public void LocalizeText()
        {
            // An unknown key comes back as the key itself, so a missing entry shows its key.
            var text = Localizator.GetText(Key);

            // string.ToLower uses the current culture's casing rules.
            if (ToLower)
                text = text.ToLower();

            if (LocalizableText != null)
                LocalizableText.SetText(text);
        }
    }
}
