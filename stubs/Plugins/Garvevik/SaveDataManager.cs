// Replacement for the Garvevik plug-in's SaveDataManager: keys and values in a JSON file under
// Application.persistentDataPath, read on first use and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Garvevik
{
    public class SaveDataManager
    {
        static Dictionary<string, string> data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "savedata.json"); } }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return data;
            }
        }

        /// <summary>The player's id from sign-up; setting it saves at once.</summary>
        public static string user_id
        {
            get { return GetString("user_id", string.Empty); }
            set
            {
                SetString("user_id", value);
                Save();
            }
        }

        public static void DeleteUserId() { Data.Remove("user_id"); }

        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out string value) ? value : defaultValue; }

        public static void SetString(string key, string value) { Data[key] = value; }

        public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue; }

        public static void SetInt(string key, int value) { Data[key] = value.ToString(); }

        public static bool GetBool(string key, bool defaultValue) { return Data.TryGetValue(key, out string value) ? bool.Parse(value) : defaultValue; }

        public static void SetBool(string key, bool value) { Data[key] = value.ToString(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
