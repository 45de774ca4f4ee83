/*
 * Handles the title screen's buttons. Play either opens the difficulty chooser, when Options
 * reports no difficulty yet, or loads the Map scene. Other handlers open the options, profile and
 * exit windows. The two difficulty toggles are kept opposite, each passing the choice on to
 * Options and showing its localized description. Instance is set in Awake and is not kept across
 * scene loads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class TitleController : MonoBehaviour
    {
        private static TitleController instance;

        [Space]
        [SerializeField]
        private Window exitWindow;

        [Space]
        [SerializeField]
        private Window difficultyWindow;

        [Space]
        [SerializeField]
        private Toggle casualModeToggle;

        [SerializeField]
        private Toggle advancedModeToggle;

        [SerializeField]
        private TextMeshProUGUI difficultyDiscriptionText;

        public static TitleController Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }

        public Window ExitWindow
        {
            get
            {
                return exitWindow;
            }

            set
            {
                exitWindow = value;
            }
        }

        public Window DifficultyWindow
        {
            get
            {
                return difficultyWindow;
            }

            set
            {
                difficultyWindow = value;
            }
        }

        public Toggle CasualModeToggle
        {
            get
            {
                return casualModeToggle;
            }

            set
            {
                casualModeToggle = value;
            }
        }

        public Toggle AdvancedModeToggle
        {
            get
            {
                return advancedModeToggle;
            }

            set
            {
                advancedModeToggle = value;
            }
        }

        public TextMeshProUGUI DifficultyDiscriptionText
        {
            get
            {
                return difficultyDiscriptionText;
            }

            set
            {
                difficultyDiscriptionText = value;
            }
        }

        private void Awake()
        {
            TitleController.Instance = this;
        }

        public void Play()
        {
            // The difficulty is read from Options, not from the current profile.
            if (Options.Instance.DifficultyMode == Difficulty.None)
            {
                EnableDifficultyWindow(true);
            }
            else
            {
                ScenesController.LoadSceneAsync(Scenes.Map);
            }
        }

        public void EnableOptions()
        {
            Options.Instance.EnableOptionsWindow(true);
        }

        public void EnableProfile()
        {
            PlayerController.Instance.EnablePlayersWindow(true);
        }

        public void EnableExitWindow(bool value)
        {
            ExitWindow.SetActive(value);
        }

        /// <summary>
        /// Opening with no difficulty set turns on the Casual toggle and writes Casual into the
        /// profile in memory. Closing saves the whole profile list, keeping whatever the toggles
        /// chose.
        /// </summary>
        public void EnableDifficultyWindow(bool value)
        {
            if (value)
            {
                if (Options.Instance.DifficultyMode == Difficulty.None)
                {
                    CasualModeToggle.isOn = true;
                    PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;
                }
            }
            else
            {
                PlayerController.Instance.SaveData();
            }
            DifficultyWindow.SetActive(value);
        }

        /// <summary>
        /// Only turning a toggle on informs Options and changes the text; either change flips the
        /// other toggle to the opposite state.
        /// </summary>
        public void CasualModeValueChange(bool value)
        {
            if (value)
            {
                Options.Instance.CasualModeValueChange(true);
                DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
            }
            AdvancedModeToggle.isOn = !value;
        }

        public void AdvancedModeValueChange(bool value)
        {
            if (value)
            {
                Options.Instance.AdvancedModeValueChange(true);
                DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
            }
            CasualModeToggle.isOn = !value;
        }

        public void ExitGame()
        {
            // Application.Quit has no effect when running inside the editor.
            Application.Quit();
        }
    }
}
