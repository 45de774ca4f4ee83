/*
 * Boot step that starts every subsystem in Awake and then waits for all of them to report back.
 * Each ready property setter stores its flag and rechecks the set. Once the splash screen, game,
 * player, options, audio and loading screen flags are all true, the title scene is loaded
 * asynchronously.
 */
using UnityEngine;

namespace MelsaVo
{
    public class LoaderController : MonoBehaviour
    {
        private static LoaderController instance;

        [SerializeField]
        private SplashScreenController splashScreen;
        [SerializeField]
        private bool splashScreenReady;
        [SerializeField]
        private Game game;
        [SerializeField]
        private bool gameReady;
        [SerializeField]
        private PlayerController playerController;
        [SerializeField]
        private bool playerReady;
        [SerializeField]
        private Options options;
        [SerializeField]
        private bool optionsReady;
        [SerializeField]
        private AudioController audio;
        [SerializeField]
        private bool audioReady;
        [SerializeField]
        private LoadingScreen loadingScreen;
        [SerializeField]
        private bool loadingScreenReady;

        public static LoaderController Instance { get => instance; set => instance = value; }

        public bool SplashScreenReady { get => splashScreenReady; set { splashScreenReady = value; Ready(); } }
        public bool GameReady { get => gameReady; set { gameReady = value; Ready(); } }
        public bool PlayerReady { get => playerReady; set { playerReady = value; Ready(); } }
        public bool OptionsReady { get => optionsReady; set { optionsReady = value; Ready(); } }
        public bool AudioReady { get => audioReady; set { audioReady = value; Ready(); } }
        public bool LoadingScreenReady { get => loadingScreenReady; set { loadingScreenReady = value; Ready(); } }

        private void Awake()
        {
            // Instance is assigned before the Initialize calls, so any subsystem can reach it
            // through LoaderController.Instance from within its own Initialize.
            Instance = this;
            splashScreen.Initialize();
            game.Initialize();
            playerController.Initialize();
            options.Initialize();
            audio.Initialize();
            loadingScreen.Initialize();
            // Localizator is static and has no ready flag, so the title load does not wait for it.
            Localizator.Initialize();
        }
        private void Ready()
        {
            // Only the combination of all six matters: one flag set back to false blocks the load
            // until it is true again.
            if (SplashScreenReady && GameReady && PlayerReady && OptionsReady && AudioReady && LoadingScreenReady)
            {
                ScenesController.LoadSceneAsync(Scenes.Title);
            }
        }
    }
}
