/*
 * Identity constants passed to the BepInPlugin attribute and used as Harmony's id.
 */
namespace ModShowThemeList
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "ModShowThemeList";
        public const string PLUGIN_NAME = "Mod Show Theme List plugin";
        public const string PLUGIN_VERSION = "1.0.1";
    }
}
