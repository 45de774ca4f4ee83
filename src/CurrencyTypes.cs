/*
 * Lists two currencies; the trailing EnumCount equals 2, the number of real members.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum CurrencyTypes
    {
        CurrencyType1,
        CurrencyType2,
        EnumCount
    }
}
