using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TeltaNix.Manager
{
    /// <summary>
    /// A loading screen that loads a scene asynchronously, follows the load's progress with its tip
    /// beside it, and goes away when the scene is loaded.
    /// </summary>
    public class LoadingScreenSceneManager : MonoBehaviour
    {
        public float progress { get; private set; }

        public static void LoadScene(string sceneName, string tip)
        {
            GameObject screen = new GameObject("LoadingScreen");
            screen.AddComponent<Canvas>();
            screen.AddComponent<Text>().text = tip;
            LoadingScreenSceneManager manager = screen.AddComponent<LoadingScreenSceneManager>();
            manager.StartCoroutine(manager.Load(sceneName));
        }

        private IEnumerator Load(string sceneName)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
            {
                progress = operation.progress;
                yield return null;
            }
            progress = 1f;
            Destroy(gameObject);
        }
    }
}
