/*
 * Sets this object's Text to the localized value of key once LocalizationManager is ready,
 * checking again at each frame end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{

    public class LocalizedText : MonoBehaviour
    {

        public string key;

        IEnumerator Start()
        {
            while (LocalizationManager.IsInstanceExists && !LocalizationManager.instance.isReady)
            {
                yield return new WaitForEndOfFrame();
            }
            Text text = GetComponent<Text>();
            // A null or empty key leaves the text unchanged.
            if (text != null && key != null && !key.Equals(string.Empty))
            {
                text.text = LocalizationManager.instance.GetLocalizedValue(key);
            }
        }

    }

}
