/*
 * Enumerates two hint kinds, Type_1 at 0 and Type_2 at 1.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum HintType
    {
        Type_1,
        Type_2,
    }
}
