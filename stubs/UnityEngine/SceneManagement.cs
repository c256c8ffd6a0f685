// Stand-in for Unity's scene loading: there are no scene files; a load only finishes over a few
// frames and then names the active scene.
using System.Collections.Generic;

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        static Scene active = new Scene { name = "Entry" };
        static readonly Dictionary<AsyncOperation, string> loading = new Dictionary<AsyncOperation, string>();

        static SceneManager() {
            Engine.Ticked += Tick;
            Engine.Resetting += () => { loading.Clear(); active = new Scene { name = "Entry" }; };
        }

        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName) {
            AsyncOperation op = new AsyncOperation();
            loading[op] = sceneName;
            return op;
        }

        // Each frame a load gets a quarter further; when it is whole its scene becomes the active one.
        static void Tick() {
            foreach (KeyValuePair<AsyncOperation, string> load in new List<KeyValuePair<AsyncOperation, string>>(loading)) {
                load.Key.progress += 0.25f;
                if (load.Key.progress < 1f) continue;
                loading.Remove(load.Key);
                active = new Scene { name = load.Value };
                load.Key.isDone = true;
            }
        }
    }
}
