// The "Pause Window" prefab of Resources, built in code.
using UnityEngine;

namespace MelsaVo.Player
{
    public static class PauseWindowPrefab
    {
        public static Object Build()
        {
            return new GameObject("Pause Window");
        }
    }
}
