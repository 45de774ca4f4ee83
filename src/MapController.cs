/*
 * Runs the world map. On Start it resets the UI layers, loads each world's saved state and marks
 * the last open world. It may also reopen the building purchase window, then scrolls the
 * background to that world and makes it pulse at the player's furthest level. Choosing a world
 * fills the shared level slots with that world's data and title. Choosing a level stores the world
 * and level on the player data before loading the gameplay scene.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MapController : MonoBehaviour
    {
        private static MapController instance;

        /// <summary>
        /// Worlds in map order. OpenBuildingWindow indexes this list by world Id minus 1, so
        /// element n-1 must hold the world with Id n.
        /// </summary>
        [Space]
        [SerializeField]
        private List<MapWorld> mapWorlds;
        /// <summary>
        /// The same level slots are reused for every world and given new ids on each selection.
        /// Their count also sets how many levels one animator covers in MapWorld.PlayAnimation.
        /// </summary>
        [Space]
        [SerializeField]
        private List<MapLevel> levels;
        [Space]
        [SerializeField]
        private List<GameObject> uiLayersObjects;
        [Space]
        [SerializeField]
        private TMP_Text levelWindowHeadText;
        [Space]
        [SerializeField]
        private ScrollRectMover sceneBackgroundScrollRectMover;
        [Space]
        [SerializeField]
        private Window worldLockWindow;
        [Space]
        [SerializeField]
        private Window noCurrencyWindow;
        [Space]
        [SerializeField]
        private MapWorld currentWorld;
        [Space]
        [SerializeField]
        private MapWorld maxOpenWorld;
        [Space]
        [SerializeField]
        private bool useSubGroupsLevelsIndex;
        [Space]
        [SerializeField]
        private BackgroundController backgroundController;

        public static MapController Instance { get => instance; set => instance = value; }
        public List<MapWorld> MapWorlds { get => mapWorlds; set => mapWorlds = value; }
        public List<MapLevel> Levels { get => levels; set => levels = value; }
        public List<GameObject> UILayersObjects { get => uiLayersObjects; set => uiLayersObjects = value; }
        /// <summary>
        /// Заголовок окна с информацией об уровне
        /// </summary>
        public TMP_Text LevelWindowHeadText { get => levelWindowHeadText; set => levelWindowHeadText = value; }
        /// <summary>
        /// Контроллер для перемещения фона при перемещении между мирами
        /// </summary>
        public ScrollRectMover SceneBackgroundScrollRectMover { get => sceneBackgroundScrollRectMover; set => sceneBackgroundScrollRectMover = value; }
        public Window WorldLockWindow { get => worldLockWindow; set => worldLockWindow = value; }
        public Window NoCurrencyWindow { get => noCurrencyWindow; set => noCurrencyWindow = value; }
        public MapWorld CurrentWorld { get => currentWorld; set => currentWorld = value; }
        public MapWorld MaxOpenWorld { get => maxOpenWorld; set => maxOpenWorld = value; }
        /// <summary>
        /// Для машины состояний, чтобы брать город из подгрупп уровней в мире
        /// </summary>
        public bool UseSubGroupsLevelsIndex { get => useSubGroupsLevelsIndex; set => useSubGroupsLevelsIndex = value; }
        /// <summary>
        /// Контроллер маленького фона
        /// </summary>
        public BackgroundController BackController { get => backgroundController; set => backgroundController = value; }

        private void Awake()
        {
            Instance = this;
        }
        private void Start()
        {
            Initialize(false);
        }
        private void Update()
        {
            // Pressing L scrolls the background back to the furthest open world.
            if (Input.GetKeyDown(KeyCode.L))
                SceneBackgroundScrollRectMover.ScrollTo(MaxOpenWorld.transform as RectTransform);
        }

        /// <summary>
        /// Инициалицазия карты, выполн.ся при каждом возвращении в меню выбора города
        /// </summary>
        public void Initialize(bool deselectWorld)
        {
            // Passing true clears the selection, so that re-entering the map can select the same
            // world again.
            if (CurrentWorld != null & deselectWorld)
                DeselectWorld();
            DisableAllUILayers();
            EnableUILayer(1);
            // The loop keeps overwriting MaxOpenWorld, so it ends as the last open world in list
            // order; if no world is open, it keeps its previous or serialized value.
            for (int i = 0; i < MapWorlds.Count; i++)
            {
                MapWorlds[i].Initialize();
                if (MapWorlds[i].Data.IsOpen)
                    MaxOpenWorld = MapWorlds[i];
            }
            // Runs after the worlds are initialized, because SelectSubgroupsLevels and SelectWorld
            // read their Data.
            OpenBuildingWindow();
            // The current level is reset to the player's highest open level every time. The pulse
            // below is skipped by PlayAnimation when that level is already passed.
            PlayerController.Instance.CurrentPlayerData.CurrentLevel = PlayerController.Instance.GetMaxOpenLevel().Id;
            MaxOpenWorld.PlayAnimation("Pulsate", PlayerController.Instance.CurrentPlayerData.CurrentLevel, true);
            SceneBackgroundScrollRectMover.ScrollTo(MaxOpenWorld.transform as RectTransform);
        }

        /// <summary>
        /// Открывает окно новых зданий
        /// </summary>
        public void OpenBuildingWindow()
        {
            // Game.OpenBuildingWindow is a one-shot request. It is cleared only after the calls
            // below, so SelectWorld still sees it as true and leaves layer 2 closed while layer 3
            // opens.
            if (Game.OpenBuildingWindow == true)
            {
                // SelectSubgroupsLevels already calls SelectWorld when no window is active and the
                // world is open. The next line then finds the same world current and does nothing,
                // so it only acts when that first call was skipped.
                MapWorlds[Game.LastChoosedWorld - 1].SelectSubgroupsLevels(5);
                SelectWorld(MapWorlds[Game.LastChoosedWorld - 1]);
                EnableUILayer(3);
                BackController.ResetBackground();
                Game.OpenBuildingWindow = false;
            }
        }

        /// <summary>
        /// Выбор мира
        /// </summary>
        public void SelectWorld(MapWorld world)
        {
            // Reselecting the current world is ignored; DeselectWorld is what allows it again.
            if (CurrentWorld != world)
            {
                if (world.Data.IsOpen)
                {
                    PlayerController.Instance.CurrentPlayerData.CurrentWorld = world.Id;
                    Game.LastChoosedWorld = world.Id;
                    CurrentWorld = world;
                    for (int i = 0; i < Levels.Count; i++)
                    {
                        if (UseSubGroupsLevelsIndex == true)
                            Levels[i].Id = (world.CurrentIndexSubgroupsLevels * Game.LevelsCount / Game.LevelsInWorldCount) + i + 1;
                        // Each slot then looks up its new Id in the selected world's level data.
                        Levels[i].Initialize(CurrentWorld.Data);
                    }
                    // The localization key is built from the world Id, for example world_3_name,
                    // and the text is shown upper-cased.
                    LevelWindowHeadText.text = Localizator.GetText("world_" + CurrentWorld.Id + "_name").ToUpper();
                    if (Game.OpenBuildingWindow == false)
                        UILayersObjects[1].SetActive(true);
                }
                else
                {
                    WorldLockWindow.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Закрыть окно уровней
        /// </summary>
        public void DeselectWorld()
        {
            Game.LastChoosedWorld = -1;
            CurrentWorld = null;
        }
        /// <summary>
        /// Загрузка уровня
        /// </summary>
        public void LoadLevel(MapLevel level)
        {
            // Requires a selected world, since CurrentWorld.Id is read; MapLevel.RequestLoadLevel
            // calls this only for open levels.
            PlayerController.Instance.CurrentPlayerData.CurrentWorld = CurrentWorld.Id;
            PlayerController.Instance.CurrentPlayerData.CurrentLevel = level.Id;
            ScenesController.LoadSceneAsync(Scenes.Gameplay);
        }
        /// <summary>
        /// Включение определенного слоя UI
        /// </summary>
        /// <param name="id">1 - уровни и кнопка возврата в меню, 2 - окно с информацией о здании и кнопки перехода в другие города, 3 - окно покупки зданий</param>
        public void EnableUILayer(int id)
        {
            // Ids are 1-based, so list index = id - 1; id 0, or an id above the list count, throws
            // an out-of-range exception.
            UILayersObjects[id - 1].SetActive(true);
        }
        /// <summary>
        /// Выключение определенного слоя UI
        /// </summary>
        /// <param name="id">1 - уровни и кнопка возврата в меню, 2 - окно с информацией о здании и кнопки перехода в другие города, 3 - окно покупки зданий</param>
        public void DisableUILayer(int id)
        {
            UILayersObjects[id - 1].SetActive(false);
        }
        /// <summary>
        /// Выключает все UI
        /// </summary>
        public void DisableAllUILayers()
        {
            for (int i = 0; i < UILayersObjects.Count; i++)
            {
                UILayersObjects[i].SetActive(false);
            }
        }
        /// <summary>
        /// Открыть окно настроек
        /// </summary>
        public void EnableOptions()
        {
            Options.Instance.EnableOptionsWindow(true);
        }
        /// <summary>
        /// Перейти в Title
        /// </summary>
        public void BackToTitle()
        {
            ScenesController.LoadSceneAsync(Scenes.Title);
        }
    }
}
