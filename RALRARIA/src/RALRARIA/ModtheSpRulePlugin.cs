/*
 * A BepInEx plugin for ChronoArk.exe with two Harmony patches for special rules. Before
 * UnlockWindow.ChallengeUnlock runs, every key of the SpecialRule schema is added to the current
 * save's list of unlocked special rules. After a GDESpecialRuleData loads from saved data, any
 * record flagged "Moded" gets its icon replaced by a sprite loaded from its "_Icon_Moded_Path".
 * Awake applies the patches and OnDestroy removes them.
 */
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using GameDataEditor;

namespace RALRARIA
{
    [BepInPlugin(GUID, GUID, version)]
    [BepInProcess("ChronoArk.exe")]
    public class ModtheSpRulePlugin : BaseUnityPlugin
    {
        public const string GUID = "ModtheSpRule";
        public const string version = "1.0.0";
        void Awake()
        {
            harmony.PatchAll();
        }

        void OnDestroy()
        {
            if (harmony != null)
                harmony.UnpatchSelf();
        }
        static readonly Harmony harmony = new Harmony(GUID);
        [HarmonyPatch(typeof(UnlockWindow))]
        class UnlockWindowPlugin
        {
            [HarmonyPatch("ChallengeUnlock")]
            [HarmonyPrefix]
            static void ChallengeUnlock_Prefix(ChallengeUI __instance)
            {
                GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.SpecialRule, out List<string> ruleKeys);
                foreach (string key in ruleKeys)
                {
                    SaveManager.NowData.unlockList.UnlockSpecialRuleKey.Add(key);
                }
            }
        }
        [HarmonyPatch(typeof(GDESpecialRuleData))]
        class GDESpecialRuleDataPlugin
        {
            [HarmonyPatch("LoadFromSavedData")]
            [HarmonyPostfix]
            static void LoadFromSavedData_Postfix(GDESpecialRuleData __instance, string dataKey)
            {
                // Reads the private _key field rather than the dataKey argument, then fetches the
                // raw record dictionary for that key.
                string key = Traverse.Create(__instance).Field("_key").GetValue<string>();
                GDEDataManager.Get(key, out Dictionary<string, object> data);
                data.TryGetBool("Moded", out bool ismod, key);
                // A record without "Moded" set to true keeps the icon the game loaded.
                if (!ismod)
                {
                    return;
                }
                data.TryGetString("_Icon_Moded_Path", out string path, key);

                UnityEngine.Sprite sprite = LoadPNG.LoadPNG.ModSprite(path);

                // Writes straight into the private _Icon field so the loaded sprite replaces the
                // game's icon.
                Traverse.Create(__instance).Field("_Icon").SetValue(sprite);
            }
        }
    }
}
