/*
 * A BepInEx plugin for ChronoArk.exe that uses Harmony to hook GDEDataManager.Init(bool). Once the
 * game data has loaded successfully, it turns each record of the "ModGdataListHelper" and
 * "ModGdataListHelperBundle" schemas into a helper object and tells it to apply its change. A
 * static flag is shared between the prefix and the postfix, so the work happens only once per
 * Init, even if Init is re-entered. Awake applies the patches and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using GameDataEditor;

namespace RALRARIA
{
    [BepInPlugin(GUID, GUID, version)]
    [BepInProcess("ChronoArk.exe")]
    public class ModGdataListPlugin : BaseUnityPlugin
    {
        public const string GUID = "ModGdataList";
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
        /// <summary>
        /// Starts true. Each Init prefix clears it, and the first postfix to run sets it again, so
        /// any later postfix for the same load returns early.
        /// </summary>
        static bool loaded = true;
        [HarmonyPatch(typeof(GDEDataManager))]
        class GDEDataManagerPlugin
        {
            [HarmonyPatch("Init", new Type[] { typeof(bool) })]
            [HarmonyPrefix]
            static void Init_Prefix()
            {
                // Marks that a fresh Init is in progress, so the matching postfix will do the
                // post-load work.
                loaded = false;
            }

            [HarmonyPatch("Init", new Type[] { typeof(bool) })]
            [HarmonyPostfix]
            static void Init_Postfix(bool __result)
            {
                if (loaded)
                {
                    return;
                }
                loaded = true;
                // The flag is already reset here, so a failed Init still lets the next Init run
                // the work, but no helpers are applied this time.
                if (!__result)
                {
                    return;
                }
                if (GDEDataManager.GetAllDataKeysBySchema("ModGdataListHelper", out List<string> helperList))
                {
                    // Every helper is built before any Change runs, so each constructor reads the
                    // data before any change is applied.
                    List<ModGdataListAPI.ModGdataListHelper> classList = new List<ModGdataListAPI.ModGdataListHelper>();
                    foreach (string dataKey in helperList)
                    {
                        classList.Add(new ModGdataListAPI.ModGdataListHelper(dataKey));
                    }
                    foreach (ModGdataListAPI.ModGdataListHelper modGdataListHelper in classList)
                    {
                        modGdataListHelper.Change();
                    }
                }
                if (GDEDataManager.GetAllDataKeysBySchema("ModGdataListHelperBundle", out List<string> helperBundleList))
                {
                    List<ModGdataListAPI.ModGdataListHelperBundle> classBundleList = new List<ModGdataListAPI.ModGdataListHelperBundle>();
                    foreach (string dataKey in helperBundleList)
                    {
                        classBundleList.Add(new ModGdataListAPI.ModGdataListHelperBundle(dataKey));
                    }
                    foreach (ModGdataListAPI.ModGdataListHelperBundle modGdataListHelperBundle in classBundleList)
                    {
                        // Bundles whose AutoChange is false are built but not applied here.
                        if (modGdataListHelperBundle.AutoChange)
                        {
                            modGdataListHelperBundle.Change();
                        }
                    }
                }
            }
        }
    }
}
