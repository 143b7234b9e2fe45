// Does the host's part (what BepInEx, Unity and the game would do) and shows every job:
// dotnet run --project example -- DATA.json [BundleKey ...]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using BepInEx;
using GameDataEditor;
using ModGdataListAPI;

// Plays the host around the mod assembly. It creates one instance of every type marked with
// BepInPlugin and calls its non-public Awake. Then it loads the data file named by the first
// argument and prints masterData. For each further argument it runs that bundle's Change and
// UnChange, printing after each. Last it runs ChallengeUnlock, prints the unlocked rule keys and
// each SpecialRule's icon size, and calls OnDestroy.
GDEDataManager.DataFilePath = args[0];
// Activator.CreateInstance needs a public parameterless constructor on each plug-in type.
List<object> plugins = typeof(RALRARIA.ModGdataListPlugin).Assembly.GetTypes()
    .Where(type => type.GetCustomAttribute<BepInPlugin>() != null)
    .Select(Activator.CreateInstance).ToList();
Call(plugins, "Awake");

Console.WriteLine("Init: " + GDEDataManager.Init(false));
PrintData();
foreach (string key in args.Skip(1))
{
    ModGdataListHelperBundle bundle = new ModGdataListHelperBundle(key);
    Console.WriteLine("Change " + key);
    bundle.Change();
    PrintData();
    Console.WriteLine("UnChange " + key);
    bundle.UnChange();
    PrintData();
}

new ChallengeUI().ChallengeUnlock();
Console.WriteLine("UnlockSpecialRuleKey: " + string.Join(", ", SaveManager.NowData.unlockList.UnlockSpecialRuleKey));
GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.SpecialRule, out List<string> ruleKeys);
foreach (string key in ruleKeys)
{
    // The stub LoadFromSavedData leaves the icon null, so any size printed here was set by the
    // plug-ins.
    UnityEngine.Sprite icon = new GDESpecialRuleData(key).Icon;
    Console.WriteLine(key + " icon: " + (icon == null ? "none" : icon.texture.width + "x" + icon.texture.height));
}
Call(plugins, "OnDestroy");

static void Call(List<object> plugins, string method)
{
    foreach (object plugin in plugins)
    {
        // If a plug-in has no such non-public instance method, GetMethod gives null and Invoke
        // throws, ending the run.
        plugin.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
    }
}

static void PrintData()
{
    Console.WriteLine(JsonSerializer.Serialize(GDEDataManager.masterData));
}
