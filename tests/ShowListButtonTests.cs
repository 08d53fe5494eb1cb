/*
 * Checks when the patched OnOpen places a ShowList button in the image screen's Title and what it
 * does when the Title or the base button is missing. The static helpers, also used by
 * ShowListTests, reach the Title and Reset button by path and open the first active image screen.
 * Each test reloads the scene, which destroys the previous one, but sets ToggleUI.isApply itself,
 * since that flag is static and outlives the scene.
 */
using ModApplyToggle;
using PPD;
using TMPro;
using UnityEngine;
using Xunit;

namespace ModShowThemeList.Tests
{
    [Collection("Plugin")]
    public class ShowListButtonTests
    {
        readonly PluginFixture fixture;

        public ShowListButtonTests(PluginFixture fixture)
        {
            this.fixture = fixture;
        }

        internal static Transform Title => GameObject.Find("00_").transform.Find("ThemeBoardUI/Back/Title");

        static GameObject ResetButton => GameObject.Find("00_").transform.Find("ThemeBoardUI/Back/Common_Button_Reset Variant").gameObject;

        internal static void Open() => Object.FindObjectsOfType<GenerateImageComponent>()[0].OnOpen();

        internal static GameObject OpenWithShowList()
        {
            GameScene.Load("Apple", "Banana", "Cherry");
            ToggleUI.isApply = true;
            Open();
            return Title.Find("Mod_ShowList_Button").gameObject;
        }

        internal static string Label(Transform entry) => entry.Find("Text").GetComponent<TMP_Text>().text;

        [Fact]
        public void OnOpenShowsOneShowListButtonWhileModApplyIsOn()
        {
            var button = (RectTransform)OpenWithShowList().transform;
            Assert.True(button.gameObject.activeInHierarchy);
            Assert.Equal("ShowList", Label(button));
            Assert.Equal(new Vector2(200, 100), button.sizeDelta);
            Assert.Equal(new Vector2(0.5f, 0), button.pivot);
            Assert.Equal(new Vector3(0, 150, 0), button.localPosition);

            // A second open reuses the button: Title still has one child, the same object.
            Open();
            Assert.Equal(1, Title.childCount);
            Assert.Same(button, Title.GetChild(0));

            ToggleUI.isApply = false;
            Open();
            Assert.False(button.gameObject.active);

            // isApply is still false here, so opening a fresh scene adds no button at all.
            GameScene.Load("Apple");
            Open();
            Assert.Equal(0, Title.childCount);
        }

        [Fact]
        public void OnOpenWithoutTitleOrBaseButton()
        {
            ToggleUI.isApply = true;
            GameScene.Load("Apple");
            Object.Destroy(Title.gameObject);
            Assert.Contains("No titleObj", fixture.LogOf(Open));
            // FindObjectsOfTypeAll also sees inactive objects, so no hidden button was left
            // anywhere either.
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "Mod_ShowList_Button");
            GameScene.Load("Apple");
            Open();
            Assert.True(Title.Find("Mod_ShowList_Button").gameObject.activeInHierarchy);

            GameScene.Load("Apple");
            Object.Destroy(ResetButton);
            string log = fixture.LogOf(Open);
            Assert.Contains("Checked All objects, No AddButton", log);
            Assert.Contains("No AddButtonObj", log);
            Assert.Equal(0, Title.childCount);

            GameScene.Load("Apple");
            // An inactive Reset button still serves as the base for the new button.
            ResetButton.SetActive(false);
            Open();
            Assert.True(Title.Find("Mod_ShowList_Button").gameObject.activeInHierarchy);
        }
    }
}
