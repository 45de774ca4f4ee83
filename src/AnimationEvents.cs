/*
 * Lets an animation or other caller fire UnityEvents wired in the Inspector, either by list index
 * or by name, and show or hide its own GameObject. The int and string parameters fit what
 * Animation Events can pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class AnimationEvents : MonoBehaviour
    {
        [SerializeField] private List<UnityEvent> events;
        [SerializeField] private List<CustomEvent> customEvents;

        public List<UnityEvent> Events { get => events; set => events = value; }
        public List<CustomEvent> CustomEvents { get => customEvents; set => customEvents = value; }

        /// <summary>
        /// The index is zero-based into Events, and an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void EnableEvent(int value) => Events[value].Invoke();
        public void EnableCustomEvent(int value) => CustomEvents[value].MainEvent.Invoke();
        /// <summary>
        /// Linear search: only the first CustomEvent whose Name matches exactly is invoked, and an
        /// unknown name does nothing.
        /// </summary>
        public void EnableCustomWithName(string name)
        {
            for (int i = 0;  i < CustomEvents.Count; i++)
            {
                if (CustomEvents[i].Name == name)
                {
                    CustomEvents[i].MainEvent.Invoke();
                    return;
                }
            }
        }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
