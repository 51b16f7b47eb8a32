// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Read from the file once per data folder.
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null && s_File == FilePath) return s_Values;
                s_File = FilePath;
                s_Values = File.Exists(s_File) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(s_File)) : null;
                return s_Values ??= new Dictionary<string, object>();
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }
}
