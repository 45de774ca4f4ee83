/*
 * Walks through an ordered list of step objects, keeping exactly one active at a time and hiding
 * the whole page once the index passes the last step. CurrentStep is the only state. Start,
 * NextStep and Reset all go through ActivateStep, and TutorialController also reads and sets
 * CurrentStep directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Class that controls the showing of a tutorial page.
    /// </summary>
    public class TutorialPage : MonoBehaviour
    {
        /// <summary>
        /// Key under which PlayerController stores this page's achieved state.
        /// </summary>
        [Space]
        [SerializeField] private int id;
        [Space]
        [SerializeField] private bool isRepeatable;
        [Space]
        [SerializeField] private int pageLevel;
        [Space]
        [SerializeField] private int worldID;
        [Space]
        [SerializeField] private List<TutorialStep> pageSteps;
        [Space]
        [HideInInspector] private int currentStep;

        public int Id { get => id; set => id = value; }
        public bool IsRepeatable { get => isRepeatable; set => isRepeatable = value; }
        public int PageLevel { get => pageLevel; set => pageLevel = value; }
        public int WorldID { get => worldID; set => worldID = value; }
        public List<TutorialStep> PageSteps { get => pageSteps; set => pageSteps = value; }
        public int CurrentStep { get => currentStep; set => currentStep = value; }

        private void Start()
        {
            ActivateStep();
        }

        public void NextStep()
        {
            CurrentStep++;
            ActivateStep();
        }

        private void ActivateStep()
        {
            // Hiding every step first leaves at most one visible, and it triggers OnDisable on the
            // step being left.
            for(int i = 0;i < PageSteps.Count; i++)
            {
                PageSteps[i].gameObject.SetActive(false);
            }
            
            if(CurrentStep < PageSteps.Count)
            {
                PageSteps[CurrentStep].gameObject.SetActive(true);
            }
            else
            {
                // For example, with 3 steps and CurrentStep 3 the page deactivates itself.
                gameObject.SetActive(false);
            }
        }

        public void Reset()
        {
            // Only steps are toggled, so if the page was already hidden, Reset does not make it
            // visible again.
            CurrentStep = 0;
            ActivateStep();
        }
    }
}
