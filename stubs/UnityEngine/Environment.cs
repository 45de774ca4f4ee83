// Stand-in for Unity's environment and asset types: attributes, Application, Screen, Time, Input, Debug,
// Cursor, Camera, GUI, Gizmos, Resources, TextAsset, Texture2D, Sprite, RenderTexture, WWW, Animator,
// AudioSource, Collider2D, SpriteRenderer. Written from the game's calls; images go through System.Drawing,
// there is no renderer and no sound device.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's environment: static Time and Input state that internal Advance and
    /// EndFrame calls step, a Debug that routes lines to a replaceable delegate, and asset types
    /// whose pixels live in System.Drawing bitmaps, with Resources loading loose files from the
    /// Resources folder under dataPath.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

    public enum SystemLanguage { English, Russian, German, Czech, French, Spanish, Italian, Dutch, Portuguese, Unknown }
    public enum CursorMode { Auto, ForceSoftware }
    public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Application
    {
        public static string dataPath { get; set; } = Path.GetFullPath("Assets");
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/MelsaVo/Program");
        public static string productName { get; set; } = "Program";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isPlaying => true;
        /// <summary>
        /// This only sets a flag on Engine and closes nothing, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1366;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int w, int h, bool full)
        {
            // The new size shows at once, whereas Unity applies a resolution change only when the
            // current frame has finished.
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // The step is a fixed Engine.FrameTime scaled by timeScale, where Unity measures the
            // real time between frames.
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }
    }

    /// <summary>Filled by the start program: buttons and keys held, and those pressed or let go this frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];
        public static bool anyKeyDown => down.Count > 0 || mouseDown.Any(b => b);

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == held.Contains(key)) return;
            if (pressed) { held.Add(key); down.Add(key); }
            else held.Remove(key);
        }

        internal static void SetMouse(int button, bool pressed)
        {
            if (mouseHeld[button] == pressed) return;
            mouseHeld[button] = pressed;
            if (pressed) mouseDown[button] = true;
            else mouseUp[button] = true;
        }

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the start program prints them.</summary>
        public static Action<string> Output = Console.WriteLine;

        public static void Log(object message) => Output("[log] " + message);
        public static void LogError(object message) => Output("[error] " + message);
        public static void LogException(Exception e)
        {
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Output("[exception] " + e.GetType().Name + ": " + e.Message + (frame != null ? " " + frame : ""));
        }
    }

    public static class Cursor
    {
        public static Texture2D CurrentTexture { get; private set; }
        /// <summary>
        /// Only the texture is remembered; hotspot and mode are ignored and no cursor changes,
        /// unlike Unity.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => CurrentTexture = texture;
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float orthographicSizeValue = 5f;
        public float orthographicSize { get => orthographicSizeValue; set => orthographicSizeValue = value; }
        public RenderTexture targetTexture { get; set; }
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        /// <summary>The labels drawn in the last OnGUI pass.</summary>
        public static IReadOnlyList<string> Labels => labels;
        /// <summary>
        /// Only the text is recorded; position and style are ignored and nothing is drawn, unlike
        /// Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
        public static void Label(Rect position, string text) => labels.Add(text);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path, typeof(Object));
        public static Object Load(string path, Type type) => Engine.LoadResource(path, type);
        public static T Load<T>(string path) where T : Object => (T)Engine.LoadResource(path, typeof(T));
        /// <summary>
        /// Returns an operation that is already finished and frees nothing, whereas Unity's
        /// unloading runs asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static Object LoadFile(string path, Type type)
        {
            string basePath = Application.dataPath + "/Resources/" + path;
            foreach (var ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                if (File.Exists(basePath + ext) && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(basePath + ext)) { name = Path.GetFileName(path) };
            foreach (var ext in new[] { ".png", ".jpg" })
                if (File.Exists(basePath + ext))
                {
                    var texture = Texture2D.FromFile(basePath + ext);
                    texture.name = Path.GetFileName(path);
                    if (type == typeof(Sprite))
                        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 100f);
                    if (type.IsAssignableFrom(typeof(Texture2D))) return texture;
                }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Bitmap bitmap;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            // Format and mipChain are ignored; every texture becomes a 32-bit ARGB bitmap of at
            // least 1×1 pixels, while width and height keep the values asked for.
            bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
            this.width = width;
            this.height = height;
        }

        internal static Texture2D FromFile(string path)
        {
            using (var image = System.Drawing.Image.FromFile(path))
            {
                var texture = new Texture2D(image.Width, image.Height);
                using (var g = Graphics.FromImage(texture.bitmap)) g.DrawImage(image, 0, 0, image.Width, image.Height);
                texture.name = Path.GetFileNameWithoutExtension(path);
                return texture;
            }
        }

        /// <summary>Reads from the screen; there is no renderer, so the pixels read are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            using (var g = Graphics.FromImage(bitmap)) g.Clear(System.Drawing.Color.Transparent);
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) => temp.destroyed = true;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Pivot and pixelsPerUnit are ignored; the sprite keeps only its texture, rect and name,
        /// unlike Unity's.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    /// <summary>Reads local files at once (file:/// addresses), so it is done when made.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        private readonly string path;
        private Texture2D loaded;

        public WWW(string url) => path = "/" + url.Substring(url.StartsWith("file:") ? 5 : 0).TrimStart('/');

        /// <summary>The image at the address; a file that can't be read gives a small blank texture, as Unity's error texture.</summary>
        public Texture2D texture => loaded ?? (loaded = File.Exists(path) ? Texture2D.FromFile(path) : new Texture2D(8, 8));

        /// <summary>Lets go of the loaded texture; a sprite made from it keeps it.</summary>
        public void Dispose() => loaded = null;
    }

    [Serializable]
    public class AnimationEventInfo
    {
        public string state;
        public float time;
        public string functionName;
        public string stringParameter;
    }

    /// <summary>Remembers its state and parameters; animation events set by the start program are sent to the
    /// animator's object once the state has played that long.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] private string currentState = "";
        [SerializeField] private List<AnimationEventInfo> events = new List<AnimationEventInfo>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private float stateTime;

        public string CurrentState => currentState;
        public IReadOnlyDictionary<string, object> Parameters => parameters;
        public float speed { get; set; } = 1f;

        public void AddEvent(string state, float time, string functionName, string stringParameter = null) =>
            events.Add(new AnimationEventInfo { state = state, time = time, functionName = functionName, stringParameter = stringParameter });

        public void Play(string stateName) => Play(stateName, -1, 0f);

        /// <summary>
        /// Layer and normalizedTime are ignored, so the state always restarts at zero, unlike
        /// Unity, which starts at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            stateTime = 0f;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        internal void Advance(float delta)
        {
            float before = stateTime;
            stateTime += delta * speed;
            foreach (var e in events.Where(e => e.state == currentState && e.time > before - 1e-6f && e.time <= stateTime && !(before > 0 && e.time == before)).ToList())
                gameObject.SendMessage(e.functionName, e.stringParameter);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] private float volumeValue = 1f;
        [SerializeField] private AudioClip clipValue;

        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public AudioClip clip { get => clipValue; set => clipValue = value; }
        public bool isPlaying { get; private set; }
        public bool IsPaused { get; private set; }

        /// <summary>
        /// These only set flags and no sound plays; isPlaying stays true until Pause or Stop,
        /// whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; IsPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; IsPaused = true; } }
        public void UnPause() { if (IsPaused) { isPlaying = true; IsPaused = false; } }
        public void Stop() { isPlaying = false; IsPaused = false; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite spriteValue;
        [SerializeField] private Color colorValue = Color.white;
        public Sprite sprite { get => spriteValue; set => spriteValue = value; }
        public Color color { get => colorValue; set => colorValue = value; }
    }
}
