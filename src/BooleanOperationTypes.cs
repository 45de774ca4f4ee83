/*
 * Lists the comparison operators a condition can choose, with Greater at 0.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum BooleanOperationTypes
    {
        Greater,
        Less,
        Equal,
        GreaterOrEqual,
        LessOrEqual
    }
}
