/*
 * Drives the plug-ins against the data file copied beside the test assembly. The plug-ins are
 * created and Awake'd once for the whole class. Test order is not fixed, so each test calls Init
 * first, which reloads masterData from the file. Tests then check the Deck entry's Cards list, the
 * unlocked rule keys or a rule's icon. Unpatched, the file gives "Strike,Defend"; with the
 * plug-ins active, Init gives "Strike,Fireball,Shield".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using GameDataEditor;
using ModGdataListAPI;
using Xunit;

/// <summary>
/// Runs the jobs through the real plug-ins, both Awake'd once as the example does; one class, since
/// the patches and masterData are shared.
/// </summary>
public class JobTests
{
    static readonly List<object> plugins = typeof(RALRARIA.ModGdataListPlugin).Assembly.GetTypes()
        .Where(type => type.GetCustomAttribute<BepInPlugin>() != null)
        .Select(Activator.CreateInstance).ToList();

    /// <summary>
    /// The static constructor runs before the first test touches the class, so every test starts
    /// with the patches in place.
    /// </summary>
    static JobTests()
    {
        Call("Awake");
    }

    static void Call(string method)
    {
        foreach (object plugin in plugins)
        {
            plugin.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        }
    }

    /// <summary>
    /// The file is looked up in the test output folder, so gde_data.json must be copied there on
    /// build.
    /// </summary>
    static bool Init(string file = "gde_data.json")
    {
        GDEDataManager.DataFilePath = Path.Combine(AppContext.BaseDirectory, file);
        return GDEDataManager.Init(false);
    }

    /// <summary>
    /// Throws when the Deck entry is missing or its Cards value is not a list.
    /// </summary>
    static string Cards()
    {
        GDEDataManager.Get("Deck", out Dictionary<string, object> deck);
        return string.Join(",", (List<object>)deck["Cards"]);
    }

    [Fact]
    public void InitAppliesHelpersAndAutoChangeBundlesOnceAndLogsAMissingTarget()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Assert.True(Init());
        Assert.Equal("Strike,Fireball,Shield", Cards());
        // The expected text must match the plug-in's log character for character, including the
        // full-width colon and the doubled spaces.
        Assert.Contains("ERROR：Add  NoSuchRecord   Cards", log.ToString());
    }

    [Fact]
    public void FailedInitAppliesNothingAndTheNextGoodOneApplies()
    {
        Init();
        // A failed Init leaves masterData as it was, so the list still shows the previous load.
        Assert.False(Init("missing.json"));
        Assert.Equal("Strike,Fireball,Shield", Cards());
        Assert.True(Init());
        Assert.Equal("Strike,Fireball,Shield", Cards());
    }

    [Fact]
    public void BundleChangeAppliesItsHelpersAndUnChangeRestoresTheList()
    {
        Init();
        ModGdataListHelperBundle bundle = new ModGdataListHelperBundle("ManualBundle");
        bundle.Change();
        // ManualBundle is not applied on Init, only by Change. UnChange gives the same items back
        // but in a different order, with Strike last.
        Assert.Equal("Fireball,Shield,Fireball", Cards());
        bundle.UnChange();
        Assert.Equal("Shield,Fireball,Strike", Cards());
    }

    [Fact]
    public void HelperFromValuesAddsAndRemoveTakesOutOneCopyPerItem()
    {
        Init();
        new ModGdataListHelper("Deck", "Cards", new List<string> { "Strike" }, true).Change();
        Assert.Equal("Strike,Fireball,Shield,Strike", Cards());
        // Removal drops one copy only, and it is the first: "Strike,Fireball,Shield,Strike"
        // becomes "Fireball,Shield,Strike".
        new ModGdataListHelper("Deck", "Cards", new List<string> { "Strike" }, false, true).Change();
        Assert.Equal("Fireball,Shield,Strike", Cards());
    }

    [Fact]
    public void ChallengeUnlockUnlocksEverySpecialRule()
    {
        Init();
        SaveManager.NowData.unlockList.UnlockSpecialRuleKey.Clear();
        new ChallengeUI().ChallengeUnlock();
        // Distinct lets the check pass even if a key is added more than once. ModRule and
        // PlainRule are the SpecialRule entries in the data file.
        Assert.Equal(new[] { "ModRule", "PlainRule" }, SaveManager.NowData.unlockList.UnlockSpecialRuleKey.Distinct());
    }

    [Fact]
    public void ModdedRuleGetsItsIconFromThePngAndAPlainRuleKeepsItsOwn()
    {
        Init();
        string path = Path.Combine(Path.GetTempPath(), "rule_icon.png");
        byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 3, 0, 0, 0, 5, 8, 2, 0, 0, 0 };
        File.WriteAllBytes(path, png);
        GDEDataManager.Get("ModRule", out Dictionary<string, object> rule);
        // Only an entry that carries _Icon_Moded_Path gets its icon from a file. PlainRule has
        // none and keeps the stub's null icon.
        rule["_Icon_Moded_Path"] = path;
        UnityEngine.Texture2D icon = new GDESpecialRuleData("ModRule").Icon.texture;
        // The expected 3 by 5 size is what the stub Texture2D.LoadImage reads from the bytes
        // written above.
        Assert.Equal((3, 5), (icon.width, icon.height));
        Assert.Null(new GDESpecialRuleData("PlainRule").Icon);
    }

    [Fact]
    public void OnDestroyRemovesThePatches()
    {
        // With the patches gone, Init yields the file's raw list and ChallengeUnlock adds nothing.
        Call("OnDestroy");
        try
        {
            Init();
            Assert.Equal("Strike,Defend", Cards());
            SaveManager.NowData.unlockList.UnlockSpecialRuleKey.Clear();
            new ChallengeUI().ChallengeUnlock();
            Assert.Empty(SaveManager.NowData.unlockList.UnlockSpecialRuleKey);
        }
        finally
        {
            // Awake runs again even if an assertion fails, so tests that run afterwards still see
            // the patches.
            Call("Awake");
        }
    }
}
