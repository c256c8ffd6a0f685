/*
 * Builds an ending's closing lines from the localization table and scrolls them once up through
 * the canvas found under this object. Start hides that canvas, and ShowLines fills the text,
 * places it at startY, shows the canvas and tweens the text to endY, hiding the canvas again when
 * the tween completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Localization;
using TeltaNix.Utils;

namespace TeltaNix.ScrollingLine
{
    /// <summary>
    /// Scrolls the lines of an ending, GAME_END_LINE_{ending}_0, _1 and onwards until a key is
    /// missing, up through its canvas, and hides the canvas once they have passed.
    /// </summary>
    public class ScrollingLineController : Singleton<ScrollingLineController>
    {
        private const string LINE_FORMAT = "GAME_END_LINE_{0:D}_{1:D}";

        public Text textLines;
        public float startY = -600f;
        public float endY = 600f;
        public float duration = 20f;

        private Canvas canvas;
        private Tween tweenScroll;

        void Start()
        {
            canvas = GetComponentInChildren<Canvas>();
            if (canvas != null)
            {
                canvas.enabled = false;
            }
        }

        public void ShowLines(int index)
        {
            List<string> lines = new List<string>();
            for (int i = 0; ; i++)
            {
                string key = string.Format(LINE_FORMAT, index, i);
                string line = LocalizationManager.instance.GetLocalizedValue(key);
                // GetLocalizedValue returns the key itself when the key is missing, so the first
                // absent index ends the list: with _0 and _1 defined, ShowLines(2) shows two
                // lines.
                if (line.Equals(key))
                {
                    break;
                }
                lines.Add(line);
            }
            textLines.text = string.Join("\n", lines);
            textLines.transform.localPosition = new Vector3(0f, startY, 0f);
            canvas.enabled = true;

            if (tweenScroll != null)
            {
                // Killing the earlier tween lets a second call start again from startY without two
                // tweens moving the same text.
                tweenScroll.Kill();
            }
            tweenScroll = textLines.transform.DOLocalMoveY(endY, duration).SetEase(Ease.Linear).OnComplete(
                () => {
                    canvas.enabled = false;
                }
            );
        }
    }
}
