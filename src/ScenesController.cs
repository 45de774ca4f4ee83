/*
 * Static helpers for changing scenes that note the scene being left in LastActiveScene. Async
 * loads go through the LoadingScreen registered by its Initialize.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
    public class ScenesController : MonoBehaviour
    {
        private static string lastActiveScene;
        private static LoadingScreen loadingScreen;

        public static string LastActiveScene { get => lastActiveScene; set => lastActiveScene = value; }
        public static LoadingScreen LoadingScreen { get => loadingScreen; set => loadingScreen = value; }

        public static string GetActiveSceneName() => SceneManager.GetActiveScene().name;
        public static bool isActiveScene(string value) => GetActiveSceneName() == value;

        public static void LoadScene(string value)
        {
            // The name is taken before loading, since after the load the active scene is the new
            // one.
            LastActiveScene = GetActiveSceneName();
            SceneManager.LoadScene(value);
        }

        public static void LoadSceneAsync(string value)
        {
            // LoadingScreen stays null until LoadingScreen.Initialize has run, so calling this
            // earlier throws.
            LoadingScreen.Load(value);
        }
    }
}
