/*
 * Persistent loading overlay that loads a scene in the background and holds back its activation
 * until an intro driven by the animator has played, then lets it activate. Initialize must run
 * once before any load: it registers this object with ScenesController, keeps it alive across
 * scene changes and hooks sceneLoaded. Update checks on each frame while Loading is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
    public class LoadingScreen : MonoBehaviour
    {
        private AsyncOperation asyncLoading;

        [Space]
        [SerializeField] private Animator animator;

        [Space]
        [SerializeField] private float animationTime = 1.5f;

        [Space]
        [SerializeField] private bool loading;

        public AsyncOperation AsyncLoading { get => asyncLoading; set => asyncLoading = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public float AnimationTime { get => animationTime; set => animationTime = value; }
        /// <summary>
        /// Setting Loading also drives the animator's Loading bool, so the overlay shows and hides
        /// with the flag.
        /// </summary>
        public bool Loading { get => loading; 
            set 
            {
                loading = value;
                Animator.SetBool("Loading", loading);
            } 
        }

        public void Initialize()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;

            ScenesController.LoadingScreen = this;
            DontDestroyOnLoad(this.gameObject);

            LoaderController.Instance.LoadingScreenReady = true;
        }

        private void Update()
        {
            if (Loading)
            {
                // Example: with an AnimationTime of 1.5, frames return early for about 1.5 seconds
                // before progress is checked.
                if (AnimationTime > 0)
                {
                    AnimationTime -= Time.deltaTime;
                    return;
                }

                if (AsyncLoading != null)
                {
                    // While allowSceneActivation is false, Unity holds progress at 0.9, so 0.9
                    // means the scene is fully loaded and waiting.
                    if (AsyncLoading.progress >= 0.9f && Loading)
                        Activate();
                }
            }
        }

        public void Load(string value = null)
        {
            // Requests that arrive while a load is running are ignored. AnimationTime is reset to
            // 1.5 here, whatever the Inspector value.
            if (!Loading)
            {
                Loading = true;
                AnimationTime = 1.5f;
                AsyncLoading = SceneManager.LoadSceneAsync(value);
                AsyncLoading.allowSceneActivation = false;

                ScenesController.LastActiveScene = ScenesController.GetActiveSceneName();
            }
        }

        private void Activate()
        {
            // Clearing Loading first stops Update from calling Activate again on later frames.
            Loading = false;
            AsyncLoading.allowSceneActivation = true;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
           // Runs after every scene load, because the handler stays registered on this persistent
           // object.
           Resources.UnloadUnusedAssets();
        }
    }
}
