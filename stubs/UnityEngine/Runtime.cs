// Stands in for UnityEngine's player services: Time, Random, Input, Screen, Application, Debug, PlayerPrefs, Cursor, LayerMask, Gizmos, coroutine yields, WWW.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = Math.Max(0, value); }
        public static float time => Engine.time;
        public static float realtimeSinceStartup => Engine.realtime;
        public static int frameCount => Engine.frameCount;
    }

    public static class Random
    {
        // [0, 1] inclusive, as Unity's.
        public static float value => (float)(Engine.random.Next(0, 16777217) / 16777216.0);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : Engine.random.Next(min, max);
    }

    public enum KeyCode
    {
        Delete = 127, F = 102,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13,
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static float GetAxis(string axisName) => 0;  // no wheel or stick: the host has no command for them
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1366;
        public static int height { get; internal set; } = 768;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Player.StreamingAssetsPath;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        // The host ends its loop when QuitRequested; Player.Quit then sends OnApplicationQuit.
        public static void Quit() => Player.QuitRequested = true;
        public static void OpenURL(string url)
        {
            Player.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        public static void DeleteAll() { } // the stand-in stores no prefs (nothing calls Set*): there is nothing to delete
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        internal static Texture2D texture;
        internal static Vector2 hotspot;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; Cursor.hotspot = hotspot; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
        static int next = 8;

        // Layers are project settings: each new name gets the next free user layer (8..31), for the whole run.
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            if (layers.TryGetValue(layerName, out var l)) return l;
            return next > 31 ? -1 : layers[layerName] = next++;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { } // editor drawing: no output
    }

    public sealed class Coroutine
    {
        internal bool done;
        internal readonly List<Engine.Routine> waiters = new List<Engine.Routine>();
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation { }

    // WWW on a local path or file:// URL, read at once.
    public sealed class WWW
    {
        public string text { get; }
        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            try { text = File.ReadAllText(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                text = "";
                Debug.LogWarning("WWW: can't read " + url + ": " + e.Message);
            }
        }
    }
}
