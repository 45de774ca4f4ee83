/*
 * Writes the player's currency, or some other given text, into a TMP text behind an optional fixed
 * prefix. With IsAutoUpdate on, it refreshes from the player data every frame.
 */
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class CurrencyPanel : MonoBehaviour
    {
        #region Inspector Variables
    
        [Space]
        [SerializeField] private TMP_Text panelText;

        [Space]
        [SerializeField] private string initialText;

        [Space]
        [SerializeField] private bool isAutoUpdate;

        public TMP_Text PanelText { get => panelText; set => panelText = value; }
        public string InitialText { get => initialText; set => initialText = value; }
        public bool IsAutoUpdate { get => isAutoUpdate; set => isAutoUpdate = value; }

        #endregion

        private void Update()
        {
            if (IsAutoUpdate)
                ResetText();
        }
        /// <summary>
        /// Example: an InitialText of "x " and a CurrencyQuantity of 250 give "x 250".
        /// </summary>
        public void ResetText() => PanelText.text = InitialText + PlayerController.Instance.CurrentPlayerData.CurrencyQuantity.ToString();

        public void SetText(string text) => PanelText.text = InitialText + text;
        /// <summary>
        /// With useInitialText false, the prefix is dropped and text is shown as it is.
        /// </summary>
        public void SetText(string text, bool useInitialText) => PanelText.text = (useInitialText) ? InitialText + text : text;
    }
}
