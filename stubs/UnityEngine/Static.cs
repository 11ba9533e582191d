// Stand-in for the Unity engine (UnityEngine): Time, Debug, PlayerPrefs, Application, Input, Screen, Resources and the other static services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Internal;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only here so that the namespace exists: the scripts import it and use nothing from it.</summary>
    internal static class Namespace { }
}

namespace UnityEngine
{
    public static class Time
    {
        internal static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Out("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Engine.Out("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(Exception exception) => Engine.LogException(exception, "Debug.LogException");
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath: read on first use, written by Save and when the player quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                try { prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs unreadable: " + e.Message); }
                return prefs ??= new Dictionary<string, JsonElement>();
            }
        }
        static void Set(string key, object v) => Prefs[key] = JsonSerializer.SerializeToElement(v);

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void Save()
        {
            if (prefs == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string dataPath => Engine.Made(Engine.DataPath);
        public static string persistentDataPath => Engine.Made(Engine.PersistentDataPath);
        public static RuntimePlatform platform => Engine.Platform;
        /// <summary>
        /// Always reports a local-network connection, whatever the machine's real state; Unity
        /// reports the actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Asks the player to switch to the scene at the end of this frame.</summary>
        public static void LoadLevel(int index) => Engine.RequestLevel(index);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLevel(index);
        /// <summary>
        /// Only writes the address to the output; unlike Unity, no browser is opened.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out("OpenURL: " + url);
        /// <summary>Ends the player after the current frame.</summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B = 98, D = 100, H = 104, L = 108, M = 109, O = 111, P = 112, S = 115
    }
    public enum TouchPhase { Began = 0, Ended = 3 }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    /// <summary>Keys the player presses are down for one frame; there is no mouse or touch.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;
        public static Vector3 mousePosition => Engine.PointerPosition;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }

    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 1 }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { Engine.Out("PlayFullScreenMovie: " + path); return true; }
        /// <summary>
        /// Empty body: the device does not vibrate as it would under Unity.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Empty body: nothing is drawn, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        /// <summary>
        /// Always false, so no button ever reports a click. In Unity it returns true on the frame
        /// it is clicked.
        /// </summary>
        public static bool Button(string text) => false;
        public static void Label(string text) { }
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class Profiler
    {
        public static uint GetMonoHeapSize() => (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes);
        public static uint GetMonoUsedSize() => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
    }

    /// <summary>Every path loads: a blank placeholder asset (see Placeholders), one per path and type.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Placeholders.Asset(path, null);
        public static Object Load(string path, Type systemTypeInstance) => Placeholders.Asset(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => Placeholders.Asset(path, typeof(T)) as T;
        /// <summary>
        /// Empty body: the asset is not unloaded as Unity would unload it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
}
