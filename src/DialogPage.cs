/*
 * One scripted dialog. It holds a key and id for lookup, the world, level and level state that
 * start it when autoplayed, an ordered list of steps, and events fired at start and end. The page
 * tracks its own step index and passes each step to DialogsController.Instance for display, so the
 * controller must exist first. The controller reads IncreaseStep's result to learn that the page
 * is over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{    
    [System.Serializable]
    public class DialogPage
    {
        [Space]
        [SerializeField]
        private string key;

        [Space]
        [SerializeField]
        private int id;

        [SerializeField]
        private int world;

        [SerializeField]
        private int level;

        [SerializeField]
        private LevelStates levelToAvailableState;

        [Space]
        [SerializeField]
        private bool autoplay;

        [Space]
        [SerializeField]
        private List<DialogStep> dialogSteps = new List<DialogStep>();

        [Space]
        [SerializeField]
        private UnityEvent startDialogEvent;

        [Space]
        [SerializeField]
        private UnityEvent endDialogEvent;

        /// <summary>
        /// Not serialized, so it starts at 0 and is reset by Initialize.
        /// </summary>
        [Space]
        [HideInInspector]
        private int currentStep;

        #region accessors

        public string Key { get => key; set => key = value; }
        public int Id { get => id; set => id = value; }
        public int World { get => world; set => world = value; }
        public int Level { get => level; set => level = value; }
        public LevelStates LevelToAvailableState { get => levelToAvailableState; set => levelToAvailableState = value; }
        public bool Autoplay { get => autoplay; set => autoplay = value; }
        public List<DialogStep> DialogSteps { get => dialogSteps; set => dialogSteps = value; }
        public UnityEvent StartDialogEvent { get => startDialogEvent; set => startDialogEvent = value; }
        public UnityEvent EndDialogEvent { get => endDialogEvent; set => endDialogEvent = value; }
        public int CurrentStep { get => currentStep; set
            {
                currentStep = value;

                if (currentStep < 0)
                    currentStep = 0;

            }
        }

        #endregion

        /// <summary>
        /// Always starts from step 0, after the start event has run. An empty step list throws at
        /// the display call.
        /// </summary>
        public void Initialize()
        {
            CurrentStep = 0;

            if (StartDialogEvent != null)
                StartDialogEvent.Invoke();

            DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
        }

        /// <summary>
        /// Past the last step nothing is shown and false is returned. The index stays at the step
        /// count until the next Initialize.
        /// </summary>
        public bool IncreaseStep()
        {
            CurrentStep++;

            if (CurrentStep < DialogSteps.Count)
            {
                DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The setter clamps at 0, so calling this on the first step shows step 0 again.
        /// </summary>
        public bool DecreaseStep()
        {
            CurrentStep--;
            DialogsController.Instance.ShowStep(DialogSteps[CurrentStep]);
            return true;
        }

        public void AddDialogStep(DialogStep step)
        {
            DialogSteps.Add(step);
        }
    }
}
