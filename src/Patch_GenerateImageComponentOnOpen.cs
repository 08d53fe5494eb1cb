/*
 * Adds a ShowList button to the theme board that opens a copy of the game's confirm-vote word
 * list, filled with the current round's themes, plus a Back button that closes it. Harmony runs
 * Postfix after each GenerateImageComponent.OnOpen. While the toggle is on, Postfix creates the
 * ShowList button once under the board title and shows it; otherwise it hides it. A ShowList click
 * builds the overlay through onClickButton(false) and a Back click hides it through
 * onClickButton(true), with the static fields carrying buttons and overlay between these calls.
 */
using BepInEx.Logging;
using HarmonyLib;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using PPD;
using ModApplyToggle;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static PPD.ThemesMasterData;


namespace ModShowThemeList
{
    [HarmonyPatch(typeof(GenerateImageComponent))]
    //The patch target ends with "OnOpen". As for what argument type should be given, please see the __instance of Scene00.
    [HarmonyPatch("OnOpen")]
    public static class Patch_GenerateImageComponentOnOpen
    {
        /// <summary>
        /// Name of the object GetAddButton clones for both the ShowList and the Back button.
        /// </summary>
        const string ResetButtonName = "Common_Button_Reset Variant";
        /// <summary>
        /// Created once and reused while it exists; later opens only change its visibility.
        /// </summary>
        static GameObject showListButton;
        /// <summary>
        /// A fresh clone per ShowList click, parented under that click's WordListTr.
        /// </summary>
        static GameObject backListButton;
        /// <summary>
        /// Inactive copy of the confirm-vote object, kept so the next ShowList click can destroy
        /// it.
        /// </summary>
        static GameObject new70_ConfirmVote_NewObj;
        /// <summary>
        /// Overlay root on Canvas_Overlay; null until the first ShowList click finds it.
        /// </summary>
        static Transform wordListTrForm;


        public static void Postfix()
        {
            // Read on every open, so switching the toggle takes effect the next time the board
            // opens.
            if (ModApplyToggle.ToggleUI.isApply)
            {
                if (showListButton == null)
                {
                    GameObject titleObj = GameObject.Find("00_")?.transform.Find("ThemeBoardUI/Back/Title")?.gameObject;

                    if (titleObj == null)
                    {
                        Plugin.Log.LogInfo($"No titleObj");
                        return;
                    }

                    // The bottom-centre pivot and local y of 150 place a 200 by 100 button 150
                    // units above the title's origin, because the parent is set with local values
                    // kept.
                    RectTransformInfo addButtonRTransInfo = new RectTransformInfo
                    {
                        anchoredPosition = new Vector2(0, 0),
                        sizeDelta = new Vector2(200, 100),
                        pivot = new Vector2(0.5f, 0),
                        localScale = new Vector3(1, 1, 1),
                        localPosition = new Vector3(0, 150, 0)
                    };

                    showListButton = CopyAndCreateButton.GetAddButton(ResetButtonName, "ShowList", addButtonRTransInfo, titleObj.transform, false);
                    //ボタンが見つからなかった
                    if (showListButton == null)
                    {
                        Plugin.Log.LogInfo($"No AddButtonObj");
                        return;
                    }
                    //ボタンのイベントを設定
                    showListButton.GetComponent<PPD.PPButton>().onClick.AddListener(DelegateSupport.ConvertDelegate<UnityAction>((Action)onClickShowListButton));
                }
                // Set active on each open, so a button hidden while the toggle was off or while
                // the list was shown comes back.
                showListButton.SetActive(true);
            }
            else
            {
                // Unity's null check, as a scene change may have destroyed the cached button.
                if (showListButton != null)
                {
                    showListButton.SetActive(false);
                }
            }
        }

        /// <summary>
        /// isBack true is the Back path and hides the overlay; false is the ShowList path and
        /// builds a fresh overlay.
        /// </summary>
        private static void onClickButton(bool isBack = false)
        {
            if (isBack)
            {
                if (wordListTrForm != null)
                {
                    wordListTrForm.gameObject.SetActive(false);
                }

                if(backListButton!= null)
                {
                    backListButton.SetActive(false);
                }

                if (showListButton != null)
                {
                    showListButton.SetActive(true);
                }
                
            }
            else
            {
                if (showListButton != null)
                {
                    showListButton.SetActive(false);
                }

                // Used only as the source for the copy below; the game's own component is not
                // changed.
                ConfirmVoteComponent confirmvoteComp = GamePlaySceneManager.GetConfirmVoteComponent();

                // Inactive canvases are included in the search and then filtered by
                // activeInHierarchy, so only canvases currently shown remain.
                Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>(true)
                             .Where(c => c.gameObject.activeInHierarchy)
                             .ToArray();


                if (canvases == null || canvases.Length == 0)
                {
                    Plugin.Log.LogInfo("No Active Canvas");
                    return;
                }

                Canvas targetCanvas = null;
                // Directly iterate over the array to find the specific canvas
                foreach (Canvas c in canvases)
                {
                    // If no active canvas has this name, targetCanvas stays null.
                    if (c.name == "Canvas_Overlay")
                    {
                        targetCanvas = c;
                        break; // Break out of the loop once the canvas is found
                    }
                }


                // The copy is made from the game's own confirm-vote object, so the original stays
                // untouched and its word entries can be filled with this round's themes. The last
                // click's copies go first; its Back sits under its WordListTr.
                if (wordListTrForm != null)
                    UnityEngine.Object.Destroy(wordListTrForm.gameObject);
                if (new70_ConfirmVote_NewObj != null)
                    UnityEngine.Object.Destroy(new70_ConfirmVote_NewObj);
                new70_ConfirmVote_NewObj = UnityEngine.Object.Instantiate(confirmvoteComp.gameObject);
                new70_ConfirmVote_NewObj.name = "Mod_70_ConfirmVote_New";
                // The clone is hidden at once; only its WordListTr is moved out and shown, so the
                // rest of the copied confirm-vote UI stays invisible.
                new70_ConfirmVote_NewObj.SetActive(false);
                ConfirmVoteComponent newConfirmVoteComp = new70_ConfirmVote_NewObj.GetComponent<ConfirmVoteComponent>();
                var wordUIContentList = newConfirmVoteComp.wordUIContents;
                // Themes come from the scene manager's SyncTheme, the themes of the current round.
                ThemesMasterData.ThemeData themedata = PPD.SingletonMonoBehaviour<GamePlaySceneManager>.Inst.SyncTheme;

                // Fills min(entries, themes) slots. With 18 entries and 10 themes, entries 0 to 9
                // are set, the loop breaks at i = 10, and the remaining entries keep their copied
                // content.
                for (int i = 0; i < wordUIContentList.Count; i++)
                {
                    if (themedata.Themes.Count <= i)
                    {
                        Plugin.Log.LogInfo($"Break themedata.Themes.Count {i}");
                        break;
                    }
                    wordUIContentList[i].Init(themedata.Themes[i]);
                    wordUIContentList[i].SetActiveView(false);
                    wordUIContentList[i].enabled = false; // コンポーネントが置き換わってボタンが使えなくなるので、そのため
                }


                // WordListTr を再帰的に検索して取得
                Plugin.Log.LogInfo("Get WordListTr");
                // Each ShowList click makes a new copy and overwrites this field; Back hides it.
                wordListTrForm = FindDeepChild(new70_ConfirmVote_NewObj.transform, "WordListTr");

                if (wordListTrForm == null)
                {
                    Plugin.Log.LogInfo("No WordListTr");

                    return;
                }

                // 見つかった WordListTr を親 GameObject にセット
                wordListTrForm.SetParent(targetCanvas.transform, false);

                RectTransformInfo addButtonRTransInfo = new RectTransformInfo
                {
                    anchoredPosition = new Vector2(0, 0),
                    sizeDelta = new Vector2(200, 100),
                    pivot = new Vector2(0.5f, 0.5f),
                    localScale = new Vector3(1, 1, 1),
                    localPosition = new Vector3(0, 0, 0)
                };

                // Made without a parent here; it is placed into WordListTr further down.
                backListButton = CopyAndCreateButton.GetAddButton(ResetButtonName, "Back", addButtonRTransInfo, null, false);
                backListButton.GetComponent<PPD.PPButton>().onClick.AddListener(DelegateSupport.ConvertDelegate<UnityAction>((Action)onClickBackButton));

                // 17番の要素を（ConfirmVote_16_TextDummy）を取得して削除 
                int siblingIndex = newConfirmVoteComp.wordUIContents[17].transform.GetSiblingIndex();
                // Destroy on a component removes only that component; the matching object under
                // WordListTr is removed by name just below.
                UnityEngine.Object.Destroy(newConfirmVoteComp.wordUIContents[17]);

                Transform wordListUIConentObj = FindDeepChild(wordListTrForm, "WordListUIConent (17)");

                if(wordListUIConentObj != null)
                {
                    UnityEngine.Object.Destroy(wordListUIConentObj.gameObject);
                }

                // Runs before the Back button is added under WordListTr, so the Back label is not
                // outlined or recoloured.
                SetTxtColorRecursively(wordListTrForm.gameObject);


                // GameObjectの挿入位置を調整する方法
                backListButton.transform.SetParent(wordListTrForm,false);
                backListButton.transform.SetSiblingIndex(siblingIndex); // 挿入位置を引数の値に設定

               
                // Activates every descendant, including entries the copied object kept hidden and
                // the Back button.
                SetActiveRecursively(wordListTrForm.gameObject,true);

            }
        }

        /// <summary>
        /// Parameterless wrappers let each click path be cast to Action for DelegateSupport.
        /// </summary>
        private static void onClickShowListButton() => onClickButton();

        private static void onClickBackButton() => onClickButton(true);

        /// <summary>
        /// Searches depth first, each child before its later siblings. If parent has child B
        /// holding a C named "X", and a later child is also named "X", the search returns C.
        /// </summary>
        public static Transform FindDeepChild(Transform parent, string name)
        {
            int count = parent.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                    return child;

                Transform found = FindDeepChild(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Sets enabled to isEnabled on every PPButton under parent. This includes inactive ones
        /// and one on parent itself.
        /// </summary>
        public static void DisableAllButtonsUnder(GameObject parent,bool isEnabled)
        {
            // 指定されたGameObjectの子にあるすべてのPPButtonコンポーネントを見つける
            PPD.PPButton[] buttons = parent.GetComponentsInChildren<PPD.PPButton>(true);
            foreach (PPD.PPButton button in buttons)
            {
                button.enabled = isEnabled;
            }
        }

        /// <summary>
        /// Applies active to obj and then to every descendant, parents before their children.
        /// </summary>
        public static void SetActiveRecursively(GameObject obj, bool active)
        {
            obj.SetActive(active);
            Transform parentTransform = obj.transform;
            int childCount = parentTransform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                Transform child = parentTransform.GetChild(i);
                if (child != null)
                {
                    SetActiveRecursively(child.gameObject, active);
                }
            }
        }

        public static void SetTxtColorRecursively(GameObject obj)
        {
            

            var text = obj.GetComponent<TMPro.TextMeshProUGUI>();

            if (text != null)
            {               

                // Outline effect by copying the text object and moving it slightly
                Vector2[] offsets = new Vector2[] {
                    new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), new Vector2(1, 1)
                };

                foreach (var offset in offsets)
                {
                    // Copies are siblings of obj, not children; the parent's loop walks the
                    // children it listed before any copy was made, so it does not visit them.
                    GameObject outlineObject = UnityEngine.Object.Instantiate(obj, obj.transform.parent);
                    outlineObject.name = $"{obj.name}_Outline_{offset}";
                    // Inserting each copy at obj's current index pushes obj one place later, so
                    // every copy is drawn before it.
                    outlineObject.transform.SetSiblingIndex(obj.transform.GetSiblingIndex());

                    // 位置を微妙にずらして縁取り効果を作る
                    var rectTransform = outlineObject.GetComponent<RectTransform>();
                    if (rectTransform != null)
                        rectTransform.anchoredPosition += offset;

                    // 新しく作成したテキストの色を黒に設定
                    var outlineText = outlineObject.GetComponent<TMPro.TextMeshProUGUI>();
                    if (outlineText != null)
                        outlineText.color = new Color(0, 0, 0, 0.7f); // 黒色で縁取り
                }

                // Make sure the original text is on top of the outlines
                obj.transform.SetAsLastSibling();

                // 元のテキストの色を白に設定
                text.color = new Color(1f, 1f, 0.8f, 1f);
            }

            Transform parentTransform = obj.transform;
            int childCount = parentTransform.childCount;
            // Listed first, as outlining a child adds siblings before it and moves it last.
            Transform[] children = Enumerable.Range(0, childCount).Select(parentTransform.GetChild).ToArray();

            for (int i = 0; i < childCount; i++)
            {
                Transform child = children[i];
                if (child != null)
                {
                    SetTxtColorRecursively(child.gameObject);
                }
            }
        }

        private static bool IsTrulyNull(UnityEngine.Object obj)
        {
            // Unity's overloaded == already reports destroyed objects as null; Equals(null) is
            // checked as well.
            return obj == null || obj.Equals(null);
        }
    }
}
