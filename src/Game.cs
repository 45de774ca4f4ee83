/*
 * Holds game-wide settings in static properties and loads them at start. The component's
 * Initialize passes its serialized GameplaySettings to the static Initialize. That method reads
 * the platform and language from Game.xml, copies the level, tutorial and scenario counts, and
 * only then sets LoaderController.Instance.GameReady. The object survives scene loads and opens a
 * pause window when the application loses focus. Other code reads the statics; for example, Cell
 * ignores mouse input while AnyWindowActive is true.
 */
using Gao;

using System;

using UnityEngine;

using Xml = System.Xml;

namespace MelsaVo
{
    public class Game : MonoBehaviour
    {
        #region GameplaySettings

        /// <summary>
        /// Initialize() reads this value, so it must be assigned before that call.
        /// </summary>
        [Header("Gameplay Settings")]
        [SerializeField]
        private GameplaySettings currentGameplaySettings;

        #endregion GameplaySettings

        #region PlatformSettings

        [Header("Platform Settings")]
        private static string platform = "windows";

        private static string language = "en";

        #endregion PlatformSettings

        #region LevelControllersSettings

        private static int worldsCount = 0;

        private static int levelsCount = 0;

        private static int levelsInWorldCount = 0;

        private static int subgroupsLevelsInWorldCount = 0;

        private static int maximumStarsCount = 0;

        private static int achievedObjectsCount = 0;

        #endregion LevelControllersSettings

        #region TutorialControllerSetings

        private static int tutorialPagesCount = 0;

        #endregion TutorialControllerSetings

        #region ScenariosControllerSettings

        private static int comicsCount = 0;

        private static int dialogsCount = 0;

        #endregion ScenariosControllerSettings

        #region Other

        public GameplaySettings CurrentGameplaySettings
        {
            get => currentGameplaySettings;
            set => currentGameplaySettings = value;
        }

        /// <summary>
        /// Cell's mouse handlers return early while this is true.
        /// </summary>
        [Header("Other")]
        private static bool anyWindowActive = false;

        private static int lastChoosedWorld = -1;

        private static bool openBuildingWindow = false;

        /// <summary>
        /// Holds the open pause window or null. OnApplicationFocus creates a window only while this
        /// is null.
        /// </summary>
        private static GameObject pauseWindow = null;

        public static string Platform
        {
            get => platform;
            set => platform = value;
        }

        public static string Language
        {
            get => language;
            set => language = value;
        }

        public static int WorldsCount
        {
            get => worldsCount;
            set => worldsCount = value;
        }

        public static int LevelsCount
        {
            get => levelsCount;
            set => levelsCount = value;
        }

        public static int LevelsInWorldCount
        {
            get => levelsInWorldCount;
            set => levelsInWorldCount = value;
        }

        public static int SubgroupsLevelsInWorldCount
        {
            get => subgroupsLevelsInWorldCount;
            set => subgroupsLevelsInWorldCount = value;
        }

        public static int MaximumStarsCount
        {
            get => maximumStarsCount;
            set => maximumStarsCount = value;
        }

        public static int AchievedObjectsCount
        {
            get => achievedObjectsCount;
            set => achievedObjectsCount = value;
        }

        public static int TutorialPagesCount
        {
            get => tutorialPagesCount;
            set => tutorialPagesCount = value;
        }

        public static int ComicsCount
        {
            get => comicsCount;
            set => comicsCount = value;
        }

        public static int DialogsCount
        {
            get => dialogsCount;
            set => dialogsCount = value;
        }

        public static bool AnyWindowActive
        {
            get => anyWindowActive;
            set => anyWindowActive = value;
        }

        public static int LastChoosedWorld
        {
            get => lastChoosedWorld;
            set => lastChoosedWorld = value;
        }

        public static bool OpenBuildingWindow
        {
            get => openBuildingWindow;
            set => openBuildingWindow = value;
        }

        public static GameObject PauseWindow
        {
            get => pauseWindow;
            set => pauseWindow = value;
        }

        #endregion Other

        #region InitializeMethods

        public void Initialize()
        {
            Initialize(CurrentGameplaySettings);
            // DontDestroyOnLoad keeps this object and its focus handling across scene changes.
            // Unity applies it only to root GameObjects.
            DontDestroyOnLoad(gameObject);
        }

        #endregion InitializeMethods

        private void OnApplicationFocus(bool value)
        {
            // Losing focus creates at most one pause window. Another one appears only after
            // PauseWindow is set back to null.
            if (value == false && PauseWindow == null)
                PauseWindow = Instantiate(Resources.Load("Pause Window") as GameObject);
        }

        public static void Initialize(GameplaySettings settings)
        {
            Xml.XmlDocument document = new Xml.XmlDocument();
            // A null XmlResolver stops Load from fetching external resources, such as DTDs, that
            // the file refers to.
            document.XmlResolver = null;
            // Looks first in the data folder's Resources, then in Data/Resources one level up. If
            // neither file exists, path stays at the first candidate, Load throws and the fallback
            // runs.
            string path = Application.dataPath + "/Resources/Game.xml";
            if (System.IO.File.Exists(Application.dataPath + "/Resources/Game.xml"))
            {
                path = Application.dataPath + "/Resources/Game.xml";
            }
            else if (System.IO.File.Exists(Application.dataPath + "/../Data/Resources/Game.xml"))
            {
                path = Application.dataPath + "/../Data/Resources/Game.xml";
            }

            try
            {
                document.Load(path);
            }
            catch
            {
                // The fallback reads the Game text asset from Resources, so settings still load
                // without a loose file.
                TextAsset textMap = Resources.Load("Game") as TextAsset;
                document.LoadXml(textMap.text);
            }

            // The settings are attributes of the document's first node. GetAttribute returns an
            // empty string for a missing attribute.
            Xml.XmlElement element = (Xml.XmlElement)document.FirstChild;
            Platform = element.GetAttribute("platform");
            try
            {
                // A missing or non-boolean autoLocalization makes Convert.ToBoolean throw
                // FormatException, and the catch then uses the language attribute. When the value
                // is true, the system language picks the code, with English for any language not
                // listed.
                if (Convert.ToBoolean(element.GetAttribute("autoLocalization")))
                {
                    if (Application.systemLanguage == SystemLanguage.Russian)
                        Language = "ru";
                    else if (Application.systemLanguage == SystemLanguage.German)
                        Language = "de";
                    else if (Application.systemLanguage == SystemLanguage.Czech)
                        Language = "cz";
                    else if (Application.systemLanguage == SystemLanguage.French)
                        Language = "fr";
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                        Language = "sp";
                    else if (Application.systemLanguage == SystemLanguage.Italian)
                        Language = "it";
                    else if (Application.systemLanguage == SystemLanguage.Dutch)
                        Language = "du";
                    else if (Application.systemLanguage == SystemLanguage.Portuguese)
                        Language = "br";
                    else Language = "en";
                }
                else Language = element.GetAttribute("language");
            }
            catch
            {
                Language = element.GetAttribute("language"); //language (ru, en, de, it ,du ,cz ,fr, br, sp)
            }

            // The counts come from settings, not from the XML. A null settings throws here, after
            // platform and language are already set.
            WorldsCount = settings.WorldsCount;
            LevelsCount = settings.LevelsCount;
            LevelsInWorldCount = settings.LevelsInWorldCount;
            SubgroupsLevelsInWorldCount = settings.SubgroupsLevelsInWorldCount;
            MaximumStarsCount = settings.MaximumStarsCount;
            AchievedObjectsCount = settings.AchievedObjectsCount;

            TutorialPagesCount = settings.TutorialPagesCount;

            ComicsCount = settings.ComicsCount;
            DialogsCount = settings.DialogsCount;

            // GameReady is set last, so it turns true only after every static above is filled.
            LoaderController.Instance.GameReady = true;
        }
    }
}
