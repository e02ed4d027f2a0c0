// Stand-in for the Unity engine's runtime services: Debug, Time, Screen, Input, KeyCode,
// Application, PlayerPrefs, Resources and HeaderAttribute. The host sets the screen, the pointer
// and the keys held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        // The host presses or releases a key.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void Reset()
        {
            held.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        static string path;

        // Assets under the current folder, unless the host sets it.
        public static string dataPath
        {
            get => path ?? Path.Combine(Environment.CurrentDirectory, "Assets");
            set => path = value;
        }
    }

    // Kept in the file PlayerPrefs.txt beside the data folder: read on first use, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Path.GetDirectoryName(Application.dataPath), "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));

        internal static void Reset() => values = null;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
