// Stand-in for Unity's PlayerPrefs (engine, not rebuilt): keys kept in the file prefs.json under
// Application.persistentDataPath, written on each Set and read again when that path changes.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "prefs.json";

        private static JObject s_Values;
        private static string s_LoadedFrom;

        public static int GetInt(string key)
        {
            JToken value = Values[key];
            return value != null && value.Type == JTokenType.Integer ? value.Value<int>() : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        /// <summary>Writes the keys to prefs.json, making the folder if needed.</summary>
        public static void Save()
        {
            string dir = Application.persistentDataPath;
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, FileName), Values.ToString());
        }

        private static JObject Values
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (s_Values == null || s_LoadedFrom != dir)
                {
                    string file = Path.Combine(dir, FileName);
                    s_Values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                    s_LoadedFrom = dir;
                }
                return s_Values;
            }
        }
    }
}
