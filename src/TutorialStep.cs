/*
 * Turns player input, button clicks, idle time and finished grid cells into UnityEvents assigned
 * in the inspector for one tutorial step. While the step object is enabled, each listed Button
 * forwards its clicks to ButtonEvent: OnEnable adds the listeners and OnDisable removes them.
 * Update counts idle seconds, fires NoActionEvent at the limit and turns mouse releases into the
 * click events. If grid cells are listed, a coroutine started in OnEnable polls GameplayController
 * every frame until they are all done. Most handlers also invoke DisableActionEvenet and zero the
 * idle timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo
{
    /// <summary>
    /// Class that control a tutorial step.
    /// </summary>
    public class TutorialStep : MonoBehaviour
    {
        [SerializeField] private List<Button> objects;
        [SerializeField] private float maxNoActionTime;
        /// <summary>
        /// Serialized, but zeroed in Awake, Start and OnEnable, so any value set in the inspector
        /// does not carry over.
        /// </summary>
        [SerializeField] private float currentNoActionTime;

        /// <summary>
        /// Each entry's x and y are truncated to int and used as first and second index into
        /// GameplayController.Instance.Cells.
        /// </summary>
        [SerializeField] private List<Vector2> cellsToMonitor;

        [Space]
        [SerializeField] private UnityEvent awaken;
        [SerializeField] private UnityEvent starting;
        [SerializeField] private UnityEvent enabled;
        [SerializeField] private UnityEvent disabled;
        [SerializeField] private UnityEvent leftMouseButtonDown;
        [SerializeField] private UnityEvent rightMouseButtonDown;
        [SerializeField] private UnityEvent buttonEvent;
        [SerializeField] private UnityEvent noActionEvent;
        [SerializeField] private UnityEvent disableActionEvent;
        [SerializeField] private UnityEvent cellsDoneEvent;
        [SerializeField] private List<UnityEvent> otherEvents;

        public List<Button> Objects { get => objects; set => objects = value; }
        public float MaxNoActionTime { get => maxNoActionTime; set => maxNoActionTime = value; }
        public float CurrentNoActionTime { get => currentNoActionTime; set => currentNoActionTime = value; }
        public List<Vector2> CellsToMonitor { get => cellsToMonitor; set => cellsToMonitor = value; }

        public UnityEvent Awaken { get => awaken; set => awaken = value; }
        private UnityEvent Starting { get => starting; set => starting = value; }
        public UnityEvent Enabled { get => enabled; set => enabled = value; }
        public UnityEvent Disabled { get => disabled; set => disabled = value; }
        public UnityEvent LeftMouseButtonDown { get => leftMouseButtonDown; set => leftMouseButtonDown = value; }
        public UnityEvent RightMouseButtonDown { get => rightMouseButtonDown; set => rightMouseButtonDown = value; }
        public UnityEvent ButtonEvent { get => buttonEvent; set => buttonEvent = value; }
        public UnityEvent NoActionEvent { get => noActionEvent; set => noActionEvent = value; }
        public UnityEvent DisableActionEvenet { get => disableActionEvent; set => disableActionEvent = value; }
        public UnityEvent CellsDoneEvent { get => cellsDoneEvent; set => cellsDoneEvent = value; }
        public List<UnityEvent> OtherEvents { get => otherEvents; set => otherEvents = value; }

        public void Initialize()
        {
            for (int i =0;i < Objects.Count; i++)
            {
                // Paired with the matching RemoveListener in Finalize, which runs from OnDisable,
                // so repeated enable and disable cycles do not stack listeners.
                Objects[i].onClick.AddListener(ButtonEvent.Invoke);
            }
        }

        public void Finalize()
        {
            for (int i = 0; i < Objects.Count; i++)
            {
                Objects[i].onClick.RemoveListener(ButtonEvent.Invoke);
            }
        }

        private void Awake()
        {
            // Unity runs Awake once, before the first OnEnable.
            Awaken.Invoke();
            CurrentNoActionTime = 0f;
        }

        private void Start()
        {
            Starting.Invoke();
            CurrentNoActionTime = 0f;
        }

        private void Update()
        {
            CurrentNoActionTime += Time.deltaTime;

            // With MaxNoActionTime 5, NoActionEvent fires about every 5 seconds without a click; a
            // value of 0 or less fires it every frame.
            if (CurrentNoActionTime >= MaxNoActionTime)
            {
                NoActionEvent.Invoke();
                CurrentNoActionTime = 0f;
            }

            // Reacts to button release: left is button 0, right is button 1, and only one fires
            // per frame, with left taking precedence.
            if (Input.GetMouseButtonUp(0))
            {
                LeftMouseButtonDown.Invoke();
                DisableActionEvenet.Invoke();
                CurrentNoActionTime = 0f;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                RightMouseButtonDown.Invoke();
                DisableActionEvenet.Invoke();
                CurrentNoActionTime = 0f;
            }
        }

        private void OnEnable()
        {
            // Unity stops coroutines when the object is deactivated, so monitoring starts again
            // each time the step is enabled.
            if (CellsToMonitor.Count > 0)
            {
                StartCoroutine(Monitor());
            }
            Initialize();
            Enabled.Invoke();
            DisableActionEvenet.Invoke();
            CurrentNoActionTime = 0f;
        }

        private void OnDisable()
        {
            Finalize();
            Disabled.Invoke();
            DisableActionEvenet.Invoke();
            CurrentNoActionTime = 0f;
        }

        public IEnumerator Monitor()
        {
            while (true)
            {
                int correctCells = 0;
                for (int i = 0; i < CellsToMonitor.Count; i++)
                {
                    // A step is counted when its cell's IsDone is true.
                    if (GameplayController.Instance.Cells[(int)CellsToMonitor[i].x][(int)CellsToMonitor[i].y].IsDone)
                        correctCells++;
                }

                // All listed cells must be done in the same frame.
                if (correctCells == CellsToMonitor.Count)
                {
                    CellsDoneEvent.Invoke();
                    StopCoroutine(Monitor());
                    // Leaving the loop ends the coroutine, so CellsDoneEvent fires only once.
                    break;
                }

                // Waits one frame before checking again.
                yield return null;
            }
        }

        /// <summary>
        /// value indexes OtherEvents. An index out of range, or a listener that throws, is
        /// swallowed by the catch, and then DisableActionEvenet and the timer reset are skipped.
        /// For example, with 2 events, value 2 does nothing.
        /// </summary>
        public void ActiveEvent(int value)
        {
            try
            {
                OtherEvents[value].Invoke();
                DisableActionEvenet.Invoke();
                CurrentNoActionTime = 0f;
            }
            catch
            {

            }
        }
    }
}
