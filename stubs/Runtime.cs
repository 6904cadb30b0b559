// Stand-in for Unity (UnityEngine): time, logging, application paths, PlayerPrefs, scenes, and the
// components that only keep state here (animator, renderers, camera, audio). Nothing is drawn,
// animated or heard; the scripts and tests read what was set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime starts at 0.02 and changes only when the host sets it; Unity measures it for
        /// each frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        /// <summary>Stand-in's own switch: Debug.Log goes to the console only when set.</summary>
        public static bool showLog;
        public static void Log(object message) { if (showLog) Console.WriteLine(message); }
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Application
    {
        /// <summary>A folder that exists, as the engine's does.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(Host.persistentDataPath).FullName;
    }

    /// <summary>Kept in a file in persistentDataPath and written when the application quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Host.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }

        internal static void Reload() => values = null;

        /// <summary>
        /// Every value is kept as text, so GetInt reads a number stored with SetString, and
        /// GetString returns the digits of one stored with SetInt; Unity keeps the types apart and
        /// gives the default value for a key of the other type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Host.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        int frames;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        /// <summary>Progress rises over a few frames to 0.9; true when the scene is ready to switch.</summary>
        internal bool Advance()
        {
            frames++;
            progress = Math.Min(0.9f, frames * 0.3f);
            return frames > 3;
        }
        internal void Finish() { progress = 1; isDone = true; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
    }

    public class Camera : Behaviour
    {
        internal static Camera mainCamera;
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public static Camera main
        {
            get
            {
                // The first Camera on an active object tagged MainCamera is taken whether or not
                // it is enabled, and then kept for later calls; Unity's Camera.main counts only
                // enabled cameras.
                if (mainCamera == null)
                    mainCamera = Host.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                        .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return mainCamera;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        /// <summary>Stand-in's record of the one-shot clips played, newest last.</summary>
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, because nothing plays out; in Unity it turns false when
        /// a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) played.Add(oneShot); }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.activeScene;
        /// <summary>
        /// The mode is not used here; in Unity, Additive keeps the scenes that are already open
        /// loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadSceneAsync(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public int pointerId;
    }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
