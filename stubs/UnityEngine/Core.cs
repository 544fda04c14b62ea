// A stand-in of the Unity engine, not Unity itself: time, input, loading, storage and the value types.
// The host sets the platform, the screen width and each frame's input.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>Scaled seconds since the start, kept across scene loads.</summary>
        public static float time => (float)Engine.time;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXEditor, WindowsWebPlayer, OSXWebPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static int loadedLevel { get; internal set; }
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
    }

    public static class Screen
    {
        public static int width = 1000;
    }

    public enum KeyCode { B, H, P, Q, R, Space }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        internal static void Next(IEnumerable<KeyCode> keys, Touch[] now)
        {
            before = held;
            held = new HashSet<KeyCode>(keys ?? new KeyCode[0]);
            touches = now ?? new Touch[0];
        }
    }

    /// <summary>The files under Resources/ beside the program.</summary>
    public static class Resources
    {
        static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        /// <summary>The text of the file whose name without its ending is path.</summary>
        public static Object Load(string path)
        {
            string folder = Path.GetDirectoryName(Folder(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            return file == null ? null : new TextAsset { text = File.ReadAllText(file) };
        }

        /// <summary>A Sprite for each PNG in the folder, sized from its header.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(Folder(path))) return new T[0];
            return Directory.GetFiles(Folder(path), "*.png").OrderBy(f => f).Select(f =>
            {
                byte[] png = File.ReadAllBytes(f);
                Vector2 pixels = new Vector2(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
                return (T)(Object)new Sprite { size = new Vector2(pixels.x / 100, pixels.y / 100) };
            }).ToArray();
        }
    }

    /// <summary>Kept in memory for the run; the device's storage is not rebuilt.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public class NotRenamedAttribute : Attribute
    {
    }

    public class NotConvertedAttribute : Attribute
    {
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }
}
