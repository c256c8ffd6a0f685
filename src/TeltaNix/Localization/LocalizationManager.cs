using System.Collections.Generic;
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    /// <summary>
    /// Loads the table of the system's language (cn for any Chinese, else en) from
    /// Resources/Localization, one KEY=value a line, and gives the fonts and sizes set per language.
    /// </summary>
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        // Indexed by LocalizedFont.TextType and LocalizedFont.FontSize.
        public Font[] fontsEN;
        public Font[] fontsCN;
        public int[] fontSizesEN;
        public int[] fontSizesCN;

        public bool isReady { get; private set; }
        public bool isChinese { get; private set; }

        private Dictionary<string, string> table = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();
            SystemLanguage language = Application.systemLanguage;
            isChinese = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;

            TextAsset asset = Resources.Load<TextAsset>("Localization/" + (isChinese ? "cn" : "en"));
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        table[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
                    }
                }
            }
            isReady = true;
        }

        /// <summary>
        /// A missing key gives back the key itself.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string value;
            return table.TryGetValue(key, out value) ? value : key;
        }

        public Font GetLocalizedFont(LocalizedFont.TextType textType, LocalizedFont.LocalizedFontType fontType)
        {
            return (UseChinese(fontType) ? fontsCN : fontsEN)[(int)textType];
        }

        public int GetFontSize(LocalizedFont.FontSize fontSize, LocalizedFont.LocalizedFontType fontType)
        {
            return (UseChinese(fontType) ? fontSizesCN : fontSizesEN)[(int)fontSize];
        }

        // RELATED follows the current language; EN and CN force one.
        private bool UseChinese(LocalizedFont.LocalizedFontType fontType)
        {
            return fontType == LocalizedFont.LocalizedFontType.RELATED ? isChinese : fontType == LocalizedFont.LocalizedFontType.CN;
        }
    }
}
