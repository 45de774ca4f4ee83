// The Loader scene, built in code as Unity would load it from a scene file.
using UnityEngine;

namespace MelsaVo.Player
{
    public static class LoaderScene
    {
        public static void Build()
        {
        }
    }
}
