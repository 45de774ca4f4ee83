/*
 * One screen of a dialog: background sprite and tint, an animator state, a localization key,
 * click-lock and auto-advance times in seconds, and whether the skip button shows.
 * DialogsController.ShowStep applies all of them.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class DialogStep
    {
        [Space]
        [SerializeField]
        private Sprite stepBackgroundSprite;

        [SerializeField]
        private Color stepColor;

        [Space]
        [SerializeField]
        private DialogAnimations animation;

        [Space]
        [SerializeField]
        private string textKey;

        /// <summary>
        /// Seconds during which clicks are ignored after the step appears.
        /// </summary>
        [Space]
        [SerializeField]
        private int lockClickTime;

        /// <summary>
        /// Seconds until the page tries to advance by itself. This timer is started for every step,
        /// whatever the value.
        /// </summary>
        [SerializeField]
        private int autoClickTime;

        [Space]
        [SerializeField]
        private bool availableSkipButton;

        #region accessors

        public Sprite StepBackgroundSprite { get => stepBackgroundSprite; set => stepBackgroundSprite = value; }
        public Color StepColor { get => stepColor; set => stepColor = value; }
        public DialogAnimations Animation { get => animation; set => animation = value; }
        public string TextKey { get => textKey; set => textKey = value; }
        public int LockClickTime { get => lockClickTime; set => lockClickTime = value; }
        public int AutoClickTime { get => autoClickTime; set => autoClickTime = value; }
        public bool AvailableSkipButton { get => availableSkipButton; set => availableSkipButton = value; }

        #endregion

        /// <summary>
        /// The sprite stays null and the color keeps its default, transparent black, and ShowStep
        /// copies both onto the background image.
        /// </summary>
        public DialogStep(DialogAnimations animation, string textKey, int lockClickTime, int autoClickTime, bool availableSkipButton)
        {
            Animation = animation;
            TextKey = textKey;
            LockClickTime = lockClickTime;
            AutoClickTime = autoClickTime;
            AvailableSkipButton = availableSkipButton;
        }
    }
}
