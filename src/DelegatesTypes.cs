/*
 * Enumerates value kinds, from Void at 0 through Object at 6.
 */
using System;

namespace MelsaVo
{
    public enum DelegatesTypes
    {
        Void,
        Bool,
        Int,
        String,
        Float,
        Double,
        Object,
    }
}
