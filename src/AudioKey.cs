/*
 * Names the game's audio keys; values run implicitly from Blank at 0, so inserting a member
 * renumbers every key after it, including stored ones.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MelsaVo
{
    [Serializable]
    public enum AudioKey
    {
        Blank,
        Click,

        TitleTrack,
        GameplayTrack1,
        GameplayTrack2,
        GameplayTrack3,
        GameplayTrack4,
        LevelComplete,
        Gameover,
        Hint1,
        Hint2,
        HintReady,
        Coin,
        Cell,
        Mistake,
        Bonus,
        ColorComplete,
        Hit,
        EnableObject,
        Star1,
        Star2,
        Star3,

        TitleExtraEffect1,
        TitleExtraEffect2,
    }
}
