// Stand-in for the game's loaded screens: builds the objects the plugin looks up by name, as the game
// has them when its image screen opens.
using System;
using System.Linq;
using PPD;
using TMPro;
using UnityEngine;

public static class GameScene
{
    public static void Load(params string[] themes)
    {
        foreach (Transform root in UnityEngine.Object.roots.ToList())
        {
            UnityEngine.Object.Destroy(root.gameObject);
        }

        GameObject screen = new GameObject("00_");
        screen.AddComponent<GenerateImageComponent>();
        Transform back = Add("Back", Add("ThemeBoardUI", screen.transform));
        Add("Title", back);
        Transform resetButton = Add("Common_Button_Reset Variant", back);
        resetButton.gameObject.AddComponent<PPButton>().onClick.AddListener(() => Console.WriteLine("The theme board is reset."));
        Add("Text", resetButton).gameObject.AddComponent<TextMeshProUGUI>().text = "Reset";

        new GameObject("Canvas_Overlay").AddComponent<Canvas>();

        GameObject confirmVote = new GameObject("70_ConfirmVote");
        confirmVote.SetActive(false);
        ConfirmVoteComponent confirmVoteComponent = confirmVote.AddComponent<ConfirmVoteComponent>();
        Transform wordList = Add("WordListTr", confirmVote.transform);
        for (int i = 0; i < 18; i++)
        {
            WordUIContent entry = Add(i == 0 ? "WordListUIConent" : $"WordListUIConent ({i})", wordList).gameObject.AddComponent<WordUIContent>();
            entry.wordText = Add("Text", entry.transform).gameObject.AddComponent<TextMeshProUGUI>();
            confirmVoteComponent.wordUIContents.Add(entry);
        }

        GamePlaySceneManager manager = new GameObject("GamePlaySceneManager").AddComponent<GamePlaySceneManager>();
        manager.SyncTheme = new ThemesMasterData.ThemeData { Themes = themes.ToList() };
        manager.confirmVoteComponent = confirmVoteComponent;
        GamePlaySceneManager.Inst = manager;
    }

    static Transform Add(string name, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<RectTransform>().SetParent(parent, false);
        return gameObject.transform;
    }
}
