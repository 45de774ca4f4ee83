/*
 * Saved progress of one world and its levels. A world has an open flag; each level has open,
 * available and passed flags and a best star count. Level records are found by id, not by position
 * in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class WorldData
    {
        [Space]
        [SerializeField]
        private int id;

        [Space]
        [SerializeField]
        private bool isOpen;

        [Space]
        [SerializeField]
        private List<LevelData> levelsData;

        #region accessors

        public int Id { get => id; set => id = value; }
        public bool IsOpen { get => isOpen; set => isOpen = value; }
        public List<LevelData> LevelsData { get => levelsData; set => levelsData = value; }

        #endregion

        /// <summary>
        /// Leaves LevelsData null.
        /// </summary>
        public WorldData() { }

        /// <summary>
        /// Builds a new list but adds the same LevelData objects, so changes made to a record
        /// through either list show in both.
        /// </summary>
        public WorldData(int id, bool isOpen, List<LevelData> levels)
        {
            Id = id;
            IsOpen = isOpen;

            LevelsData = new List<LevelData>();

            for (int i = 0; i < levels.Count; i++)            
                LevelsData.Add(levels[i]);            
        }

        /// <summary>
        /// Every record with the given id is updated. IsOpen is overwritten, but stars only rise:
        /// with 2 stored, passing 1 keeps 2 and passing 3 stores 3.
        /// </summary>
        public void SetLevelData(int id, bool isOpen, int starsCount)
        {
            for(int i = 0; i < LevelsData.Count; i++)
            {
                if(LevelsData[i].Id == id) 
                {
                    LevelsData[i].IsOpen = isOpen;
                    if (starsCount > LevelsData[i].StarsCount)
                        LevelsData[i].StarsCount = starsCount;
                }
            }
        }

        /// <summary>
        /// Returns the first record whose id matches, or null.
        /// </summary>
        public LevelData GetLevelData(int level)
        {
            for (int i = 0; i < LevelsData.Count; i++)
                if (LevelsData[i].Id == level)
                    return LevelsData[i];

            return null;
        }

        /// <summary>
        /// Picks the last open record in list order, not the highest id, and returns null when none
        /// is open.
        /// </summary>
        public LevelData GetLastOpenLevelData()
        {
            LevelData data = null;

            for(int i = 0; i < LevelsData.Count; i++)
            {
                if (LevelsData[i].IsOpen)
                    data = LevelsData[i];
            }

            return data;
        }
    }

    [System.Serializable]
    public class LevelData
    {
        [SerializeField]
        private int id;

        [SerializeField]
        private bool isOpen;

        [Space]
        [SerializeField]
        private bool isAvailable;

        [Space]
        [SerializeField]
        private bool isPassed;

        [SerializeField]
        private int starsCount;

        #region accessors

        public int Id { get => id; set => id = value; }
        public bool IsOpen { get => isOpen; set => isOpen = value; }
        public bool IsAvailable { get => isAvailable; set => isAvailable = value; }
        public bool IsPassed { get => isPassed; set => isPassed = value; }
        public int StarsCount { get => starsCount; set => starsCount = value; }

        #endregion

        public LevelData() { }

        public LevelData(int id, bool isOpen, bool isAvailable, bool isPassed, int starsCount)
        {
            Id = id;
            IsOpen = isOpen;

            IsAvailable = isAvailable;
            IsPassed = isPassed;
            StarsCount = starsCount;
        }

        /// <summary>
        /// Copies only the id, open flag and stars; IsAvailable and IsPassed keep their default
        /// false.
        /// </summary>
        public LevelData(LevelData value)
        {
            Id = value.id;            
            IsOpen = value.IsOpen;
            StarsCount = value.StarsCount;
        }
    }
}
