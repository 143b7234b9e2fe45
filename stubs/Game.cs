// Stand-in for the game's own classes that the mods patch or read; the game itself is not here.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class UnlockWindow
{
    /// <summary>The game's own unlock logic is not rebuilt; the mods patch in before it.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChallengeUnlock()
    {
    }
}

public class ChallengeUI : UnlockWindow
{
}

public class SaveManager
{
    public static SaveData NowData = new SaveData();
}

public class SaveData
{
    public UnlockList unlockList = new UnlockList();
}

public class UnlockList
{
    public List<string> UnlockSpecialRuleKey = new List<string>();
}
