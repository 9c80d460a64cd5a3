// Stand-in for the Unity engine's services and simple components (Time, Debug, PlayerPrefs, Application, Screen,
// Input, Camera, audio, sprites, Animator, ParticleSystem, LineRenderer, Android bridge, inspector attributes),
// written from the game's calls. Components hold what the game sets; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Game time advances 0.02 s × timeScale a step; unscaled (and "real") time 0.02 s a step.</summary>
    public static class Time
    {
        internal static double timeD, unscaledD;
        static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale must be >= 0"); scale = value; }
        }
        /// <summary>
        /// Each step here is the fixed step length times timeScale, whereas Unity measures the real
        /// frame time.
        /// </summary>
        public static float deltaTime { get { return EngineHost.StepSeconds * scale; } }
        public static float unscaledDeltaTime { get { return EngineHost.StepSeconds; } }

        internal static void Advance() { timeD += EngineHost.StepSeconds * (double)scale; unscaledD += EngineHost.StepSeconds; }
        internal static void Reset() { timeD = 0; unscaledD = 0; scale = 1f; }
    }

    /// <summary>Each call prints one line to standard output; warnings and errors are prefixed.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        internal static void LogException(Exception e, string where)
        {
            string top = null;
            if (e.StackTrace != null)
                foreach (string line in e.StackTrace.Split('\n')) { top = line.Trim(); break; }
            Write("Error: ", e.GetType().Name + ": " + e.Message + (where != null ? " (in " + where + ")" : "") + (top != null ? " " + top : ""));
        }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become spaces so that each message fills exactly one output line; Unity
            // keeps them in the message.
            Console.Out.WriteLine(prefix + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        const string FileName = "PlayerPrefs.txt";

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue) { object v = Get(key); return v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Get(key) != null; }

        public static void Save()
        {
            Load();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> p in values)
            {
                string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
                string text = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            string path = Path.Combine(Application.persistentDataPath, FileName);
            File.WriteAllText(path + ".tmp", sb.ToString());
            File.Move(path + ".tmp", path, true);
        }

        internal static void Forget() { values = null; }

        /// <summary>
        /// Every change is written to disk at once, whereas Unity writes only on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, object value) { Load(); values[key] = value; Save(); }
        static object Get(string key) { Load(); object v; return values.TryGetValue(key, out v) ? v : null; }

        static void Load()
        {
            if (values != null) return;
            values = new Dictionary<string, object>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[1]), text = Unescape(f[2]);
                int i; float fl;
                if (f[0] == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
                else if (f[0] == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out fl)) values[key] = fl;
                else if (f[0] == "string") values[key] = text;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "Assembly-CSharp-data");

        /// <summary>Where saves go; the host sets it from --data.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; PlayerPrefs.Forget(); }
        }

        /// <summary>Prints the address instead of opening it.</summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        /// <summary>Prints and asks the host to end.</summary>
        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi are fixed in this stub; Unity reports the real screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 320f; } }
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys come from EngineHost.HeldKeys; there are no touches.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.HeldKeys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public enum KeyCode
    {
        Escape = 27,
        E = 101, Q = 113, R = 114, W = 119,
        RightArrow = 275, LeftArrow = 276,
    }

    /// <summary>An orthographic camera; Camera.main is the enabled one on an active object tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.AllObjects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The camera's rotation is ignored here, and p.z is simply added to its z position;
        /// Unity's projection takes the rotation into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Nothing is played; PlayOneShot does nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>Holds line points; a new line has 2, as in Unity.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth = 1f, endWidth = 1f;

        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[index] = position;
        }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, points, Math.Min(points.Length, positions.Length)); }
    }

    public struct AnimatorStateInfo
    {
        internal float stateLength;
        /// <summary>0: no state is ever entered here.</summary>
        public int fullPathHash { get { return 0; } }
        public float length { get { return stateLength; } }
    }

    /// <summary>Holds the triggers it is given; it never enters a state, as no clip plays.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Length reported for the current state (a scene would hold the clip's length).</summary>
        public float stateLength = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { parameters[name] = true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.stateLength = stateLength;
            return info;
        }

        /// <summary>CRC-32 of the name, as Unity computes it.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    /// <summary>Holds its main settings (duration and start lifetime).</summary>
    public class ParticleSystem : Component
    {
        internal float mainDuration = 5f;
        internal MinMaxCurve mainStartLifetime = new MinMaxCurve(5f);

        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float constant) { constantMax = constant; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem ps) { system = ps; }
            public float duration { get { return system.mainDuration; } }
            public MinMaxCurve startLifetime { get { return system.mainStartLifetime; } }
        }

        public MainModule main { get { return new MainModule(this); } }
    }

    /// <summary>Device bridge stand-in: each call prints a line and returns an empty value.</summary>
    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.Out.WriteLine("[android] new " + className + "(" + Join(args) + ")");
        }
        internal AndroidJavaObject(string className, bool quiet) { this.className = className; }

        public void Call(string methodName, params object[] args) { Print("Call", methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print("Call", methodName, args); return Result<T>(className + "." + methodName + "()", ""); }
        public T CallStatic<T>(string methodName, params object[] args) { Print("CallStatic", methodName, args); return Result<T>(className + "." + methodName + "()", ""); }
        public T GetStatic<T>(string fieldName) { Print("GetStatic", fieldName, null); return Result<T>(className + "." + fieldName, className + "." + fieldName); }
        public override string ToString() { return className; }

        void Print(string what, string name, object[] args)
        {
            Console.Out.WriteLine("[android] " + className + " " + what + "(" + name + (args != null && args.Length > 0 ? ", " + Join(args) : "") + ")");
        }

        static T Result<T>(string objectName, string text)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(objectName, true);
            if (typeof(T) == typeof(string)) return (T)(object)text;
            return default(T);
        }

        static string Join(object[] args)
        {
            if (args == null) return "";
            string[] s = new string[args.Length];
            for (int i = 0; i < args.Length; i++) s[i] = args[i] == null ? "null" : Convert.ToString(args[i], CultureInfo.InvariantCulture);
            return string.Join(", ", s);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    // Named by `using UnityEngine.UI;` in the game; nothing in it is called.
    internal static class NamespaceMarker { }
}
