/*
 * Calls the plugin's public helpers directly on small hand-built hierarchies, without going
 * through a patched OnOpen. A one-theme scene is loaded first because GetAddButton looks the Reset
 * button up by name, and the shared fixture supplies the captured log.
 */
using System;
using System.Linq;
using PPD;
using TMPro;
using UnityEngine;
using Xunit;

namespace ModShowThemeList.Tests
{
    [Collection("Plugin")]
    public class HelperTests
    {
        readonly PluginFixture fixture;

        public HelperTests(PluginFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void PublicHelpers()
        {
            GameScene.Load("Apple");
            var root = new GameObject("Root");
            RectTransform rootRect = root.AddComponent<RectTransform>();
            var child = new GameObject("Child");
            RectTransform childRect = child.AddComponent<RectTransform>();
            childRect.SetParent(rootRect, false);
            var leaf = new GameObject("Leaf");
            leaf.transform.SetParent(childRect, false);
            leaf.AddComponent<TextMeshProUGUI>().text = "Hi";
            // FindNearestRectTransform returns a RectTransform itself and otherwise climbs the
            // parents: Leaf has a plain Transform, so its answer is Child, and a parentless plain
            // Transform gives null.
            Assert.Same(childRect, CopyAndCreateButton.FindNearestRectTransform(childRect));
            Assert.Same(childRect, CopyAndCreateButton.FindNearestRectTransform(leaf.transform));
            Assert.Null(CopyAndCreateButton.FindNearestRectTransform(new GameObject("Plain").transform));

            root.AddComponent<PPButton>();
            child.AddComponent<PPButton>();
            child.SetActive(false);
            // The button on Child is checked too although Child is inactive, so the sweep reaches
            // buttons below inactive objects.
            Patch_GenerateImageComponentOnOpen.DisableAllButtonsUnder(root, false);
            Assert.All(root.GetComponentsInChildren<PPButton>(true), button => Assert.False(button.enabled));

            string log = fixture.LogOf(() => CopyAndCreateButton.LogGameObjectHierarchy(root));
            // After the log prefix each line holds two spaces per depth, then name, active flag
            // and text; Leaf shows True under the inactive Child, so the flag is the object's own,
            // not activeInHierarchy.
            Assert.Equal(new[] { "- Root,True, ", "  - Child,False, ", "    - Leaf,True, Hi" },
                log.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Substring(line.IndexOf("] ") + 2)));

            var pair = new GameObject("Pair");
            foreach (string name in new[] { "First", "Second" })
            {
                var text = new GameObject(name);
                text.transform.SetParent(pair.transform, false);
                text.AddComponent<TextMeshProUGUI>();
            }
            Patch_GenerateImageComponentOnOpen.SetTxtColorRecursively(pair);
            // Each text gets four outline copies placed ahead of the originals: 2 texts × 4 = 8
            // new children, so First and Second move to indices 8 and 9.
            Assert.Equal(new[] { "First", "Second" }, new[] { pair.transform.GetChild(8).name, pair.transform.GetChild(9).name });
            Assert.All(pair.GetComponentsInChildren<TMP_Text>(true), text =>
                Assert.Equal(text.name.Contains("_Outline_") ? new Color(0, 0, 0, 0.7f) : new Color(1, 1, 0.8f, 1), text.color));

            GameObject copy = CopyAndCreateButton.GetAddButton("Common_Button_Reset Variant");
            Assert.Matches("^Mod_[0-9]{6}_Button$", copy.name);
        }
    }
}
