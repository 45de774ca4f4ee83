/*
 * Shows the one background object picked by the player's current background number and hides all
 * the others.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class BackgroundController : MonoBehaviour
    {
        [Space]
        [SerializeField] private List<GameObject> backgroundsObjects;

        public List<GameObject> BackgroundsObjects { get => backgroundsObjects; set => backgroundsObjects = value; }
        /// <summary>
        /// On first activation OnEnable runs before Start, so the reset runs twice, which does no
        /// harm because it is repeatable.
        /// </summary>
        private void Start() => ResetBackground();
        private void OnEnable() => ResetBackground();

        public void ResetBackground()
        {
            for (int i = 0; i < BackgroundsObjects.Count; i++)
            {
                BackgroundsObjects[i].SetActive(false);
            }

            // GetCurrentBack is treated as 1-based: a value of 1 activates element 0, and 0 or a
            // value above Count throws.
            BackgroundsObjects[PlayerController.Instance.GetCurrentBack() - 1].SetActive(true);
        }
    }
}
