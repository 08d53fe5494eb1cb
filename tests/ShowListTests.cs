/*
 * Checks what a click on ShowList does: this round's themes appear in a copy of the game's vote
 * list under Canvas_Overlay, with a Back button, while the game's own list stays as it was. Each
 * test starts from OpenWithShowList's three-theme scene and reads the plugin's log through the
 * fixture; Back and a missing active canvas are checked last.
 */
using System.Linq;
using PPD;
using TMPro;
using UnityEngine;
using Xunit;
using static ModShowThemeList.Tests.ShowListButtonTests;

namespace ModShowThemeList.Tests
{
    [Collection("Plugin")]
    public class ShowListTests
    {
        readonly PluginFixture fixture;

        public ShowListTests(PluginFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ShowListShowsThisRoundsThemesInACopyOfTheVoteList()
        {
            GameObject showList = OpenWithShowList();
            string log = fixture.LogOf(showList.GetComponent<PPButton>().onClick.Invoke);

            Assert.False(showList.active);
            Assert.Contains("Get WordListTr", log);
            Assert.Contains("Break themedata.Themes.Count 3", log);
            Transform wordList = GameObject.Find("Canvas_Overlay").transform.Find("WordListTr");
            // Every object in the copy is active in the hierarchy, although the original list's
            // parent 70_ConfirmVote is loaded inactive.
            Assert.All(wordList.gameObject.GetComponentsInChildren<Transform>(true), t => Assert.True(t.gameObject.activeInHierarchy));
            Assert.Equal(18, wordList.childCount);
            // 18 slots: the 3 themes fill the first entries, the next 14 are empty, and the 18th
            // entry gives way to Back, so 3 + 14 + 1 = 18.
            Assert.Equal(new[] { "Apple", "Banana", "Cherry" }.Concat(Enumerable.Repeat("", 14)), Enumerable.Range(0, 17).Select(i => Label(wordList.GetChild(i))));
            Assert.Null(wordList.Find("WordListUIConent (17)"));
            Assert.Equal("Mod_Back_Button", wordList.GetChild(17).name);
            Assert.Equal("Back", Label(wordList.GetChild(17)));

            Assert.All(Enumerable.Range(0, 17).Select(wordList.GetChild), entry =>
            {
                // Each entry's text now has four outline copies before it, giving 5 children with
                // the text last.
                Assert.Equal(5, entry.childCount);
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(new Color(0, 0, 0, 0.7f), entry.GetChild(i).GetComponent<TMP_Text>().color));
                Assert.Equal("Text", entry.GetChild(4).name);
                Assert.Equal(new Color(1, 1, 0.8f, 1), entry.GetChild(4).GetComponent<TMP_Text>().color);
            });

            // Found through FindObjectsOfTypeAll because the original is inactive and
            // GameObject.Find skips inactive objects.
            Transform original = Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == "70_ConfirmVote").transform;
            Assert.Equal(18, original.Find("WordListTr").childCount);
            // The game's WordUIContent list still points at the original list's entries, still
            // empty and active, so the copy is separate from it.
            Assert.All(GamePlaySceneManager.GetConfirmVoteComponent().wordUIContents, content =>
            {
                Assert.Same(original.Find("WordListTr"), content.transform.parent);
                Assert.Equal("", Label(content.transform));
                Assert.True(content.enabled && content.gameObject.active);
            });
        }

        [Fact]
        public void BackHidesTheListAndShowsShowList()
        {
            GameObject showList = OpenWithShowList();
            showList.GetComponent<PPButton>().onClick.Invoke();
            Transform wordList = GameObject.Find("Canvas_Overlay").transform.Find("WordListTr");
            GameObject back = wordList.Find("Mod_Back_Button").gameObject;

            back.GetComponent<PPButton>().onClick.Invoke();

            Assert.False(wordList.gameObject.active);
            Assert.False(back.active);
            Assert.True(showList.activeInHierarchy);
        }

        [Fact]
        public void ShowListWithoutActiveCanvasMakesNoCopy()
        {
            GameObject showList = OpenWithShowList();
            GameObject.Find("Canvas_Overlay").SetActive(false);

            Assert.Contains("No Active Canvas", fixture.LogOf(showList.GetComponent<PPButton>().onClick.Invoke));
            // The copy's root would be named Mod_70_ConfirmVote_New; searching inactive objects
            // too shows none exists.
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "Mod_70_ConfirmVote_New");
        }
    }
}
