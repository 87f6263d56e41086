// Engine stand-in (not Unity): time, input, the application, player prefs, the camera,
// 2D physics queries, resources, web requests and the yield instructions the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using StandIn;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed sixtieth of a second times timeScale, not the measured frame time that Unity
        /// gives.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f * timeScale; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The int form excludes max, as in Unity.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max is never returned, while Unity's float form
            // includes max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print(message?.ToString());
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath; } }
        /// <summary>
        /// Always reports a network, whatever the device's real state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadLevel(index);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.LoadLevelAsync(index);
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            // Prints the address instead of opening it.
            Host.Print("OpenURL " + url);
        }
    }

    // Kept in a file under persistentDataPath, read when the host starts.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Host.DataPath, "prefs.txt"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] part = line.Split('\t');
                string value = Uri.UnescapeDataString(part[2]);
                values[Uri.UnescapeDataString(part[0])] = part[1] == "i" ? int.Parse(value) : value;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Host.DataPath);
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                text.Append(Uri.EscapeDataString(pair.Key)).Append(pair.Value is int ? "\ti\t" : "\ts\t").Append(Uri.EscapeDataString(pair.Value.ToString())).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    // Fed by the host: a press or release is seen for one frame, a held button until released.
    public static class Input
    {
        internal static bool down;
        internal static bool held;
        internal static bool up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is ever reported, while Unity also reports the other mouse buttons.
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
            keys.Clear();
        }
    }

    // Orthographic: orthographicSize is half the screen's height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.behaviours)
                {
                    if (b is Camera c && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        float Unit { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal bool Holds(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(scale, offset);
            return Math.Abs(point.x - centre.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(point.y - centre.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public static class Physics2D
    {
        // The enabled box of an active object that holds the point; the lowest z wins.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            BoxCollider2D best = null;
            foreach (Behaviour b in Engine.behaviours)
            {
                // Only box colliders are tested and rotation is ignored, so other Collider2D types
                // are never found here, unlike in Unity.
                if (b is BoxCollider2D box && box.isActiveAndEnabled && box.Holds(point) && (best is null || box.transform.position.z < best.transform.position.z))
                {
                    best = box;
                }
            }
            return best;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the build.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Any type but TextAsset gives null here, while Unity loads every kind of asset from
            // its resources.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Engine.Routine routine;
    }

    // A scene load that takes LoadSeconds, as a device would, then replaces the scene.
    public class AsyncOperation : YieldInstruction
    {
        internal const double LoadSeconds = 1.0;
        internal int scene;
        internal double readyAt;

        public bool isDone { get; internal set; }
    }

    // A real HTTP GET through HttpClient, so the standard proxy setting applies. It completes
    // before the constructor returns, so a coroutine that yields it goes on in the next frame.
    public class WWW
    {
        public readonly byte[] bytes;
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                error = ex.GetBaseException().Message;
            }
        }

        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
