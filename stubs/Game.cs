// Stand-in for the game's own types (namespace PPD) that the plugin reads, patches or copies.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

namespace PPD
{
    public class GenerateImageComponent : MonoBehaviour
    {
        // Not inlined, so that a call always reaches the method Harmony patched.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnOpen()
        {
            gameObject.SetActive(true);
        }
    }

    public class PPButton : UnityEngine.UI.Button
    {
    }

    public class ConfirmVoteComponent : MonoBehaviour
    {
        public List<WordUIContent> wordUIContents = new List<WordUIContent>();
    }

    public class WordUIContent : MonoBehaviour
    {
        public TMP_Text wordText;

        public void Init(string theme)
        {
            wordText.text = theme;
        }

        public void SetActiveView(bool isView)
        {
            gameObject.SetActive(isView);
        }
    }

    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        public static T Inst { get; internal set; }
    }

    public class GamePlaySceneManager : SingletonMonoBehaviour<GamePlaySceneManager>
    {
        internal ConfirmVoteComponent confirmVoteComponent;

        public ThemesMasterData.ThemeData SyncTheme;

        public static ConfirmVoteComponent GetConfirmVoteComponent()
        {
            return Inst.confirmVoteComponent;
        }
    }

    public class ThemesMasterData
    {
        public class ThemeData
        {
            public List<string> Themes = new List<string>();
        }
    }
}
