// Stand-in for the game's data manager (namespace GameDataEditor): it loads the game's data from a
// JSON file into masterData; the game itself is not here.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDESchemaKeys
    {
        public const string SpecialRule = "SpecialRule";
    }

    public static class GDEDataManager
    {
        /// <summary>The JSON data file that Init reads.</summary>
        public static string DataFilePath;
        public static Dictionary<string, object> masterData = new Dictionary<string, object>();

        /// <summary>Loads masterData from DataFilePath; false, with masterData as it was, when the file can't be read.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Init(bool encrypted)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(DataFilePath)))
                {
                    masterData = (Dictionary<string, object>)FromJson(document.RootElement);
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        static object FromJson(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(FromJson).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            masterData.TryGetValue(key, out object value);
            data = value as Dictionary<string, object>;
            return data != null;
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = masterData.Where(p => p.Value is Dictionary<string, object> entry && entry.TryGetValue("_gdeSchema", out object s) && (s as string) == schema).Select(p => p.Key).ToList();
            return keys.Count > 0;
        }

        public static bool TryGetString(this Dictionary<string, object> data, string key, ref string value)
        {
            if (!data.TryGetValue(key, out object found) || !(found is string))
            {
                return false;
            }
            value = (string)found;
            return true;
        }

        public static bool TryGetBool(this Dictionary<string, object> data, string key, ref bool value)
        {
            if (!data.TryGetValue(key, out object found) || !(found is bool))
            {
                return false;
            }
            value = (bool)found;
            return true;
        }

        public static bool TryGetStringList(this Dictionary<string, object> data, string key, ref List<string> value)
        {
            if (!data.TryGetValue(key, out object found) || !(found is List<object>))
            {
                return false;
            }
            value = ((List<object>)found).Select(item => item as string).ToList();
            return true;
        }

        /// <summary>The form that names the data entry it reads from; value is the default when the key is absent.</summary>
        public static bool TryGetString(this Dictionary<string, object> data, string key, out string value, string dataKey)
        {
            value = null;
            return data.TryGetString(key, ref value);
        }

        public static bool TryGetBool(this Dictionary<string, object> data, string key, out bool value, string dataKey)
        {
            value = false;
            return data.TryGetBool(key, ref value);
        }
    }

    public class GDESpecialRuleData
    {
        string _key;
        Sprite _Icon;

        public Sprite Icon
        {
            get { return _Icon; }
        }

        public GDESpecialRuleData(string key)
        {
            LoadFromSavedData(key);
        }

        /// <summary>The game loads the rule's fields here; this stand-in keeps the key and has no icon of its own.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _Icon = null;
        }
    }
}
