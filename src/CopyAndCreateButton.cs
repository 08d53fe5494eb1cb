/*
 * Finds a UI object by name, clones it as a new button and relabels it, with two hierarchy walkers
 * that log or overwrite TextMeshPro text. GetAddButton looks in active scene objects first, then
 * in every loaded object including inactive ones and assets. It instantiates the first name match
 * and reparents it, then writes buttonText into every TMP_Text below the clone's root through
 * SetGameObjectTextInHierarchy. Finally it clears the copied click listeners and applies an
 * optional RectTransformInfo layout.
 */
using BepInEx.Logging;
using HarmonyLib;
using Il2CppInterop.Runtime.Injection;
using ModApplyToggle;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace ModShowThemeList
{
    public static class CopyAndCreateButton
    {
        public static GameObject AddButtonObj;

        // オブジェクトから一番近いRectTransformを探す
        public static RectTransform FindNearestRectTransform(Transform obj)
        {
            // Checks obj itself first, then each ancestor in turn. A UI object returns its own
            // RectTransform, and a plain Transform under a canvas returns its nearest UI parent;
            // null means no object up to the root has one.
            while (obj != null)
            {
                RectTransform rectTransform = obj.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    return rectTransform;
                }
                obj = obj.parent;
            }
            return null;
        }


        // 再帰的に階層をたどるメソッド
        public static void LogGameObjectHierarchy(GameObject root, int indent = 0,string addComment = "")
        {
            if (root == null) return;

            // インデントを作成
            string indentString = new string(' ', indent * 2);

            // At indent 2 the prefix is four spaces. The comment field is filled only for children
            // that carry a TMP_Text, so the starting root shows addComment as passed, empty by
            // default.
            Plugin.Log.LogInfo($"{indentString}- {root.name},{root.active}, {addComment}");

            // 子オブジェクトを再帰的に探索
            for (int i = 0; i < root.transform.GetChildCount(); i++)
            {
                if (root.transform.GetChild(i) != null && root.transform.GetChild(i).gameObject != null)
                {
                    // The child's label is looked up here and passed down, so each printed line
                    // shows the text of the object on that line.
                    TMPro.TMP_Text tmpTex = root.transform.GetChild(i).gameObject.GetComponent<TMPro.TMP_Text>();

                    if (tmpTex != null)
                    {

                        LogGameObjectHierarchy(root.transform.GetChild(i).gameObject, indent + 1,tmpTex.text);
                    }
                    else
                    {
                        LogGameObjectHierarchy(root.transform.GetChild(i).gameObject, indent + 1);
                    }
                }
            }
        }

        //ボタンを作成する。（オブジェクトはNonActiveでは検出できないので、事前にActiveにする必要がある）
        public static GameObject GetAddButton(string baseButtonName, string buttonText = "", RectTransformInfo? rectTransFormInfo = null, Transform parent = null,bool isFollowParent = true)
        {
            GameObject baseButton = null;
            // シーン内のオブジェクトを直接検索
            GameObject[] objects = UnityEngine.Object.FindObjectsOfType<GameObject>();

            foreach (GameObject obj in objects)
            {
                // FindObjectsOfType returns only active loaded objects, so an inactive base button
                // is not matched in this pass.
                if (obj.name == baseButtonName)
                {
                    baseButton = obj;
                    break;
                }
            }

            // The fallback Resources.FindObjectsOfTypeAll also returns inactive objects and loaded
            // assets such as prefabs, so a button hidden at the moment can still be cloned. In
            // both searches the first match in Unity's returned order wins.
            if (baseButton == null)
            {
                // シーンにオブジェクトが見つからない場合、プロジェクト全体を検索
                objects = Resources.FindObjectsOfTypeAll<GameObject>();
                foreach (GameObject obj in objects)
                {
                    if (obj.name == baseButtonName)
                    {
                        baseButton = obj;
                        break;

                    }
                }

                if (baseButton == null)
                {
                    Plugin.Log.LogInfo($"Checked All objects, No AddButton");
                    return null; // ベースボタンが見つからなかった場合
                }
            }                     

            string addButtonName;
            // Naming from the label gives "Mod_ShowList_Button" for "ShowList", so two buttons
            // with the same label share a name.
            if (buttonText.Length > 0)
            {
                addButtonName = $"Mod_{buttonText}_Button";
            }
            else
            {
                // Millisecond is 0 to 999 and padded to six digits, e.g. 42 gives
                // "Mod_000042_Button", so unlabelled clones made in different seconds can repeat a
                // name.
                addButtonName = $"Mod_{DateTime.Now.Millisecond:D6}_Button";
            }

            // ベースボタンを複製
            GameObject addButton = UnityEngine.Object.Instantiate(baseButton);
            addButton.name = addButtonName; // 新しい名前を設定

            // Instantiate without a parent leaves the clone at the scene root. With isFollowParent
            // false, SetParent keeps the clone's local position, rotation and scale relative to
            // the new parent rather than its world pose.
            if (parent != null)
            {
               addButton.transform.SetParent(parent, isFollowParent);

            }
            else
            {
              addButton.transform.SetParent(null,isFollowParent);
            }

            
            // Runs even when buttonText is empty, which blanks every label inside the clone. The
            // clone's root object itself is never relabelled.
            SetGameObjectTextInHierarchy(addButton, 0, buttonText);


            PPD.PPButton addButtonScript = addButton.GetComponent<PPD.PPButton>();
            // Replacing onClick with an empty event drops every listener copied from the source
            // button, so the clone runs only listeners the caller adds afterwards.
            addButtonScript.onClick =new UnityEngine.Events.UnityEvent();

            if (rectTransFormInfo != null)
            {
                RectTransform addButtonRt = addButton.GetComponent<RectTransform>();
                if (addButtonRt == null)
                {
                    addButtonRt = addButton.AddComponent<RectTransform>();
                }
                addButtonRt.anchoredPosition = rectTransFormInfo.Value.anchoredPosition;
                addButtonRt.sizeDelta = rectTransFormInfo.Value.sizeDelta;
                addButtonRt.pivot = rectTransFormInfo.Value.pivot;
                addButtonRt.localScale = rectTransFormInfo.Value.localScale;
                // localPosition is written last, so it decides the final placement over
                // anchoredPosition. For example, the ShowList layout's (0,150,0) wins over its
                // (0,0) anchored value.
                addButtonRt.localPosition = rectTransFormInfo.Value.localPosition;
            }

            return addButton;
            
        }

        /// <summary>
        /// Only children are checked, never root itself; indent and addComment are carried down the
        /// recursion but never read.
        /// </summary>
        public static void SetGameObjectTextInHierarchy(GameObject root, int indent = 0, string text = "",string addComment ="")
        {
            if (root == null) return;

            // インデントを作成
            string indentString = new string(' ', indent * 2);

            // 子オブジェクトを再帰的に探索
            for (int i = 0; i < root.transform.GetChildCount(); i++)
            {
                if (root.transform.GetChild(i) != null && root.transform.GetChild(i).gameObject != null)
                {
                    TMPro.TMP_Text tmpTex = root.transform.GetChild(i).gameObject.GetComponent<TMPro.TMP_Text>();

                    if (tmpTex != null)
                    {
                        string beforetxt = tmpTex.m_text.Trim();
                        tmpTex.m_text = text;

                        // Recursion also continues below a text object, so labels nested inside
                        // another label are overwritten too.
                        SetGameObjectTextInHierarchy(root.transform.GetChild(i).gameObject,indent + 1, text, $"from {beforetxt} to {text}");
                    }
                    else
                    {
                        SetGameObjectTextInHierarchy(root.transform.GetChild(i).gameObject, indent + 1, text);
                    }
                }
            }
        }

    }
}
