// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.EventSystems): the state of each widget,
// nothing drawn.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour {
        public bool interactable = true;
    }

    public class InputField : MonoBehaviour {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems {
    public class BaseEventData { }
}
