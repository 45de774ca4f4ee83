/*
 * One level slot on the map. Initialize finds this slot's Id in a world's level data, then shows
 * one of three state objects, the stars earned, a preview sprite and a localized name.
 * MapController.SelectWorld assigns the Id and calls Initialize on every slot whenever a world is
 * chosen. RequestLoadLevel passes a click on to MapController only when the level is open.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MapLevel : MonoBehaviour
    {
        /// <summary>
        /// ID уровня
        /// </summary>
        [Space]
        [SerializeField]
        private int id;
        /// <summary>
        /// Данные уровня
        /// </summary>
        [Space]
        [SerializeField]
        private LevelData data;
        [Space]
        [SerializeField]
        private List<GameObject> statesObjects;
        [Space]
        [SerializeField]
        private List<GameObject> starsObjects;
        [Space]
        [SerializeField]
        private Image levelImage;
        [Space]
        [SerializeField]
        private TMP_Text levelNameText;

        public int Id { get => id; set => id = value; }
        public LevelData Data { get => data; set => data = value; }
        public List<GameObject> StatesObjects { get => statesObjects; set => statesObjects = value; }
        public List<GameObject> StarsObjects { get => starsObjects; set => starsObjects = value; }
        public Image LevelImage { get => levelImage; set => levelImage = value; }
        public TMP_Text LevelNameText { get => levelNameText; set => levelNameText = value; }


        /// <summary>
        /// Запускает инициализацию уровня
        /// </summary>
        /// <param name="worldData">Данные мира с данными об уровнях</param>
        public void Initialize(WorldData worldData)
        {
            for (int i = 0; i < worldData.LevelsData.Count; i++)
            {
                // If no entry matches, Data keeps the value from the previous world or from the
                // inspector.
                if (worldData.LevelsData[i].Id == Id)
                {
                    Data = worldData.LevelsData[i];
                    break;
                }
            }
            // Stars are cleared first because slots are reused across worlds; StarsCount must not
            // exceed the number of star objects.
            for (int i = 0; i < StarsObjects.Count; i++)
            {
                StarsObjects[i].SetActive(false);
            }
            if (Data.IsOpen == true)
            {
                if (Data.StarsCount > 0)
                {
                    // State objects by index: 0 is shown for a closed level, 1 for an open level
                    // with no stars, and 2 for a level with at least one star.
                    StatesObjects[0].SetActive(false);
                    StatesObjects[1].SetActive(false);
                    StatesObjects[2].SetActive(true);
                    for (int i = 0; i < Data.StarsCount; i++)
                    {
                        StarsObjects[i].SetActive(true);
                    }
                    // A starred level is marked passed unless its Id equals LevelsInWorldCount or
                    // the highest open world is the last world. MapWorld.PlayAnimation skips
                    // passed levels when asked to check.
                    if (Data.Id != Game.LevelsInWorldCount && PlayerController.Instance.GetMaxOpenWorld().Id != Game.WorldsCount)
                        Data.IsPassed = true;
                    else
                        Data.IsPassed = false;
                }
                else
                {
                    StatesObjects[0].SetActive(false);
                    StatesObjects[1].SetActive(true);
                    StatesObjects[2].SetActive(false);
                    Data.IsAvailable = true;
                }
            }
            else
            {
                StatesObjects[0].SetActive(true);
                StatesObjects[1].SetActive(false);
                StatesObjects[2].SetActive(false);
            }
            // Resources.Load returns null if no asset exists at the built path, for example Level
            // Preview/World 2/Level 7, and the image is then left without a sprite.
            LevelImage.sprite = Resources.Load<Sprite>("Level Preview/World " + worldData.Id + "/Level " + Id);
            LevelNameText.text = Localizator.GetText("world_" + worldData.Id + "_level_" + Id + "_name");
            DialogsController.Instance.Initialize(true);
        }

        /// <summary>
        /// Запрос на загрузку уровня
        /// </summary>
        public void RequestLoadLevel()
        {
            if (Data.IsOpen == true)
                MapController.Instance.LoadLevel(this);
        }
    }
}
