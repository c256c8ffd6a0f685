/*
 * Applies a localized font and font size to UI Text components once LocalizationManager reports
 * ready. The font is chosen by textType and localizeFontType, and the size by fontSize and
 * localizeFontType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    public class LocalizedFont : MonoBehaviour
    {

        public enum TextType
        {
            TITLE,
            CONTENT
        }

        public enum LocalizedFontType
        {
            RELATED,
            EN,
            CN
        }

        public enum FontSize
        {
            TITLE,
            BUTTON,
            TEXT_SMALL,
            TEXT_NORMAL,
            TEXT_BIG,
            SUPER
        }

        /// <summary>
        /// When true, every Text under this GameObject, including its own and those on inactive
        /// children, is changed; otherwise only the Text on this object is changed.
        /// </summary>
        public bool affectChildren;

        public LocalizedFontType localizeFontType = LocalizedFontType.RELATED;
        public TextType textType = TextType.TITLE;
        public FontSize fontSize = FontSize.TEXT_NORMAL;

        IEnumerator Start()
        {
            // Polls once per frame end until the manager is ready. If no instance exists, the loop
            // ends at once.
            while (LocalizationManager.IsInstanceExists && !LocalizationManager.instance.isReady)
            {
                yield return new WaitForEndOfFrame();
            }

            UnityEngine.Font font = LocalizationManager.instance.GetLocalizedFont(textType, localizeFontType);
            if (affectChildren)
            {
                Text[] texts = gameObject.GetComponentsInChildren<Text>(true);
                foreach (Text text in texts)
                {
                    text.font = font;
                    text.fontSize = LocalizationManager.instance.GetFontSize(fontSize, localizeFontType);
                }
            }
            else
            {
                Text text = GetComponent<Text>();
                // An object without a Text component is left untouched.
                if (text != null)
                {
                    text.font = font;
                    text.fontSize = LocalizationManager.instance.GetFontSize(fontSize, localizeFontType);
                }
            }
        }
    }
}
