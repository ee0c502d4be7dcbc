// Engine stand-in: saved preferences (a JSON file), JsonUtility, logging, input, scene loading,
// the animator (the animation events the scene ties to triggers; no animation plays) and the
// Android bridge, which only prints each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file holds one object per kind of value: {"int": {...}, "float": {...}, "string": {...}}.
        static Dictionary<string, object> values;
        static string path;

        /// <summary>Reads the preferences file: PLAYERPREFS names it, else PlayerPrefs.json here.</summary>
        public static void Load()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json";
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            JsonObject o = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            foreach (KeyValuePair<string, JsonNode> p in o["int"]?.AsObject() ?? new JsonObject()) values[p.Key] = p.Value.GetValue<int>();
            foreach (KeyValuePair<string, JsonNode> p in o["float"]?.AsObject() ?? new JsonObject()) values[p.Key] = p.Value.GetValue<float>();
            foreach (KeyValuePair<string, JsonNode> p in o["string"]?.AsObject() ?? new JsonObject()) values[p.Key] = p.Value.GetValue<string>();
        }
        static Dictionary<string, object> All { get { if (values == null) Load(); return values; } }

        static T Get<T>(string key, T fallback) { object v; return All.TryGetValue(key, out v) && v is T t ? t : fallback; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { All[key] = value; }
        public static void SetFloat(string key, float value) { All[key] = value; }
        public static void SetString(string key, string value) { All[key] = value; }
        public static bool HasKey(string key) { return All.ContainsKey(key); }
        public static void Save()
        {
            JsonObject o = new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
            foreach (KeyValuePair<string, object> p in All)
                o[p.Value is int ? "int" : p.Value is float ? "float" : "string"][p.Key] =
                    p.Value is int i ? JsonValue.Create(i) : p.Value is float f ? JsonValue.Create(f) : JsonValue.Create((string)p.Value);
            File.WriteAllText(path, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Write(obj).ToJsonString(); }

        static JsonNode Write(object v)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is string || v is bool || v is int || v is float || v is double) return JsonValue.Create(v);
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Engine.SerializedFields(t)) o[f.Name] = Write(f.GetValue(v));
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonNode node;
            try { node = JsonNode.Parse(json ?? ""); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + (string.IsNullOrWhiteSpace(json) ? "The document is empty." : e.Message)); }
            Read(node.AsObject(), objectToOverwrite);
        }

        static object Read(JsonObject o, object target)
        {
            foreach (FieldInfo f in Engine.SerializedFields(target.GetType()))
            {
                JsonNode n;
                if (!o.TryGetPropertyValue(f.Name, out n) || n == null) continue;
                Type ft = f.FieldType;
                if (n is JsonObject child) f.SetValue(target, Read(child, f.GetValue(target) ?? Activator.CreateInstance(ft)));
                else if (ft.IsEnum) f.SetValue(target, Enum.ToObject(ft, n.GetValue<int>()));
                else f.SetValue(target, n.Deserialize(ft));
            }
            return target;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error here, unlike Unity, which sends the message to its console and
        /// log.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Prints the URL to standard output, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public enum KeyCode { Escape, Alpha3 }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>The host presses a key for the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
    }

    public class AnimationEvent { }

    public class Animator : Behaviour
    {
        /// <summary>Animation events: setting the trigger sends the method's message a moment later.</summary>
        public Dictionary<string, string> events = new Dictionary<string, string>();
        public List<string> layers = new List<string>();
        const float EventDelay = 0.1f;
        static List<(Animator, string, float)> pending = new List<(Animator, string, float)>();

        /// <summary>
        /// Plays no animation: a trigger listed in events only queues that method as a message 0.1
        /// s of game time later, sent by RunEvents, whereas Unity fires animation events at points
        /// in a clip.
        /// </summary>
        public void SetTrigger(string name)
        {
            string method;
            if (events.TryGetValue(name, out method)) pending.Add((this, method, Time.time + EventDelay));
        }
        /// <summary>
        /// Ignores its arguments in this stub, as do SetFloat and SetLayerWeight, unlike Unity,
        /// where they drive the animator.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
        public int GetLayerIndex(string layerName) { return layers.IndexOf(layerName); }
        public void SetLayerWeight(int layerIndex, float weight) { }

        internal static void RunEvents()
        {
            foreach (var e in pending.Where(p => p.Item3 <= Time.time).ToList())
            {
                pending.Remove(e);
                if (e.Item1 && e.Item1.gameObject.activeInHierarchy) e.Item1.gameObject.SendMessage(e.Item2, new AnimationEvent());
            }
        }
        internal static void Reset() { pending.Clear(); }
    }

    public class AndroidJavaObject
    {
        protected string description;
        internal AndroidJavaObject(string description) { this.description = description; }
        public override string ToString() { return description; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            Console.WriteLine("AndroidJavaClass " + description + "." + fieldName);
            // The returned object only carries the dotted name; unlike in Unity, it refers to no
            // Java field.
            return (T)new AndroidJavaObject(description + "." + fieldName);
        }
        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("AndroidJavaClass " + description + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        /// <summary>
        /// The returned AsyncOperation holds no progress or completion state, unlike Unity's.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { Engine.RequestScene(sceneName); return new AsyncOperation(); }
    }
}
