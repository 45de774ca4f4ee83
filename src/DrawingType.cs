/*
 * Lists drawing modes, with None at 0, then Paint and Cross.
 */
using System;

namespace MelsaVo
{
    [Serializable]
    public enum DrawingType
    {
        None,
        Paint,
        Cross,
    }
}
