/*
 * Runs one comic window. On start it shows the current frame and marks the comic seen in the
 * player profile. Each NextFrame call swaps to the following frame and its localized caption, and
 * stepping past the last frame closes the window. Closing resets any running tutorial, raises
 * ComicsController's closing event and destroys the window object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Solitaire;

namespace MelsaVo
{
    public class Comics : Window
    {
        /// <summary>
        /// The comic id, used both for the seen flag and for caption keys.
        /// </summary>
        [SerializeField]
        private int index;

        [SerializeField]
        private GameObject mainWindow;

        [SerializeField]
        private List<GameObject> frames;

        [SerializeField]
        private TextMeshProUGUI comicsText;

        [SerializeField]
        private int currentFrame;

        #region accessors

        public int Index { get => index; set => index = value; }
        public GameObject MainWindow { get => mainWindow; set => mainWindow = value; }
        public List<GameObject> Frames { get => frames; set => frames = value; }
        public TextMeshProUGUI ComicsText { get => comicsText; set => comicsText = value; }
        public int CurrentFrame { get => currentFrame; set => currentFrame = value; }

        #endregion

        /// <summary>
        /// The seen flag is set as soon as the comic opens, so closing early still counts as seen.
        /// </summary>
        private void Start()
        {
            EnableFrame(CurrentFrame);
            PlayerController.Instance.SetComicsState(Index, true);
        }

        public void NextFrame()
        {
            CurrentFrame++;

            if (CurrentFrame < Frames.Count)
            {
                // Every frame is hidden first so that only the new one stays active.
                for (int i = 0; i < Frames.Count; i++)
                    Frames[i].SetActive(false);

                EnableFrame(CurrentFrame);
            }
            else
                Close();
        }

        public void Close()
        {
            if (TutorialController.Instance != null)
                TutorialController.Instance.Reset();

            ComicsController.Instance.EnableClosingComicsEvent();
            Destroy(MainWindow);
        }

        private void EnableFrame(int value)
        {
            Frames[value].SetActive(true);

            // The caption is optional. Steps count from 1, so with Index 2 and frame 0 the key is
            // "comics_2_step_1".
            if(ComicsText)
                ComicsText.text = Localizator.GetText("comics_" + Index + "_step_" + (value + 1));
        }
    }
}
