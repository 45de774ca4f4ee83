/*
 * Scene names kept as static string properties; each value must match a scene's name in the build
 * for loading by name to work.
 */
namespace MelsaVo
{
    public struct Scenes
    {
        public static string Loader => "Loader";
        public static string Title => "Title";
        public static string Map => "Map";
        public static string Gameplay => "Gameplay";
        public static string Dialogue => "Dialogue";
        public static string Trophies => "Trophies";
    }
}
