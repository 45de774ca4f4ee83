/*
 * Lists progress kinds, with Blank at 0, then Move, Show and Hide.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum ProgressTypes
    {
        Blank,
        Move,
        Show,
        Hide
    }
}
