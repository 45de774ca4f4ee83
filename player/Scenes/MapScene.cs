// The Map scene, built in code as Unity would load it from a scene file.
using UnityEngine;

namespace MelsaVo.Player
{
    public static class MapScene
    {
        public static void Build()
        {
        }
    }
}
