/*
 * Plays the game's sounds and music tracks from one AudioSource per AudioKey. Each source keeps the
 * volume it was set up with; sounds are scaled by the options' sound volume and tracks by the music
 * volume. A track is started for every scene that loads: the title track for Title and Map, and one of
 * the four gameplay tracks, by the current world, for Gameplay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
    public class AudioController : MonoBehaviour
    {
        private static AudioController instance;

        [Space]
        [SerializeField]
        private AudioObject[] audioObjects;

        private AudioSource currentTrack;

        public static AudioController Instance { get => instance; set => instance = value; }
        public AudioObject[] AudioObjects { get => audioObjects; set => audioObjects = value; }
        public AudioSource CurrentTrack { get => currentTrack; set => currentTrack = value; }

        public void Initialize()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Initialize writes the recorded volume into the array element itself.
            for (int i = 0; i < AudioObjects.Length; i++)
                AudioObjects[i].Initialize();

            Refresh();
            SceneManager.sceneLoaded += OnSceneLoaded;

            LoaderController.Instance.AudioReady = true;
        }

        private static bool IsTrack(AudioKey key) => key == AudioKey.TitleTrack || (key >= AudioKey.GameplayTrack1 && key <= AudioKey.GameplayTrack4);

        /// <summary>
        /// Does nothing before Initialize or for a key that has no source.
        /// </summary>
        public static void PlaySound(AudioKey key)
        {
            if (Instance == null)
                return;

            foreach (AudioObject audioObject in Instance.AudioObjects)
            {
                if (audioObject.Key == key && audioObject.Source != null)
                {
                    audioObject.Source.volume = audioObject.Volume * Options.Instance.SoundVolume;
                    audioObject.Source.Play();
                }
            }
        }

        /// <summary>
        /// Applies the music volume to the tracks and the sound volume to every other source.
        /// </summary>
        public static void Refresh()
        {
            if (Instance == null)
                return;

            foreach (AudioObject audioObject in Instance.AudioObjects)
            {
                if (audioObject.Source == null)
                    continue;

                audioObject.Source.volume = audioObject.Volume * (IsTrack(audioObject.Key) ? Options.Instance.MusicVolume : Options.Instance.SoundVolume);
            }
        }

        public static void PauseTrack()
        {
            if (Instance != null && Instance.CurrentTrack != null)
                Instance.CurrentTrack.Pause();
        }

        public static void ResumeTrack()
        {
            if (Instance != null && Instance.CurrentTrack != null)
                Instance.CurrentTrack.UnPause();
        }

        /// <summary>
        /// Starts the track of the scene; the title track goes on playing between Title and Map.
        /// </summary>
        public static void PlayTrack(AudioKey key)
        {
            if (Instance == null)
                return;

            foreach (AudioObject audioObject in Instance.AudioObjects)
            {
                if (audioObject.Key != key || audioObject.Source == null)
                    continue;

                if (Instance.CurrentTrack == audioObject.Source && audioObject.Source.isPlaying)
                    return;

                if (Instance.CurrentTrack != null)
                    Instance.CurrentTrack.Stop();

                Instance.CurrentTrack = audioObject.Source;
                audioObject.Source.volume = audioObject.Volume * Options.Instance.MusicVolume;
                audioObject.Source.Play();
            }
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == Scenes.Title || scene.name == Scenes.Map)
                PlayTrack(AudioKey.TitleTrack);
            else if (scene.name == Scenes.Gameplay)
                PlayTrack(AudioKey.GameplayTrack1 + (PlayerController.Instance.CurrentPlayerData.CurrentWorld - 1) % 4);
        }
    }
}
