/*
 * Edits string lists stored inside GameDataEditor master data records at runtime. A bundle record
 * names two lists of helper record keys. Change makes the first list's helpers add and the second
 * list's helpers remove, and UnChange swaps those roles to undo it. Each helper names a target
 * record, a field in it and its own strings, which it appends to or removes from that field's list
 * in GDEDataManager.masterData. Errors during an edit are caught and only logged.
 */
using System.Collections.Generic;

using UnityEngine;
using GameDataEditor;

namespace ModGdataListAPI
{
    public class ModGdataListHelperBundle
    {
        public string key;
        public List<string> AddKeyList;
        public List<string> RemoveKeyList;
        public ModGdataListHelperBundle(string key)
        {
            // AutoChange is set before the lookup, so it stays false unless the record supplies a
            // value.
            AutoChange = false;
            Dictionary<string, object> dictionary;
            GDEDataManager.Get(key, out dictionary);
            this.key = key;
            dictionary.TryGetStringList("AddKeyList", ref AddKeyList);
            dictionary.TryGetStringList("RemoveKeyList", ref RemoveKeyList);
            dictionary.TryGetBool("AutoChange", ref AutoChange);
        }
        public bool AutoChange;
        public void Change()
        {
            ChangeByKeyList(AddKeyList, RemoveKeyList);
        }

        /// <summary>
        /// Swapping the lists makes the former add keys remove their strings and the former remove
        /// keys add theirs.
        /// </summary>
        public void UnChange()
        {
            ChangeByKeyList(RemoveKeyList, AddKeyList);
        }

        /// <summary>
        /// Every helper record is read before any edit runs. The role set here overrides the
        /// AutoAdd and AutoRemove flags each helper read. Example: add list [A], remove list [B]
        /// appends A's strings, then removes B's.
        /// </summary>
        public static void ChangeByKeyList(List<string> AddKeyList, List<string> RemoveKeyList)
        {
            List<ModGdataListHelper> helperList = new List<ModGdataListHelper>();
            foreach (var key in AddKeyList)
            {
                var helper = new ModGdataListHelper(key);
                helper.isAdd = true;
                helper.isRemove = false;
                helperList.Add(helper);
            }
            foreach (var key in RemoveKeyList)
            {
                var helper = new ModGdataListHelper(key);
                helper.isAdd = false;
                helper.isRemove = true;
                helperList.Add(helper);
            }
            foreach (var helper in helperList)
            {
                helper.Change();
            }
        }
    }
    public class ModGdataListHelper
    {
        public string key;
        public ModGdataListHelper(string key)
        {
            isAdd = false;
            isRemove = false;
            this.key = key;
            Dictionary<string, object> dictionary;
            GDEDataManager.Get(key, out dictionary);
            dictionary.TryGetString("TargetMainKey", ref TargetMainKey);
            dictionary.TryGetString("TargetKey", ref TargetKey);
            dictionary.TryGetStringList("MyList", ref MyList);
            dictionary.TryGetBool("AutoAdd", ref isAdd);
            dictionary.TryGetBool("AutoRemove", ref isRemove);
        }
        public string TargetKey;
        public string TargetMainKey;
        public List<string> MyList;
        public bool isAdd = false;
        public bool isRemove = false;

        /// <summary>
        /// Builds a helper from the given values without reading any record.
        /// </summary>
        public ModGdataListHelper(string TargetMainKey, string TargetKey, List<string> MyList, bool isAdd = false, bool isRemove = false)
        {
            this.TargetKey = TargetKey;
            this.TargetMainKey = TargetMainKey;
            this.MyList = MyList;
            this.isAdd = isAdd;
            this.isRemove = isRemove;
        }
        /// <summary>
        /// When both flags are true, the add runs before the remove.
        /// </summary>
        public void Change()
        {
            if (isAdd)
            {
                Add();
            }
            if (isRemove)
            {
                Remove();
            }
        }
        public void Add()
        {
            try
            {
                object record;
                // A missing record or field, or a value that is not a List<object>, ends in a null
                // reference. The catch turns that into an ERROR log before anything is added.
                GDEDataManager.masterData.TryGetValue(TargetMainKey, out record);

                object value;
                (record as Dictionary<string, object>).TryGetValue(TargetKey, out value);

                List<object> list = value as List<object>;
                // The strings are cast to object because the field list is held as List<object>.
                list.AddRange(MyList.ConvertAll(str => (object)str));
                Debug.Log("SUCCESS：Add  " + TargetMainKey + "   " + TargetKey);
            }
            catch
            {
                Debug.Log("ERROR：Add  " + TargetMainKey + "   " + TargetKey);
            }
        }
        public void Remove()
        {
            try
            {
                object record;
                GDEDataManager.masterData.TryGetValue(TargetMainKey, out record);

                object value;
                (record as Dictionary<string, object>).TryGetValue(TargetKey, out value);

                List<object> list = value as List<object>;
                foreach (var item in MyList)
                {
                    // Remove deletes only the first equal entry per string. Strings that are not
                    // present are skipped.
                    list.Remove(item);
                }
                Debug.Log("SUCCESS：Remove  " + TargetMainKey + "   " + TargetKey);
            }
            catch
            {
                Debug.Log("ERROR：Remove  " + TargetMainKey + "   " + TargetKey);
            }
        }
    }

    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "ModGdataListAPI";
        public const string PLUGIN_NAME = "ModGdataListAPI";
        public const string PLUGIN_VERSION = "0.1.0";
    }
}
