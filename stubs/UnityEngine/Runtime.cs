// Stands in for Unity's runtime services: Time, Application, Screen, Debug, PlayerPrefs, JsonUtility and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t;
        public static float time => (float)t;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }
        public static string streamingAssetsPath => Engine.StreamingAssetsPath;
        public static NetworkReachability internetReachability => Engine.Reachability;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it in the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, unlike Unity, which reports the actual screen or
        /// window.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception e) => LogError(e);
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath; every change is written through.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> P => prefs ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        internal static void Reload() => prefs = null;
        static void Set(string key, string v) { P[key] = v; Save(); }
        static string Get(string key, char kind) => P.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => P.ContainsKey(key);
        public static void DeleteKey(string key) { P.Remove(key); Save(); }
        public static void DeleteAll() { P.Clear(); Save(); }
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(P));
    }

    /// <summary>Public fields, as Unity's JsonUtility (the game's JSON types have only those).</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
