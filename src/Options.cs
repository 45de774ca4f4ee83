/*
 * A settings component that lives across scene loads and is reached through a static instance. It
 * keeps music and sound volume, full-screen mode, the custom cursor, the difficulty and the
 * selected cell texture. It copies these into its UI controls, and the change handlers write each
 * edit back to PlayerController's current player data. Initialize or Reset must run before the
 * handlers, because they fill the fields and controls from saved data or from defaults. Player
 * data is saved when the options window closes and whenever the real full-screen state drifts from
 * the stored flag.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class Options : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the most recently awakened Options. Other code reaches the settings only
        /// through Instance.
        /// </summary>
        private static Options instance;

        [Space]
        [SerializeField]
        private Window optionsWindow;

        [Space]
        [SerializeField]
        private Window authorsWindow;

        [Space]
        [SerializeField]
        private Window difficultyWindow;

        [Space]
        [SerializeField]
        private float musicVolume;

        [SerializeField]
        private float soundVolume;

        [SerializeField]
        private bool enableFullScreen;

        [SerializeField]
        private bool enableGameCursor;

        [SerializeField]
        private Difficulty difficultyMode;

        [Space]
        [SerializeField]
        private Slider musicSlider;

        [SerializeField]
        private Slider soundSlider;

        [SerializeField]
        private Toggle fullScreenToggle;

        [SerializeField]
        private Toggle gameCursorToggle;

        [SerializeField]
        private Toggle casualModeToggle;

        [SerializeField]
        private Toggle advancedModeToggle;

        [SerializeField]
        private TextMeshProUGUI difficultyDiscriptionText;

        /// <summary>
        /// Index of the chosen cell texture. It is also the position of the checkmark in
        /// cellTexturesCheckmarks that SelectTexure turns on.
        /// </summary>
        [SerializeField]
        private int textureSelect;

        /// <summary>
        /// One checkmark object per texture choice. SelectTexure keeps at most one of them active.
        /// </summary>
        [SerializeField]
        private List<GameObject> cellTexturesCheckmarks;

        public static Options Instance { get => instance; set => instance = value; }
        public Window OptionsWindow { get => optionsWindow; set => optionsWindow = value; }
        public Window AuthorsWindow { get => authorsWindow; set => authorsWindow = value; }
        public Window DifficultyWindow { get => difficultyWindow; set => difficultyWindow = value; }
        public float MusicVolume
        {
            get
            {
                return this.musicVolume;
            }
            set
            {
                this.musicVolume = value;
            }
        }

        public float SoundVolume
        {
            get
            {
                return this.soundVolume;
            }
            set
            {
                this.soundVolume = value;
            }
        }

        public bool EnableFullScreen
        {
            get
            {
                return this.enableFullScreen;
            }
            // Assigning any value also calls Screen.SetResolution, so each write forces 1366 by
            // 768 and switches the window mode. FixedUpdate writes the backing field instead when
            // it only needs to mirror the screen.
            set
            {
                this.enableFullScreen = value;
                Screen.SetResolution(1366, 768, value);


            }
        }

        public bool EnableGameCursor
        {
            get
            {
                return this.enableGameCursor;
            }
            // True loads the texture named "Cursor" from Resources as a software cursor with its
            // hotspot at the top-left corner. False passes null, which returns to the system
            // cursor.
            set
            {
                this.enableGameCursor = value;
                if (value)
                {
                    Cursor.SetCursor(Resources.Load("Cursor") as Texture2D, Vector2.zero, CursorMode.ForceSoftware);
                }
                else
                {
                    Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                }
            }
        }

        public Difficulty DifficultyMode { get => difficultyMode; set => difficultyMode = value; }
        public Slider MusicSlider { get => musicSlider; set => musicSlider = value; }
        public Slider SoundSlider { get => soundSlider; set => soundSlider = value; }
        public Toggle FullScreenToggle { get => fullScreenToggle; set => fullScreenToggle = value; }
        public Toggle GameCursorToggle { get => gameCursorToggle; set => gameCursorToggle = value; }
        public Toggle CasualModeToggle { get => casualModeToggle; set => casualModeToggle = value; }
        public Toggle AdvancedModeToggle { get => advancedModeToggle; set => advancedModeToggle = value; }
        public TextMeshProUGUI DifficultyDiscriptionText { get => difficultyDiscriptionText; set => difficultyDiscriptionText = value; }
        public int TextureSelect { get => textureSelect; set => textureSelect = value; }
        public List<GameObject> CellTexturesCheckmarks { get => cellTexturesCheckmarks; set => cellTexturesCheckmarks = value; }

        private void Awake()
        {
            Instance = this;
            // Keeps this object alive across scene loads, so the settings and the Instance
            // reference outlast the menu scene.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Fills the controls and fields from the current player when any players exist, and
        /// otherwise from defaults. In both branches it then sets LoaderController's OptionsReady
        /// flag to true. PlayerController.Instance must already exist. Sliders and toggles are set
        /// before the backing properties. EnableFullScreen and EnableGameCursor go through their
        /// setters, so the stored mode and cursor are applied at once.
        /// </summary>
        public void Initialize()
        {
            if (PlayerController.Instance.Players.Count > 0)
            {
                MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume;
                SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume;
                FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
                GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
                MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
                SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
                EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
                EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
                DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;
                // Also plays the click sound and writes the index back into the player data. The
                // index must be a valid position in CellTexturesCheckmarks.
                SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);
                switch (DifficultyMode)
                {
                    case Difficulty.Casual:
                        CasualModeToggle.isOn = true;
                        AdvancedModeToggle.isOn = false;
                        break;
                    case Difficulty.Advenced:
                        CasualModeToggle.isOn = false;
                        AdvancedModeToggle.isOn = true;
                        break;
                    // Any difficulty other than Casual or Advenced clears both toggles and
                    // normalises the stored mode to None.
                    default:
                        CasualModeToggle.isOn = false;
                        AdvancedModeToggle.isOn = false;
                        DifficultyMode = Difficulty.None;
                        break;
                }
            } else
            {
                // Defaults: both volumes 0.5, full screen on, custom cursor on, no difficulty and
                // texture 0. Texture 0 needs at least one checkmark in the list.
                MusicSlider.value = 0.5f;
                SoundSlider.value = 0.5f;
                FullScreenToggle.isOn = true;
                GameCursorToggle.isOn = true;
                MusicVolume = 0.5f;
                SoundVolume = 0.5f;
                EnableFullScreen = true;
                EnableGameCursor = true;
                // DifficultyMode is None at this point, so the switch below always takes its
                // default branch.
                DifficultyMode = Difficulty.None;
                // SelectTexure still writes to CurrentPlayerData here, even though the player list
                // is empty.
                SelectTexure(0);
                switch (DifficultyMode)
                {
                    case Difficulty.Casual:
                        CasualModeToggle.isOn = true;
                        AdvancedModeToggle.isOn = false;
                        break;
                    case Difficulty.Advenced:
                        CasualModeToggle.isOn = false;
                        AdvancedModeToggle.isOn = true;
                        break;
                    default:
                        CasualModeToggle.isOn = false;
                        AdvancedModeToggle.isOn = false;
                        DifficultyMode = Difficulty.None;
                        break;
                }
            }
            LoaderController.Instance.OptionsReady = true;
        }

        /// <summary>
        /// Reloads every control and field from the current player's data. It does the same work as
        /// the non-empty branch of Initialize, but has no player-count check and does not touch
        /// OptionsReady.
        /// </summary>
        public void Reset()
        {
            MusicSlider.value = PlayerController.Instance.CurrentPlayerData.MusicVolume;
            SoundSlider.value = PlayerController.Instance.CurrentPlayerData.SoundVolume;
            FullScreenToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            GameCursorToggle.isOn = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
            MusicVolume = PlayerController.Instance.CurrentPlayerData.MusicVolume;
            SoundVolume = PlayerController.Instance.CurrentPlayerData.SoundVolume;
            EnableFullScreen = PlayerController.Instance.CurrentPlayerData.IsFullscreen;
            EnableGameCursor = PlayerController.Instance.CurrentPlayerData.IsCustomCursor;
            DifficultyMode = PlayerController.Instance.CurrentPlayerData.DifficultyMode;
            SelectTexure(PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex);
            switch (DifficultyMode)
            {
                case Difficulty.Casual:
                    CasualModeToggle.isOn = true;
                    AdvancedModeToggle.isOn = false;
                    break;
                case Difficulty.Advenced:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = true;
                    break;
                default:
                    CasualModeToggle.isOn = false;
                    AdvancedModeToggle.isOn = false;
                    DifficultyMode = Difficulty.None;
                    break;
            }
        }

        /// <summary>
        /// Updates both the local copy and the player data, then AudioController.Refresh applies
        /// the new level straight away. Nothing is saved until the options window closes.
        /// </summary>
        public void MusicValueChange(float value)
        {
            MusicVolume = value;
            PlayerController.Instance.CurrentPlayerData.MusicVolume = value;
            AudioController.Refresh();
        }

        public void SoundValueChange(float value)
        {
            SoundVolume = value;
            PlayerController.Instance.CurrentPlayerData.SoundVolume = value;
            AudioController.Refresh();
        }

        /// <summary>
        /// Goes through the EnableFullScreen setter, so the resolution is reset to 1366 by 768 as
        /// the mode changes.
        /// </summary>
        public void FullScreenValueChange(bool value)
        {
            EnableFullScreen = value;
            PlayerController.Instance.CurrentPlayerData.IsFullscreen = value;
            AudioController.PlaySound(AudioKey.Click);
        }

        public void GameCursorValueChange(bool value)
        {
            EnableGameCursor = value;
            PlayerController.Instance.CurrentPlayerData.IsCustomCursor = value;
            AudioController.PlaySound(AudioKey.Click);
        }

        /// <summary>
        /// Only a true value changes the mode, the description text and the player data. The
        /// advanced toggle is then set to the opposite of the value either way. Example: casual on
        /// turns advanced off, and casual off turns advanced on. When a gameplay scene is active,
        /// CheckNumbers is called so the board reflects the new difficulty.
        /// </summary>
        public void CasualModeValueChange(bool value)
        {
            if(value)
            {
                DifficultyMode = Difficulty.Casual;
                DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
                PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Casual;
                if(GameplayController.Instance != null)
                {
                    GameplayController.Instance.CheckNumbers();
                }
            }
            AdvancedModeToggle.isOn = !value;
        }

        /// <summary>
        /// Mirror of CasualModeValueChange. Advanced on selects Advenced and turns the casual
        /// toggle off, and advanced off turns casual on.
        /// </summary>
        public void AdvancedModeValueChange(bool value)
        {
            if (value)
            {
                DifficultyMode = Difficulty.Advenced;
                DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
                PlayerController.Instance.CurrentPlayerData.DifficultyMode = Difficulty.Advenced;
                if (GameplayController.Instance != null)
                {
                    GameplayController.Instance.CheckNumbers();
                }
            }
            CasualModeToggle.isOn = !value;
        }

        /// <summary>
        /// Clears every checkmark first, then activates only the one at value. With three
        /// checkmarks and value 2, entries 0 and 1 end up hidden and entry 2 shown.
        /// </summary>
        public void SelectTexure(int value)
        {
            for(int i = 0; i < CellTexturesCheckmarks.Count; i++)
            {
                CellTexturesCheckmarks[i].SetActive(false);
            }

            TextureSelect = value;
            PlayerController.Instance.CurrentPlayerData.SelectedTextureIndex = value;
            CellTexturesCheckmarks[value].SetActive(true);

            AudioController.PlaySound(AudioKey.Click);

            // Any exception thrown while re-texturing the gameplay cells is discarded, so the
            // selection and click sound still take effect.
            try
            {
                if (GameplayController.Instance != null)
                {
                    GameplayController.Instance.SetCellTexture();
                }
            }
            catch { }
        }

        public void PlaySound()
        {
            AudioController.PlaySound(AudioKey.Click);
        }

        /// <summary>
        /// Closing the window saves the player data and refreshes audio. Opening it first matches
        /// the full-screen setting and toggle to the real screen state. That assignment goes
        /// through the setter, so it also reapplies 1366 by 768.
        /// </summary>
        public void EnableOptionsWindow(bool value)
        {
            OptionsWindow.SetActive(value);
            if (!value)
            {
                PlayerController.Instance.SaveData();
                AudioController.Refresh();
            } else
            {
                EnableFullScreen = Screen.fullScreen;
                FullScreenToggle.isOn = Screen.fullScreen;
            }
        }

        public void EnableAuthorsWindow(bool value)
        {
            AuthorsWindow.SetActive(value);
        }

        /// <summary>
        /// On opening with no difficulty chosen, the casual toggle is switched on as the suggested
        /// choice, and the description is left to the toggle's handler. With a choice already made,
        /// the matching description is shown directly.
        /// </summary>
        public void EnableDifficultyWindow(bool value)
        {
            if(value)
            {
                if (DifficultyMode == Difficulty.None)
                {
                    CasualModeToggle.isOn = true;
                }
                else if (DifficultyMode == Difficulty.Casual)
                {
                    DifficultyDiscriptionText.text = Localizator.GetText("options_casual_discription_txt");
                }
                else if (DifficultyMode == Difficulty.Advenced)
                {
                    DifficultyDiscriptionText.text = Localizator.GetText("options_advanced_discription_txt");
                }
            }

            DifficultyWindow.SetActive(value);
        }

        private void Update()
        {
            // Runs every frame. When the screen mode changes by other means than the toggle, the
            // new state is copied into the player data and saved immediately.
            if(Screen.fullScreen != PlayerController.Instance.CurrentPlayerData.IsFullscreen)
            {
                PlayerController.Instance.CurrentPlayerData.IsFullscreen = Screen.fullScreen;
                PlayerController.Instance.SaveData();
            }
        }

        /// <summary>
        /// Runs on the fixed timestep rather than every frame.
        /// </summary>
        private void FixedUpdate()
        {
            // While the panel is visible, the toggle keeps following the real screen mode. The
            // field is set directly, so the resolution is left alone.
            if(OptionsWindow.gameObject.activeInHierarchy)
            {
                enableFullScreen = Screen.fullScreen;
                FullScreenToggle.isOn = Screen.fullScreen;
            }
        }
    }
}
