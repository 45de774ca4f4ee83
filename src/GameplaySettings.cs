/*
 * Holds game-wide counts (worlds, levels, levels per world, level subgroups per world, maximum
 * stars, collectibles, tutorial pages, comics and dialogs) as an editable Unity asset. Each count
 * is a private serialized field, set in the Inspector, and exposed through a plain read-write
 * property. No property checks its value, so zero or negative counts pass through unchanged.
 */
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// The attribute adds an entry to the editor's Create menu that makes a new asset named
    /// GameplaySettings, placed at the menu's top level under "Settings".
    /// </summary>
    [CreateAssetMenu(fileName = "GameplaySettings", menuName = "Settings")]
    public class GameplaySettings : ScriptableObject
    {
        /// <summary>
        /// The fields stay private but carry SerializeField, so Unity stores their values in the
        /// asset file while code goes through the properties below.
        /// </summary>
        [SerializeField]
        private int worldsCount;
        [SerializeField]
        private int levelsCount;
        [SerializeField]
        private int levelsInWorldCount;
        [SerializeField]
        private int subgroupsLevelsInWorldCount;
        [SerializeField]
        private int maximumStarsCount;
        [SerializeField]
        private int achievedObjectsCount;
        [SerializeField]
        private int tutorialPagesCount;
        [SerializeField]
        private int comicsCount;
        [SerializeField]
        private int dialogsCount;

        public int WorldsCount
        {
            get
            {
                return worldsCount;
            }

            // Setters change the loaded asset in memory; an asset changed during play in the
            // editor keeps the new value, while in a build it lasts only for the session.
            set
            {
                worldsCount = value;
            }
        }

        public int LevelsCount
        {
            get
            {
                return levelsCount;
            }

            set
            {
                levelsCount = value;
            }
        }

        public int LevelsInWorldCount
        {
            get
            {
                return levelsInWorldCount;
            }

            set
            {
                levelsInWorldCount = value;
            }
        }

        public int SubgroupsLevelsInWorldCount
        {
            get
            {
                return subgroupsLevelsInWorldCount;
            }

            set
            {
                subgroupsLevelsInWorldCount = value;
            }
        }

        public int MaximumStarsCount
        {
            get
            {
                return maximumStarsCount;
            }

            set
            {
                maximumStarsCount = value;
            }
        }

        public int AchievedObjectsCount
        {
            get
            {
                return achievedObjectsCount;
            }

            set
            {
                achievedObjectsCount = value;
            }
        }

        public int TutorialPagesCount
        {
            get
            {
                return tutorialPagesCount;
            }

            set
            {
                tutorialPagesCount = value;
            }
        }

        public int ComicsCount
        {
            get
            {
                return comicsCount;
            }

            set
            {
                comicsCount = value;
            }
        }

        public int DialogsCount
        {
            get
            {
                return dialogsCount;
            }

            set
            {
                dialogsCount = value;
            }
        }
    }
}
