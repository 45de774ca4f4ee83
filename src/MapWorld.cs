/*
 * One world on the map. Initialize finds this world's saved data by Id in the player's data, plays
 * the State 2 animation for every open level that closes a subgroup, and fires the open or closed
 * event. Level ids map to one of several animators, each covering as many levels as MapController
 * has level slots. SelectSubgroupsLevels records which subgroup was picked and asks MapController
 * to select this world, which renumbers the level slots from CurrentIndexSubgroupsLevels.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class MapWorld : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private int id;
        /// <summary>
        /// One animator per group of levels; PlayAnimation picks the element from the level Id.
        /// </summary>
        [Space]
        [SerializeField]
        private Animator[] animator;
        [Space]
        [SerializeField]
        private WorldData data;
        [Space]
        [SerializeField]
        private UnityEvent closeStateEvent;
        [Space]
        [SerializeField]
        private UnityEvent openStateEvent;
        [Space]
        [SerializeField]
        private UnityEvent onMouseEnterEvent;
        [Space]
        [SerializeField]
        private UnityEvent onMouseExitEvent;
        /// <summary>
        /// MapController.SelectWorld reads this to offset the level slot ids when
        /// UseSubGroupsLevelsIndex is on.
        /// </summary>
        [Space]
        [SerializeField]
        private int currentIndexSubgroupsLevels;

        public int Id { get => id; set => id = value; }
        public Animator[] Animator { get => animator; set => animator = value; }
        public WorldData Data { get => data; set => data = value; }
        public UnityEvent CloseStateEvent { get => closeStateEvent; set => closeStateEvent = value; }
        public UnityEvent OpenStateEvent { get => openStateEvent; set => openStateEvent = value; }
        public UnityEvent OnMouseEnterEvent { get => onMouseEnterEvent; set => onMouseEnterEvent = value; }
        public UnityEvent OnMouseExitEvent { get => onMouseExitEvent; set => onMouseExitEvent = value; }
        /// <summary>
        /// Индекс выбранной части подгрупп уровней
        /// </summary>
        public int CurrentIndexSubgroupsLevels { get => currentIndexSubgroupsLevels; set => currentIndexSubgroupsLevels = value; }

        public void Initialize()
        {
            for (int i = 0; i < PlayerController.Instance.CurrentPlayerData.WorldsData.Count; i++)
            {
                // If no saved world matches, Data keeps its previous or serialized value.
                if (this.Id == PlayerController.Instance.CurrentPlayerData.WorldsData[i].Id)
                {
                    Data = PlayerController.Instance.CurrentPlayerData.WorldsData[i];
                    break;
                }
            }
            InitializeSubgroupsLevelsState();
            if (Data.IsOpen == true)
                OpenStateEvent.Invoke();
            else
                CloseStateEvent.Invoke();
        }
        /// <summary>
        /// Инициализует анимацию выбранных подгрупп
        /// </summary>
        public void InitializeSubgroupsLevelsState()
        {
            if (Data.IsOpen == false)
                return;
            for (int i = 0; i < Data.LevelsData.Count; i++)
            {
                // Matches open levels whose Id is a multiple of the subgroup size. With
                // LevelsInWorldCount / SubgroupsLevelsInWorldCount equal to 5, levels 5, 10, 15
                // and so on each play State 2 on their animator.
                if (Data.LevelsData[i].IsOpen == true && Data.LevelsData[i].Id % (Game.LevelsInWorldCount / Game.SubgroupsLevelsInWorldCount) == 0)
                {
                    PlayAnimation("State 2", Data.LevelsData[i].Id, false);
                }
            }
        }
        /// <summary>
        /// Проигрывает анимацию для определенной иконки поселения
        /// </summary>
        /// <param name="name">Имя анимации</param>
        /// <param name="indexLevel">Индекс уровня Id</param>
        /// <param name="checkIsPassed">Проверять ли иконку на IsPassed (true - да)</param>
        public void PlayAnimation(string name, int indexLevel, bool checkIsPassed = false)
        {
            // The passed check reads LevelsData by position, so level Id n must be element n-1.
            if (checkIsPassed == true && Data.LevelsData[indexLevel - 1].IsPassed == true)
                return;
            // Maps a 1-based level Id to an animator index. With 5 level slots, Ids 1 to 5 give 0
            // and Id 7 gives floor(6/5) = 1. Indexes beyond the array are ignored by the check
            // below.
            indexLevel = Mathf.FloorToInt((indexLevel - 1f) / MapController.Instance.Levels.Count);
            if (indexLevel < Animator.Length)
                Animator[indexLevel].Play(name);
        }
        private void OnMouseEnter()
        {
            OnMouseEnterEvent.Invoke();
        }
        private void OnMouseExit()
        {
            OnMouseExitEvent.Invoke();
        }
        /// <summary>
        /// Выбирает подгруппу и обновляет мапу
        /// </summary>
        /// <param name="index">Индекс подгрупп размером 5 уровней</param>
        public void SelectSubgroupsLevels(int index)
        {
            // Ignored while any window is open; a closed world shows the lock window instead of
            // being selected.
            if (Game.AnyWindowActive == false)
            {
                if (Data.IsOpen == true)
                {
                    // Stored before SelectWorld so that the slot renumbering there uses the new
                    // index. SelectWorld does nothing if this world is already current, so the
                    // world is deselected first and the slots take the new subgroup's ids.
                    CurrentIndexSubgroupsLevels = index;
                    MapController.Instance.DeselectWorld();
                    MapController.Instance.SelectWorld(this);
                }
                else
                    MapController.Instance.WorldLockWindow.SetActive(true);
            }
        }
    }
}
