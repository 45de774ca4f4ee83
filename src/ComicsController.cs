/*
 * Singleton that decides which comic, if any, opens when the scene starts. Initialize opens the
 * first auto-enabled entry whose conditions hold, and otherwise raises the closing event at once.
 * When a comic did open, its own Close raises the event later, so listeners get one signal either
 * way. Comics can also be opened on demand by id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class ComicsController : MonoBehaviour
    {
        private static ComicsController instance = null;

        [SerializeField]
        private List<ComicsSettings> comicsSettings;

        [SerializeField]
        private GameObject parent;

        [Space]
        [SerializeField]
        private UnityEvent closingComicsEvent;

        #region accessors

        public static ComicsController Instance { get => instance; set => instance = value; }
        public List<ComicsSettings> ComicsSettings { get => comicsSettings; set => comicsSettings = value; }
        public GameObject Parent { get => parent; set => parent = value; }
        public UnityEvent ClosingComicsEvent { get => closingComicsEvent; set => closingComicsEvent = value; }

        #endregion

        /// <summary>
        /// Set in Awake so that comics and other scripts can reach it from their Start.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            for (int i = 0; i < ComicsSettings.Count; i++)
            {
                if (ComicsSettings[i].Enable() && ComicsSettings[i].AutoEnable)
                {
                    Create(ComicsSettings[i].MainObject);
                    return;
                }
            }

            EnableClosingComicsEvent();
        }

        /// <summary>
        /// SetParent keeps the world position by default, so scale and local position are reset to
        /// fit the copy under Parent.
        /// </summary>
        private void Create(GameObject prefab)
        {
            GameObject temp = Instantiate(prefab);
            temp.transform.SetParent(Parent.transform);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Only the seen flag is checked here; world, level and required-object conditions are
        /// ignored. The first unseen entry with the id wins.
        /// </summary>
        public void EnableComicsWithId(int id)
        {
            for(int i = 0; i < ComicsSettings.Count; i++)
            {
                if(ComicsSettings[i].Id == id && !PlayerController.Instance.GetComicsState(ComicsSettings[i].Id).Achieved)
                {
                    Create(ComicsSettings[i].MainObject);
                    break;
                }
            }
        }

        public void EnableClosingComicsEvent()
        {
            ClosingComicsEvent?.Invoke();
        }
    }
}
