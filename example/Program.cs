// The host's part: loads the game's screens with this round's themes (the arguments), starts the plugin
// as BepInEx does, and plays the player's clicks.
using System;
using System.Diagnostics;
using System.Threading;
using HarmonyLib;
using ModApplyToggle;
using ModShowThemeList;
using PPD;
using TMPro;
using UnityEngine;

GameScene.Load(args);
ToggleUI.isApply = true;

// Load returns before the patches are in place, so this waits, checking every 100 ms for up to 10
// s, until Harmony lists a patch under the plugin's GUID; on timeout the run goes on unpatched, no
// ShowList button appears and the program exits with 1.
new Plugin().Load();
Stopwatch waited = Stopwatch.StartNew();
while (!Harmony.HasAnyPatches(MyPluginInfo.PLUGIN_GUID) && waited.Elapsed < TimeSpan.FromSeconds(10))
{
    Thread.Sleep(100);
}

GenerateImageComponent screen = UnityEngine.Object.FindObjectsOfType<GenerateImageComponent>()[0];
screen.OnOpen();
// Transform.Find yields null when any step of the path below 00_ is missing, so the ?. chain turns
// a missing button into null and the run ends with exit code 1.
GameObject showList = GameObject.Find("00_").transform.Find("ThemeBoardUI/Back/Title/Mod_ShowList_Button")?.gameObject;
Console.WriteLine($"ShowList shown: {showList?.activeInHierarchy ?? false}, label: {showList?.GetComponentsInChildren<TMP_Text>(true)[0].text}");
if (showList == null)
{
    return 1;
}

showList.GetComponent<PPButton>().onClick.Invoke();
GameObject wordList = GameObject.Find("Canvas_Overlay").transform.Find("WordListTr").gameObject;
CopyAndCreateButton.LogGameObjectHierarchy(wordList);

GameObject back = wordList.transform.Find("Mod_Back_Button").gameObject;
back.GetComponent<PPButton>().onClick.Invoke();
Console.WriteLine($"List shown: {wordList.activeInHierarchy}, Back shown: {back.active}, ShowList shown: {showList.activeInHierarchy}");

ToggleUI.isApply = false;
screen.OnOpen();
Console.WriteLine($"Mod Apply off, ShowList shown: {showList.activeInHierarchy}");
return 0;
