/*
 * Loads as a BepInEx IL2CPP plugin. Load publishes the plugin logger through the static Log that
 * the other classes write to, then applies every Harmony patch in the assembly after a 3.2 second
 * delay.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Unity.IL2CPP;
using System;
using HarmonyLib;
using BepInEx.Logging;
using System.Threading.Tasks;
using UnityEngine;

namespace ModShowThemeList
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BasePlugin
    {

        public override void Load()
        {
            Log = base.Log;

            Log.LogInfo($"Plugin {MyPluginInfo.PLUGIN_GUID} is loaded!");

            PatchDelay();
        }

        private async void PatchDelay()
        {
            // Load returns at once; patching, including the OnOpen postfix, starts only after this
            // wait.
            await Task.Delay(3200);

            // Create a new instance of Harmony with a unique name.
            Harmony harmony = new Harmony(MyPluginInfo.PLUGIN_GUID);
            harmony.PatchAll();
           

            Log.LogInfo($"Harmony patching complete.");
        }
        public static new ManualLogSource Log;

    }


    /// <summary>
    /// Layout values that GetAddButton copies onto a cloned button's RectTransform.
    /// </summary>
    public struct RectTransformInfo
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 pivot;
        public Vector3 localScale;
        public Vector3 localPosition;
    }
}
