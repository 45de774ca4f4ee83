/*
 * Inspector entry that ties a comic prefab to an id and to the progress at which it may appear.
 * Enable reads the player's furthest open world, the furthest open or completed level and each
 * required object's state, and answers whether the comic should show now.
 */
using System.Collections.Generic;
using UnityEngine;
using Solitaire;

namespace MelsaVo
{
    [System.Serializable]
    public class ComicsSettings
    {
        [SerializeField]
        private int id;

        [SerializeField]
        private int world;

        [SerializeField]
        private int level;

        [SerializeField]
        private List<int> achievedObjects;

        [SerializeField]
        private bool autoEnable;

        [SerializeField]
        private bool afterCompleteLevel;

        [SerializeField]
        private GameObject mainObject;

        #region accessors

        public int Id { get => id; set => id = value; }
        public int World { get => world; set => world = value; }
        public int Level { get => level; set => level = value; }
        public List<int> AchievedObjects { get => achievedObjects; set => achievedObjects = value; }
        public bool AutoEnable { get => autoEnable; set => autoEnable = value; }
        public bool AfterCompleteLevel { get => afterCompleteLevel; set => afterCompleteLevel = value; }
        public GameObject MainObject { get => mainObject; set => mainObject = value; }

        #endregion

        public bool Enable()
        {
            WorldData worldData = PlayerController.Instance.GetMaxOpenWorld();        
            // AfterCompleteLevel switches the reference from the furthest open level to the
            // furthest completed one.
            LevelData levelData = AfterCompleteLevel ? PlayerController.Instance.GetMaxCompleteLevel() : PlayerController.Instance.GetMaxOpenLevel();
            int achievedObjectsCount = 0;

            // An empty AchievedObjects list counts as fulfilled, since 0 equals 0.
            for(int i = 0; i < AchievedObjects.Count; i++)            
                if (PlayerController.Instance.GetAchievedObjectState(AchievedObjects[i]).Achieved)
                    achievedObjectsCount++;

            // The comic becomes eligible once progress reaches its world and level. With World 2
            // and Level 3, a player at world 2, level 3 or at any level of world 3 passes, while
            // world 2, level 2 fails because 3 <= 2 is false. Comics already seen never pass.
            return (World < worldData.Id || World == worldData.Id && Level <= levelData.Id) && 
                    worldData.IsOpen && achievedObjectsCount == AchievedObjects.Count && 
                    !PlayerController.Instance.GetComicsState(Id).Achieved;
        }
    }
}
