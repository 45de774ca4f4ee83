/*
 * Saved profile of one player. It holds volumes, fullscreen, cursor, difficulty and texture
 * options, the current world and level, currency, per-world progress, and seen flags for objects,
 * tutorial pages, comics and dialogs. The CurrentWorld and CurrentLevel setters keep values inside
 * the game's world and level counts, and a level past the end of a world rolls over into the next
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class PlayerData
    {
        [SerializeField]
        private string name;

        [Space]
        [SerializeField]
        private bool isSelected;

        [Space]
        [SerializeField]
        [Header("MapWorld")]
        private List<WorldData> worldsData = new List<WorldData>();

        [Space]
        [SerializeField]
        [Header("Objects")]
        private List<AchievedObject> achievedObjects = new List<AchievedObject>();

        [Space]
        [SerializeField]
        [Header("Options")]
        private float musicVolume;

        [SerializeField]
        private float soundVolume;

        [SerializeField]
        private bool isFullscreen;

        [SerializeField]
        private bool isCustomCursor;

        [SerializeField]
        private Difficulty difficultyMode;

        [SerializeField]
        private int selectedTextureIndex;

        [Space]
        [SerializeField]
        [Header("Player Parameters")]
        private int currentWorld;

        [SerializeField]
        private int currentLevel;

        [SerializeField]
        private bool isTutorialActive;

        [SerializeField]
        private int currencyQuantity;

        [Space]
        [Header("Tutorial")]
        [SerializeField]
        private List<AchievedObject> tutorialPagesStates = new List<AchievedObject>();

        [Space]
        [Header("Comics Parameters")]
        [SerializeField]
        private List<AchievedObject> comicsStates = new List<AchievedObject>();

        [Space]
        [Header("Dialogs Parameters")]
        [SerializeField]
        private List<AchievedObject> dialogsShowedStates = new List<AchievedObject>();

        #region accessors

        public string Name { get => name; set => name = value; }
        public bool IsSelected { get => isSelected; set => isSelected = value; }
        public List<WorldData> WorldsData { get => worldsData; set => worldsData = value; }
        public List<AchievedObject> AchievedObjects { get => achievedObjects; set => achievedObjects = value; }

        public float MusicVolume { get => musicVolume; set => musicVolume = value; }
        public float SoundVolume { get => soundVolume; set => soundVolume = value; }
        public bool IsFullscreen { get => isFullscreen; set => isFullscreen = value; }
        public bool IsCustomCursor { get => isCustomCursor; set => isCustomCursor = value; }
        public Difficulty DifficultyMode { get => difficultyMode; set => difficultyMode = value; }
        public int SelectedTextureIndex { get => selectedTextureIndex; set => selectedTextureIndex = value; }
        /// <summary>
        /// Clamped to 1..Game.WorldsCount on every write. With 5 worlds, setting 7 stores 5 and
        /// setting 0 stores 1.
        /// </summary>
        public int CurrentWorld
        {
            get => currentWorld;
            set
            {
                currentWorld = value;

                if (currentWorld > Game.WorldsCount)
                    currentWorld = Game.WorldsCount;

                if (currentWorld < 1)
                    currentWorld = 1;
            }
        }

        /// <summary>
        /// Only the upper bound is checked. A value above Game.LevelsInWorldCount advances the
        /// world once and restarts at level 1. With 10 levels per world, setting 11 or 25 while in
        /// world 2 gives world 3, level 1. In the last world the world clamp holds it there, so the
        /// level still becomes 1.
        /// </summary>
        public int CurrentLevel
        {
            get => currentLevel; 
            set
            {
                currentLevel = value;

                if(currentLevel > Game.LevelsInWorldCount)
                {
                    // Goes through the property so that the world clamp applies.
                    CurrentWorld++;
                    currentLevel = 1;
                }
            }
        }
        public bool IsTutorialActive { get => isTutorialActive; set => isTutorialActive = value; }
        public int CurrencyQuantity { get => currencyQuantity; set => currencyQuantity = value; }
        public List<AchievedObject> TutorialPagesStates { get => tutorialPagesStates; set => tutorialPagesStates = value; }
        public List<AchievedObject> ComicsStates { get => comicsStates; set => comicsStates = value; }
        public List<AchievedObject> DialogsShowedStates { get => dialogsShowedStates; set => dialogsShowedStates = value; }

        #endregion
    }
}
