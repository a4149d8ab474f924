// Stand-in for the Unity engine: Resources, assets, PlayerPrefs, scenes, Application/Screen/QualitySettings, Debug and Analytics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>(), cache = new Dictionary<string, Object>();

        // Host: Load(path) answers this prefab; it becomes a template, out of the scene (nothing on it runs).
        public static void Register(string path, GameObject prefab) { prefabs[path] = prefab; prefab.inScene = false; }
        internal static void Clear() { prefabs.Clear(); cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        // Files under Engine.ResourcesRoot: images give a blank Sprite/Texture2D named after the file, other files a TextAsset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (prefabs.TryGetValue(path, out var p)) return systemTypeInstance.IsInstanceOfType(p) ? p : null;
            var key = path + "|" + systemTypeInstance.Name;
            if (cache.TryGetValue(key, out var hit)) return hit;
            var dir = Path.Combine(Engine.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.EnumerateFiles(dir).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null) return null;
            var name = Path.GetFileNameWithoutExtension(file);
            Object r = Path.GetExtension(file).ToLowerInvariant() is ".png" or ".jpg"
                ? systemTypeInstance == typeof(Sprite) ? new Sprite { name = name } : new Texture2D { name = name }
                : new TextAsset(File.ReadAllText(file)) { name = name };
            return cache[key] = systemTypeInstance.IsInstanceOfType(r) ? r : null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text = "") { this.text = text; }
        public string text { get; }
    }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("VV_PREFS") is string s && s != "" ? s : "prefs.json";
        internal static Dictionary<string, object> prefs;
        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var e in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        prefs[e.Name] = e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : e.Value.TryGetInt32(out var i) ? i : (object)e.Value.GetSingle();
                return prefs;
            }
        }
        static void Set(string key, object v) { P[key] = v; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => P.TryGetValue(key, out var v) ? v is float f ? f : v is int i ? i : defaultValue : defaultValue;
        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteKey(string key) { if (P.Remove(key)) Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(P, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        public static string version = "1.0";
        public static void Quit() { Engine.Log("[app] Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) => Engine.Log("[app] OpenURL " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static int width => 1280;
        public static int height => 720;
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) { level = index; Engine.Log("[quality] level " + index); }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log("[debug] " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        // Host: the builder creates the scene's objects when the scene loads.
        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        // Builds the scene at the start of the next frame; the operation is done from then on.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(sceneName, out var build)) { Engine.Log("[error] Scene '" + sceneName + "' couldn't be loaded: not registered"); return null; }
            var op = new AsyncOperation();
            Engine.Post(() =>
            {
                Engine.Log("[scene] load " + sceneName);
                Engine.Try(build);
                op.progress = 1f; op.isDone = true;
            });
            return op;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Engine.Log("[analytics] " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value))));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult SetUserId(string userId) { Engine.Log("[analytics] user " + userId); return AnalyticsResult.Ok; }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Engine.Log("[analytics] transaction " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }
    }
}
