// Stand-in for UnityEngine's Application, Debug and PlayerPrefs (engine stand-in; not Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        /// The folder "persistent" in the working directory, or env GAME_DATA_DIR (read at each ask); made if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// A desktop player.
        public static RuntimePlatform platform { get; } = RuntimePlatform.LinuxPlayer;
    }

    /// Log lines go to the console: "msg", "Warning: msg", "Error: msg", "Exception: ...".
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Draws nothing in this stub; in Unity the line shows in the editor's Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    /// Saved to persistentDataPath/playerprefs.txt at each change; read at first use (Reload() rereads).
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_Values;

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_Values == null)
                    Reload();
                return s_Values;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        /// Drops the values in memory and reads the file again (a new boot).
        public static void Reload()
        {
            s_Values = new Dictionary<string, KeyValuePair<char, string>>();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3 && p[0].Length == 1)
                    s_Values[Uri.UnescapeDataString(p[1])] = new KeyValuePair<char, string>(p[0][0], Uri.UnescapeDataString(p[2]));
            }
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Value.Key + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.Value)));
        }

        /// Each saved key with its value, for the player's "prefs" command.
        public static IEnumerable<KeyValuePair<string, string>> All
        {
            get { return Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => new KeyValuePair<string, string>(p.Key, p.Value.Value)); }
        }

        static void Set(string key, char type, string value)
        {
            Values[key] = new KeyValuePair<char, string>(type, value);
            // Every set rewrites the whole file at once; Unity keeps changes in memory and writes
            // them only on Save() or when the application quits.
            Save();
        }

        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out var v) && v.Key == type ? v.Value : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }
    }
}
