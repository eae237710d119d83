// Stand-in for Unity's engine: Input and PlayerPrefs. Written from what src/ calls, not from Unity's
// source. The stand-in player sets the input of each frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return,
        KeypadEnter,
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseReleased;

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            // Only button 0 ever reads as released; Unity also reports buttons 1 and 2.
            return button == 0 && mouseReleased;
        }

        /// <summary>
        /// The key reads as pressed during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void ReleaseMouse()
        {
            mouseReleased = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseReleased = false;
        }
    }

    /// <summary>
    /// Integers kept in a file between runs; PLAYERPREFS_PATH names the file.
    /// </summary>
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, int> values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "profiler-playerprefs.txt");
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values = new Dictionary<string, int>();
                    if (File.Exists(loadedPath))
                    {
                        foreach (string line in File.ReadAllLines(loadedPath))
                        {
                            string[] pair = line.Split('\t');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// A missing key reads 0.
        /// </summary>
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            // The whole file is rewritten on every SetInt, while Unity writes its preferences only
            // on Save or when the application quits.
            File.WriteAllLines(loadedPath, lines);
        }
    }
}
