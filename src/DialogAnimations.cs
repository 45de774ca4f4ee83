/*
 * Enumerates paired show and hide animations for six characters, after Blank at 0.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum DialogAnimations
    {
        Blank,
        Character1Show,
        Character1Hide,
        Character2Show,
        Character2Hide,
        Character3Show,
        Character3Hide,
        Character4Show,
        Character4Hide,
        Character5Show,
        Character5Hide,
        Character6Show,
        Character6Hide,
        /// <summary>
        /// Equals 13, counting Blank and all twelve animations.
        /// </summary>
        EnumCount
    }
}
