// Stand-in for the Unity engine (part: PlayerPrefs). Values are kept in a JSON file, written on
// every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> mValues;
        static string mLoadedPath;

        /// <summary>
        /// Host side (not engine API): the file the values live in. Defaults to the environment
        /// variable PLAYERPREFS_FILE, else playerprefs.json in the current directory.
        /// </summary>
        public static string FilePath { get; set; } = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        // Read again whenever FilePath has changed since the last read.
        static Dictionary<string, object> Values
        {
            get
            {
                if (mValues == null || mLoadedPath != FilePath)
                {
                    mLoadedPath = FilePath;
                    mValues = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return mValues;
            }
        }

        // Engine.Reset: the values are read from the file again, as at a new start.
        internal static void Forget()
        {
            mValues = null;
        }

        // Integers come back from JSON as long and floats as double, so the kinds stay apart.
        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is double ? (float)(double)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, (long)value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, (double)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }
    }
}
