/*
 * Shows cnObject and hides enObject when the language is Chinese, and the reverse otherwise.
 * Without a LocalizationManager, both keep their scene state.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    public class LocalizedObject : MonoBehaviour
    {

        public GameObject enObject;
        public GameObject cnObject;

        void Start()
        {
            if (LocalizationManager.IsInstanceExists)
            {
                cnObject.SetActive(LocalizationManager.instance.isChinese);
                enObject.SetActive(!LocalizationManager.instance.isChinese);
            }
        }

    }
}
