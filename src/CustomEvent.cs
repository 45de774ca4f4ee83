/*
 * Serializable pair of a name and a UnityEvent, so AnimationEvents.EnableCustomWithName can fire
 * the event by its Name.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    [Serializable]
    public class CustomEvent
    {
        [SerializeField] private string name;

        [Space]
        [SerializeField] private UnityEvent mainEvent;

        public string Name { get => name; set => name = value; }
        public UnityEvent MainEvent { get => mainEvent; set => mainEvent = value; }
    }
}
