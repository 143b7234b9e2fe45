/*
 * Holds the constant identifier, display name and version strings for the ModtheArk plugin.
 */
namespace ModtheArk
{
    public static class PluginInfo
    {
        public const string PLUGIN_GUID = "ModtheArk";
        public const string PLUGIN_NAME = "ModtheArk";
        public const string PLUGIN_VERSION = "0.1.0";
    }
}
