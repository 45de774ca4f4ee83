/*
 * Lists difficulty levels, with None at 0 before Casual and Advenced.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum Difficulty
    {
        None,
        Casual,
        Advenced,
    }
}
