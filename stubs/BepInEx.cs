// Stand-in for the parts of BepInEx, the plug-in loader, that the mods use; BepInEx itself is not here.
using System;

namespace BepInEx
{
    public abstract class BaseUnityPlugin
    {
    }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName)
        {
        }
    }
}
