/*
 * Keeps every player profile for the whole game: a list of PlayerData read from and written to one
 * JSON file named Players in the persistent data folder. The profile flagged IsSelected becomes
 * CurrentPlayerData, and the getters and setters for worlds, levels, collectibles, tutorial pages,
 * comics and dialogs all read and change that profile; most setters then write the whole list back
 * to disk. The same class drives the profile screens: a fixed pool of profile buttons, a create
 * window with name checks, and a delete window. Awake must run first to publish Instance, then
 * Initialize loads the file. If no profile exists yet, Initialize waits for the Title scene and
 * opens the create window there.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Json;
using UnityEngine.UI;

namespace MelsaVo
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; whichever instance wakes last is the one every other class reaches
        /// through Instance.
        /// </summary>
        private static PlayerController instance;

        [Space, Header("Players Data")]
        [SerializeField]
        private List<PlayerData> players;

        [Space]
        [SerializeField]
        private PlayerData currentPlayerData;

        [Space, Header("Static Components")]
        [SerializeField]
        private Window playersWindow;

        [Space]
        [SerializeField]
        private MultipleButtonState createPlayerButton;

        /// <summary>
        /// Fixed pool of profile slots; its length is the most profiles the create button allows.
        /// </summary>
        [Space]
        [SerializeField]
        private List<GameObject> playersButtons;

        [Space]
        [SerializeField]
        private List<TMP_Text> playersNamesTexts;

        /// <summary>
        /// One per slot; MarkSelectPlayer swaps each between selectBorder and normalBorder.
        /// </summary>
        [Space]
        [SerializeField]
        private List<Image> playersBackgroundImages;

        [Space]
        [SerializeField]
        private Sprite selectBorder;

        [SerializeField]
        private Sprite normalBorder;

        [Space]
        [SerializeField]
        private Window createPlayerWindow;

        [Space]
        [SerializeField]
        private InputField playerNameInputField;

        [Space]
        [SerializeField]
        private MultipleButtonState playerCreateWindowButton;

        [SerializeField]
        private MultipleButtonState playerCancelCreateWindowButton;

        /// <summary>
        /// Shown while the typed name equals an existing profile's name.
        /// </summary>
        [Space]
        [SerializeField]
        private GameObject existPlayerTextObject;

        [Space]
        [SerializeField]
        private Window deletePlayerWindow;

        public static PlayerController Instance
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

        public List<PlayerData> Players
        {
            get
            {
                return players;
            }

            set
            {
                players = value;
            }
        }

        public PlayerData CurrentPlayerData
        {
            get
            {
                return currentPlayerData;
            }

            set
            {
                currentPlayerData = value;
            }
        }

        public Window PlayersWindow
        {
            get
            {
                return playersWindow;
            }

            set
            {
                playersWindow = value;
            }
        }

        public MultipleButtonState CreatePlayerButton
        {
            get
            {
                return createPlayerButton;
            }

            set
            {
                createPlayerButton = value;
            }
        }

        public List<GameObject> PlayersButtons
        {
            get
            {
                return playersButtons;
            }

            set
            {
                playersButtons = value;
            }
        }

        public List<TMP_Text> PlayersNamesTexts
        {
            get
            {
                return playersNamesTexts;
            }

            set
            {
                playersNamesTexts = value;
            }
        }

        public List<Image> PlayersBackgroundImages
        {
            get
            {
                return playersBackgroundImages;
            }

            set
            {
                playersBackgroundImages = value;
            }
        }

        public Sprite SelectBorder
        {
            get
            {
                return selectBorder;
            }

            set
            {
                selectBorder = value;
            }
        }

        public Sprite NormalBorder
        {
            get
            {
                return normalBorder;
            }

            set
            {
                normalBorder = value;
            }
        }

        public Window CreatePlayerWindow
        {
            get
            {
                return createPlayerWindow;
            }

            set
            {
                createPlayerWindow = value;
            }
        }

        public InputField PlayerNameInputField
        {
            get
            {
                return playerNameInputField;
            }

            set
            {
                playerNameInputField = value;
            }
        }

        public MultipleButtonState PlayerCreateWindowButton
        {
            get
            {
                return playerCreateWindowButton;
            }

            set
            {
                playerCreateWindowButton = value;
            }
        }

        public MultipleButtonState PlayerCancelCreateWindowButton
        {
            get
            {
                return playerCancelCreateWindowButton;
            }

            set
            {
                playerCancelCreateWindowButton = value;
            }
        }

        public GameObject ExistPlayerTextObject
        {
            get
            {
                return existPlayerTextObject;
            }

            set
            {
                existPlayerTextObject = value;
            }
        }

        public Window DeletePlayerWindow
        {
            get
            {
                return deletePlayerWindow;
            }

            set
            {
                deletePlayerWindow = value;
            }
        }

        private void Awake()
        {
            PlayerController.Instance = this;
            // Keeping the controller across scene loads preserves the loaded profiles and lets
            // OnSceneLoaded still run when the Title scene arrives later.
            DontDestroyOnLoad(this.gameObject);
        }

        /// <summary>
        /// With no save file, or a file holding an empty list or one that can't be read, the
        /// create-profile window is deferred until the Title scene loads, since that window cannot
        /// be shown before the scene exists.
        /// </summary>
        public void Initialize()
        {
            // LoadData and SaveData build this same path, so the profile list lives in exactly one
            // file.
            if (File.Exists(Application.persistentDataPath + "/Players"))
            {
                // A file that can't be read, such as one cut short by an interrupted write, is
                // logged and counts as holding no profiles.
                try
                {
                    LoadData();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
                if (Players.Count <= 0)
                {
                    // OnSceneLoaded removes itself after the Title scene loads, so the create
                    // window is opened once.
                    SceneManager.sceneLoaded += OnSceneLoaded;
                }
            }
            else
            {
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
            // Readiness is reported even with no profile yet; the first profile is created later
            // from the Title scene.
            LoaderController.Instance.PlayerReady = true;
        }

        /// <summary>
        /// Throws if the file is missing or unreadable; Initialize only calls it after checking the
        /// file exists, and logs what it throws. If no stored profile has IsSelected set, CurrentPlayerData keeps its
        /// previous value.
        /// </summary>
        public void LoadData()
        {
            // The serializer type must match the one SaveData writes with, or the file will not
            // read back.
            DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(List<PlayerData>));
            using (FileStream fs = new FileStream(Application.persistentDataPath + "/Players", FileMode.Open, FileAccess.Read))
            {
                // Replaces the whole list, so any profiles held in memory before this call are
                // dropped.
                Players = (List<PlayerData>)json.ReadObject(fs);
            }
            // Takes the first flagged profile; any later profile also flagged IsSelected is
            // ignored here.
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i].IsSelected)
                {
                    CurrentPlayerData = Players[i];
                    break;
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so each call rewrites the full list. A
        /// failure is only logged: callers carry on with the in-memory data even when the disk copy
        /// is older.
        /// </summary>
        public void SaveData()
        {
            try
            {
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(List<PlayerData>));
                using (FileStream fs = new FileStream(Application.persistentDataPath + "/Players", FileMode.Create, FileAccess.Write))
                {
                    json.WriteObject(fs, Players);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Builds a fresh profile from Game's counts and selects it. Worlds and levels are numbered
        /// from 1, and only world 1 and its level 1 start open. Example: 3 worlds of 4 levels give
        /// 12 LevelData entries, with only world 1 level 1 open. A name already in use makes the
        /// call do nothing; ValidateName is not applied here.
        /// </summary>
        public void CreatePlayer(string name)
        {
            // Names are compared exactly, so "Bob" and "bob" count as different profiles.
            if (!ContainsPlayer(name))
            {
                // This brace pair is an ordinary block, not an object initializer; the assignments
                // inside run as separate statements.
                PlayerData player = new PlayerData();
                {
                    player.Name = name;
                    player.IsSelected = true;
                    for (int i = 0; i < Game.WorldsCount; i++)
                    {
                        List<LevelData> levelsData = new List<LevelData>();
                        for (int j = 0; j < Game.LevelsInWorldCount; j++)
                        {
                            if (i == 0 && j == 0)
                            {
                                levelsData.Add(new LevelData(j + 1, true, true, false, 0)); // The first world and the first level marked as opens
                            }
                            else
                            {
                                levelsData.Add(new LevelData(j + 1, false, false, false, 0));
                            }
                        }

                        // World ids are 1-based and only the first world is open; every lookup
                        // helper below finds worlds and levels by these ids.
                        player.WorldsData.Add(new WorldData(i + 1, i == 0 ? true : false, levelsData));
                    }
                    // Collectible ids run 1 to AchievedObjectsCount in order; RequestOpenNextWorld
                    // reads them as equal blocks, one block per world.
                    for (int i = 0; i < Game.AchievedObjectsCount; i++)
                    {
                        player.AchievedObjects.Add(new AchievedObject(i + 1, false));
                    }
                    player.MusicVolume = 0.5f;
                    player.SoundVolume = 0.5f;
                    player.IsFullscreen = true;
                    player.IsCustomCursor = true;
                    player.DifficultyMode = Difficulty.None;
                    player.SelectedTextureIndex = 0;
                    player.CurrentWorld = 1;
                    player.CurrentLevel = 1;
                    player.IsTutorialActive = true;
                    player.CurrencyQuantity = 0;
                    for (int i = 0; i < Game.TutorialPagesCount; i++)
                    {
                        player.TutorialPagesStates.Add(new AchievedObject(i + 1, false));
                    }
                    for (int i = 0; i < Game.ComicsCount; i++)
                    {
                        player.ComicsStates.Add(new AchievedObject(i + 1, false));
                    }
                    for (int i = 0; i < Game.DialogsCount; i++)
                    {
                        player.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
                    }
                }
                // The profile must be in Players before SelectPlayer can flag it. SelectPlayer
                // also clears IsSelected on every other profile.
                Players.Add(player);
                SelectPlayer(name);
                SaveData();
                ResetPlayersButtons();
            }
        }

        /// <summary>
        /// Builds the same profile as CreatePlayer(string), with three differences: the name comes
        /// from the input field, fullscreen copies the current Screen.fullScreen setting, and the
        /// create window closes at the end.
        /// </summary>
        public void CreatePlayer()
        {
            string name = PlayerNameInputField.text;
            if (!ContainsPlayer(name))
            {
                PlayerData player = new PlayerData();
                {
                    player.Name = name;
                    player.IsSelected = true;
                    for (int i = 0; i < Game.WorldsCount; i++)
                    {
                        List<LevelData> levelsData = new List<LevelData>();
                        for (int j = 0; j < Game.LevelsInWorldCount; j++)
                        {
                            if (i == 0 && j == 0)
                            {
                                levelsData.Add(new LevelData(j + 1, true, true, false, 0)); // The first world and the first level marked as opens
                            }
                            else
                            {
                                levelsData.Add(new LevelData(j + 1, false, false, false, 0));
                            }
                        }
                        player.WorldsData.Add(new WorldData(i + 1, i == 0 ? true : false, levelsData));
                    }
                    for (int i = 0; i < Game.AchievedObjectsCount; i++)
                    {
                        player.AchievedObjects.Add(new AchievedObject(i + 1, false));
                    }
                    player.MusicVolume = 0.5f;
                    player.SoundVolume = 0.5f;
                    player.IsFullscreen = Screen.fullScreen;
                    player.IsCustomCursor = true;
                    player.DifficultyMode = Difficulty.None;
                    player.SelectedTextureIndex = 0;
                    player.CurrentWorld = 1;
                    player.CurrentLevel = 1;
                    player.IsTutorialActive = true;
                    player.CurrencyQuantity = 0;
                    for (int i = 0; i < Game.TutorialPagesCount; i++)
                    {
                        player.TutorialPagesStates.Add(new AchievedObject(i + 1, false));
                    }
                    for (int i = 0; i < Game.ComicsCount; i++)
                    {
                        player.ComicsStates.Add(new AchievedObject(i + 1, false));
                    }
                    for (int i = 0; i < Game.DialogsCount; i++)
                    {
                        player.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
                    }
                }

                Players.Add(player);
                SelectPlayer(name);
                SaveData();
                ResetPlayersButtons();
                EnableCreatePlayerWindow(false);
            }
        }

        /// <summary>
        /// After removing the current profile the first remaining one becomes current. With none
        /// left, the empty list is saved, CurrentPlayerData still points at the removed profile
        /// until a new one is created, and the create window opens with Cancel disabled.
        /// </summary>
        public void DeletePlayer()
        {
            Players.Remove(CurrentPlayerData);
            if (Players.Count > 0)
            {
                // SelectPlayer saves the list itself, so this branch needs no separate SaveData.
                SelectPlayer(Players[0].Name);
            }
            else
            {
                SaveData();
                EnableCreatePlayerWindow(true);
            }
            ResetPlayersButtons();
            EnableDeletePlayerWindow(false);
        }

        /// <summary>
        /// Matches names exactly and clears IsSelected on every other profile. With no match, every
        /// profile ends unselected and CurrentPlayerData keeps its old value. It then saves,
        /// redraws the buttons and calls Options.Instance.Reset().
        /// </summary>
        public void SelectPlayer(string name)
        {
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i].Name == name)
                {
                    Players[i].IsSelected = true;
                    CurrentPlayerData = Players[i];
                }
                else
                {
                    Players[i].IsSelected = false;
                }
            }
            SaveData();
            ResetPlayersButtons();
            Options.Instance.Reset();
        }

        /// <summary>
        /// Every flag is cleared before Players[index] is read. An index outside the list then
        /// throws, and the empty catch ends the call, so nothing is saved and CurrentPlayerData is
        /// unchanged.
        /// </summary>
        public void SelectPlayer(int index)
        {
            try
            {
                for (int i = 0; i < Players.Count; i++)
                {
                    Players[i].IsSelected = false;
                }
                Players[index].IsSelected = true;
                CurrentPlayerData = Players[index];
                SaveData();
                ResetPlayersButtons();
                Options.Instance.Reset();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive comparison; it returns false on an empty list.
        /// </summary>
        public bool ContainsPlayer(string name)
        {
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i].Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles three cases. A taken name shows the warning and disables Create. A new name that
        /// is empty or all spaces hides the warning but still disables Create. Any other name
        /// enables Create.
        /// </summary>
        public void PlayerNameInputFieldChange(string value)
        {
            if (!ContainsPlayer(value))
            {
                if (ValidateName(value))
                {
                    ExistPlayerTextObject.SetActive(false);
                    PlayerCreateWindowButton.Enabled();
                }
                else
                {
                    ExistPlayerTextObject.SetActive(false);
                    PlayerCreateWindowButton.Disabled();
                }
            }
            else
            {
                ExistPlayerTextObject.SetActive(true);
                PlayerCreateWindowButton.Disabled();
            }
        }

        /// <summary>
        /// Hides every slot, then shows the first Players.Count slots with their names. Example:
        /// with 4 slots, 2 profiles leave Create enabled and 4 profiles disable it.
        /// </summary>
        private void ResetPlayersButtons()
        {
            for (int i = 0; i < PlayersButtons.Count; i++)
            {
                PlayersButtons[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < Players.Count; i++)
            {
                PlayersButtons[i].gameObject.SetActive(true);
                PlayersNamesTexts[i].text = Players[i].Name;
            }
            if (Players.Count >= PlayersButtons.Count)
            {
                CreatePlayerButton.Disabled();
            }
            else
            {
                CreatePlayerButton.Enabled();
            }
            MarkSelectPlayer();
        }

        /// <summary>
        /// Picks each border by comparing the slot's displayed text with CurrentPlayerData.Name,
        /// not by index. This relies on names being unique, which the create methods enforce. It
        /// also needs CurrentPlayerData set and PlayersNamesTexts at least as long as
        /// PlayersBackgroundImages.
        /// </summary>
        private void MarkSelectPlayer()
        {
            for (int i = 0; i < PlayersBackgroundImages.Count; i++)
            {
                PlayersBackgroundImages[i].sprite = PlayersNamesTexts[i].text == CurrentPlayerData.Name ? SelectBorder : NormalBorder;
            }
        }

        /// <summary>
        /// Blanks and focuses the field, waits one frame, then writes the localized default name
        /// and moves the caret to its end, so the caret is placed after the activation request has
        /// run.
        /// </summary>
        IEnumerator InstilizePlayerCreateDefaultName()
        {
            PlayerNameInputField.text = "";
            PlayerNameInputField.ActivateInputField();
            yield return null;
            PlayerNameInputField.text = Localizator.GetText("profile_default_name");
            PlayerNameInputField.caretPosition = PlayerNameInputField.text.Length;
        }

        public void EnablePlayersWindow(bool value)
        {
            PlayersWindow.SetActive(value);
            if (value) { ResetPlayersButtons(); }
        }

        public void EnableCreatePlayerWindow(bool value)
        {
            CreatePlayerWindow.SetActive(value);

            // StartCoroutine runs the coroutine at once up to its first yield, so the check below
            // sees the blanked field, not the default name.
            StartCoroutine(InstilizePlayerCreateDefaultName());

            if (ContainsPlayer(PlayerNameInputField.text))
            {
                PlayerCreateWindowButton.Disabled();
                ExistPlayerTextObject.SetActive(true);
            }
            else
            {
                PlayerCreateWindowButton.Enabled();
                ExistPlayerTextObject.SetActive(false);
            }

            // While Players is empty, Cancel is disabled, so it cannot close the window before a
            // profile exists.
            if (Players.Count <= 0)
            {
                PlayerCancelCreateWindowButton.Disabled();
            }
            else
            {
                PlayerCancelCreateWindowButton.Enabled();
            }
        }

        public void EnableDeletePlayerWindow(bool value)
        {
            DeletePlayerWindow.SetActive(value);
        }

        /// <summary>
        /// Returns true once any character is not a space. Empty or all-space names fail, but tabs
        /// and other whitespace count as content. Example: "  a " passes and "   " fails. A null
        /// name throws on Length.
        /// </summary>
        public bool ValidateName(string name)
        {
            if (name.Length > 0 && name != string.Empty)
            {
                for (int i = 0; i < name.Length; i++)
                {
                    if (name[i].ToString() != " ")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores its scene argument and asks ScenesController for the active scene's name. It
        /// stays subscribed through loads of other scenes.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (ScenesController.GetActiveSceneName() == Scenes.Title)
            {
                EnableCreatePlayerWindow(true);
                SceneManager.sceneLoaded -= OnSceneLoaded;
            }
        }

        /// <summary>
        /// Splits collectibles evenly by world using integer division: per = AchievedObjectsCount /
        /// WorldsCount, and world w owns ids (w-1)*per+1 to w*per. Example: 12 collectibles and 3
        /// worlds, with world 2 the highest open, checks ids 5 to 8. Only when all of them are
        /// achieved is the next world opened and true returned.
        /// </summary>
        public bool RequestOpenNextWorld()
        {
            WorldData maxOpenWorld = GetMaxOpenWorld();
            int accumulator = 0;
            for (int i = 1; i <= Game.AchievedObjectsCount / Game.WorldsCount; i++)
            {
                if (GetAchievedObjectState((maxOpenWorld.Id - 1) * (Game.AchievedObjectsCount / Game.WorldsCount) + i).Achieved)
                {
                    accumulator++;
                }
            }
            if (accumulator == Game.AchievedObjectsCount / Game.WorldsCount)
            {
                // In the last world the final level is marked passed and dialogs start. No world
                // has id WorldsCount+1, so the SetWorldState call below changes and saves nothing.
                if (maxOpenWorld.Id == Game.WorldsCount)
                {
                    GetLevelState(maxOpenWorld.Id, Game.LevelsInWorldCount).IsPassed = true;
                    DialogsController.Instance.Initialize(false);
                }
                SetWorldState(maxOpenWorld.Id + 1, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to the next level number inside CurrentWorld; it never moves to another world. A
        /// closed level is opened with 0 stars, and SetLevelState saves. Otherwise only the new
        /// CurrentLevel is saved.
        /// </summary>
        public void RequestOpenNextLevel()
        {
            CurrentPlayerData.CurrentLevel++;
            LevelData maxOpenLevel = GetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel);
            if (!maxOpenLevel.IsOpen)
            {
                SetLevelState(CurrentPlayerData.CurrentWorld, CurrentPlayerData.CurrentLevel, true);
            }
            else
            {
                SaveData();
            }
        }

        /// <summary>
        /// A zero amount skips the save. Negative amounts are accepted, and neither method stops
        /// the balance going below zero.
        /// </summary>
        public void AddCurrency(int value)
        {
            if (value != 0)
            {
                CurrentPlayerData.CurrencyQuantity += value;
                SaveData();
            }
        }

        public void RemoveCurrency(int value)
        {
            if (value != 0)
            {
                CurrentPlayerData.CurrencyQuantity -= value;
                SaveData();
            }
        }

        /// <summary>
        /// Changes the first world with a matching id and saves. An unknown id changes and saves
        /// nothing.
        /// </summary>
        public void SetWorldState(int world, bool isOpen)
        {
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                if (CurrentPlayerData.WorldsData[i].Id == world)
                {
                    CurrentPlayerData.WorldsData[i].IsOpen = isOpen;
                    SaveData();
                    return;
                }
            }
        }

        /// <summary>
        /// Passes 0 as the stars count; use the overload below to record stars.
        /// </summary>
        public void SetLevelState(int world, int level, bool isOpen)
        {
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                if (CurrentPlayerData.WorldsData[i].Id == world)
                {
                    CurrentPlayerData.WorldsData[i].SetLevelData(level, isOpen, 0);
                    SaveData();
                    return;
                }
            }
        }

        public void SetLevelState(int world, int level, bool isOpen, int starsCount)
        {
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                if (CurrentPlayerData.WorldsData[i].Id == world)
                {
                    CurrentPlayerData.WorldsData[i].SetLevelData(level, isOpen, starsCount);
                    SaveData();
                    return;
                }
            }
        }

        /// <summary>
        /// The next four setters share this pattern: the first entry with a matching id is updated
        /// and the list saved. An unknown id leaves everything unsaved.
        /// </summary>
        public void SetAchievedObjectState(int id, bool value)
        {
            for (int i = 0; i < CurrentPlayerData.AchievedObjects.Count; i++)
            {
                if (CurrentPlayerData.AchievedObjects[i].Id == id)
                {
                    CurrentPlayerData.AchievedObjects[i].Achieved = value;
                    SaveData();
                    return;
                }
            }
        }

        public void SetTutorialPageState(int id, bool value)
        {
            for (int i = 0; i < CurrentPlayerData.TutorialPagesStates.Count; i++)
            {
                if (CurrentPlayerData.TutorialPagesStates[i].Id == id)
                {
                    CurrentPlayerData.TutorialPagesStates[i].Achieved = value;
                    SaveData();
                    return;
                }
            }
        }

        public void SetComicsState(int id, bool value)
        {
            for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
            {
                if (CurrentPlayerData.ComicsStates[i].Id == id)
                {
                    CurrentPlayerData.ComicsStates[i].Achieved = value;
                    SaveData();
                    return;
                }
            }
        }

        public void SetDialogsShowedStateWithId(int id, bool value)
        {
            for (int i = 0; i < CurrentPlayerData.DialogsShowedStates.Count; i++)
            {
                if (CurrentPlayerData.DialogsShowedStates[i].Id == id)
                {
                    CurrentPlayerData.DialogsShowedStates[i].Achieved = value;
                    SaveData();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the last open world in list order, which is the highest id only because
        /// CreatePlayer adds worlds in id order. Returns null when no world is open.
        /// </summary>
        public WorldData GetMaxOpenWorld()
        {
            WorldData maxOpenWorld = null;
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                if (CurrentPlayerData.WorldsData[i].IsOpen)
                {
                    maxOpenWorld = CurrentPlayerData.WorldsData[i];
                }
            }
            return maxOpenWorld;
        }

        /// <summary>
        /// Scans every world, open or not, and returns the last open level in list order, or null
        /// if none is open.
        /// </summary>
        public LevelData GetMaxOpenLevel()
        {
            LevelData maxOpenLevel = null;
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                for (int j = 0; j < CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
                {
                    if (CurrentPlayerData.WorldsData[i].LevelsData[j].IsOpen)
                    {
                        maxOpenLevel = CurrentPlayerData.WorldsData[i].LevelsData[j];
                    }
                }
            }
            return maxOpenLevel;
        }

        /// <summary>
        /// Walks levels in order and stops at the first level with no stars, returning the level
        /// before it. Example: stars 3, 2, 0, 1 return the second level. If the very first level
        /// has no stars, that level itself is returned. Needs at least one world with one level.
        /// </summary>
        public LevelData GetMaxCompleteLevel()
        {
            LevelData maxCompleteLevel = CurrentPlayerData.WorldsData[0].LevelsData[0];
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                for (int j = 0; j < CurrentPlayerData.WorldsData[i].LevelsData.Count; j++)
                {
                    if (CurrentPlayerData.WorldsData[i].LevelsData[j].StarsCount > 0)
                    {
                        maxCompleteLevel = CurrentPlayerData.WorldsData[i].LevelsData[j];
                    }
                    else { return maxCompleteLevel; }
                }
            }
            return maxCompleteLevel;
        }

        /// <summary>
        /// The same walk inside one world; a closed world returns null.
        /// </summary>
        public LevelData GetMaxCompleteLevel(WorldData worldData)
        {
            if (worldData.IsOpen)
            {
                LevelData maxCompleteLevel = worldData.LevelsData[0];
                for (int j = 0; j < worldData.LevelsData.Count; j++)
                {
                    if (worldData.LevelsData[j].StarsCount > 0)
                    {
                        maxCompleteLevel = worldData.LevelsData[j];
                    }
                    else { return maxCompleteLevel; }
                }
                return maxCompleteLevel;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no world has that id; RequestOpenNextWorld and RequestOpenNextLevel
        /// use the result without a null check.
        /// </summary>
        public LevelData GetLevelState(int world, int level)
        {
            for (int i = 0; i < CurrentPlayerData.WorldsData.Count; i++)
            {
                if (CurrentPlayerData.WorldsData[i].Id == world)
                {
                    return CurrentPlayerData.WorldsData[i].GetLevelData(level);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the stored object itself, so callers can change it directly. Returns null when
        /// the id is missing, as do the three getters below.
        /// </summary>
        public AchievedObject GetAchievedObjectState(int id)
        {
            for (int i = 0; i < CurrentPlayerData.AchievedObjects.Count; i++)
            {
                if (CurrentPlayerData.AchievedObjects[i].Id == id)
                {
                    return CurrentPlayerData.AchievedObjects[i];
                }
            }
            return null;
        }

        public AchievedObject GetTutorialPageState(int id)
        {
            for (int i = 0; i < CurrentPlayerData.TutorialPagesStates.Count; i++)
            {
                if (CurrentPlayerData.TutorialPagesStates[i].Id == id)
                {
                    return CurrentPlayerData.TutorialPagesStates[i];
                }
            }
            return null;
        }

        public AchievedObject GetComicsState(int id)
        {
            for (int i = 0; i < CurrentPlayerData.ComicsStates.Count; i++)
            {
                if (CurrentPlayerData.ComicsStates[i].Id == id)
                {
                    return CurrentPlayerData.ComicsStates[i];
                }
            }
            return null;
        }

        public AchievedObject GetDialogsShowedStateWithId(int id)
        {
            for (int i = 0; i < CurrentPlayerData.DialogsShowedStates.Count; i++)
            {
                if (CurrentPlayerData.DialogsShowedStates[i].Id == id)
                {
                    return CurrentPlayerData.DialogsShowedStates[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Two backs per world: the second counts once the last level of the world's first half is
        /// open. Example: 10 levels per world, highest open world 2: if level 5 (index 4) is open
        /// the result is 4, otherwise 3. Needs at least 2 levels per world and one open world.
        /// </summary>
        public int GetMaxOpenBack()
        {
            int back = 0;
            WorldData maxOpenWorld = GetMaxOpenWorld();
            if (maxOpenWorld.LevelsData[Game.LevelsInWorldCount / 2 - 1].IsOpen)
            {
                back = maxOpenWorld.Id * 2;
            }
            else { back = maxOpenWorld.Id * 2 - 1; }
            return back;
        }

        public int GetCurrentBack()
        {
            // Returns the world number itself, not the Id*2 numbering used by GetMaxOpenBack.
            return CurrentPlayerData.CurrentWorld;
        }
    }
}
