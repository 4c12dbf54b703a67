// Stand-in for Unity's services and attributes: Debug, Application, Time, Screen, PlayerPrefs (a file under
// persistentDataPath), JsonUtility (public and [SerializeField] fields, no constructor called), SceneManager,
// ScriptableObject, Gizmos (does nothing) and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T));
    }

    public static class Debug
    {
        public static void Log(object message) => World.Logs.Add(message?.ToString());
        /// <summary>
        /// Errors go into the same log list as plain messages and keep no level, whereas Unity
        /// marks them as errors in its console.
        /// </summary>
        public static void LogError(object message) => Log(message);
        public static void LogException(Exception e) { World.Exceptions.Add(e); Log(e.ToString()); }
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static string dataPath { get; set; } = Path.Combine(Path.GetTempPath(), "magnet-game", "Assets");
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "magnet-game", "persistent");
        /// <summary>
        /// Does nothing here; in a Unity player build Quit closes the application.
        /// </summary>
        public static void Quit() { }
    }

    public static class Time
    {
        public const float Frame = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = Frame;
        internal static bool inFixedStep;
        static float frameDelta = Frame;

        internal static void ResetClock() { timeScale = 1; time = unscaledTime = 0; fixedDeltaTime = Frame; }
        internal static void BeginFrame()
        {
            // Each frame moves the clock by the fixed 0.02 seconds times timeScale, so runs repeat
            // exactly; Unity measures the real time since the last frame instead.
            frameDelta = Frame * timeScale;
            time += frameDelta;
            unscaledTime += Frame;
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Fixed at 1920 by 1080, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() => values = null;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Every SetString writes the whole file at once, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
             .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)));

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint })) WriteObject(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        // the saved data holds bools, floats, ints and arrays of them
        static void WriteValue(Utf8JsonWriter w, object v)
        {
            // Any other value, such as a string or a nested object, writes no value at all;
            // Unity's JsonUtility also serializes strings, other number types, lists and nested
            // serializable classes.
            switch (v)
            {
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteNumberValue(f); return;
                case int i: w.WriteNumberValue(i); return;
                case Array list:
                    w.WriteStartArray();
                    foreach (object o in list) WriteValue(w, o);
                    w.WriteEndArray();
                    return;
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            using JsonDocument doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, obj);
            return obj;
        }

        static void ReadInto(JsonElement e, object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(obj, ReadValue(v, f.FieldType));
        }

        static object ReadValue(JsonElement e, Type t)
        {
            if (t == typeof(bool)) return e.GetBoolean();
            if (t == typeof(float)) return e.GetSingle();
            if (t == typeof(int)) return e.GetInt32();
            Type item = t.GetElementType();
            var items = e.EnumerateArray().Select(x => ReadValue(x, item)).ToArray();
            Array arr = Array.CreateInstance(item, items.Length);
            for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
            return arr;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawIcon(Vector3 c, string name) { }
        public static void DrawIcon(Vector3 c, string name, bool allowScaling) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = World.activeScene };
        public static void LoadScene(string sceneName) => World.LoadScene(sceneName);
    }
}

namespace UnityEngine.Assertions
{
    // Two scripts import this namespace and call nothing from it; a namespace needs a type to exist.
    public static class Assert { }
}
