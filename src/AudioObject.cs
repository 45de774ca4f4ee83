/*
 * Serializable link between an AudioKey and an AudioSource, plus a remembered base volume.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public struct AudioObject
    {
        [SerializeField]
        private AudioKey key;
        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private float volume;

        public AudioKey Key { get => key; set => key = value; }
        public AudioSource Source { get => source; set => source = value; }
        public float Volume { get => volume; set => volume = value; }

        /// <summary>
        /// Copies the source's current volume into Volume. Because this is a struct, call it on the
        /// stored element and not on a copy, or the value is lost.
        /// </summary>
        public void Initialize() => Volume = Source.volume;
    }
}
