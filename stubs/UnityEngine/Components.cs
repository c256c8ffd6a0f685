// Stand-in for Unity's built-in components and services (not Unity itself): physics by boxes,
// audio and animator state without sound or animation, materials, canvases, textures, resources,
// JSON, the application's settings and the log.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    /// <summary>An axis-aligned box around the object's position, which Physics.Raycast can hit.</summary>
    public class Collider : Behaviour {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component {
        public bool isKinematic;
    }

    public static class Physics {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled)) {
                Vector3 min = c.transform.position + c.center - c.size * 0.5f, max = min + c.size;
                float near = 0f, far = maxDistance;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
                    || !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
                    || !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) continue;
                if (!found || near < hitInfo.distance) {
                    hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
                    found = true;
                }
            }
            return found;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far) {
            if (Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>Looks along +z from its position; one screen pixel is one world unit.</summary>
    public class Camera : Behaviour {
        /// <summary>
        /// This takes the first enabled camera of any kind, whereas Unity's Camera.main is the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
        public Ray ScreenPointToRay(Vector3 position) {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f));
        }
    }

    public static class Input {
        public static Vector3 mousePosition { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>
        /// Here the one-shot object is never destroyed and stays isPlaying, whereas Unity's
        /// PlayClipAtPoint removes its object once the clip has played.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored and read back here, whereas Unity's Animator only keeps the
        /// parameters its controller defines and warns on any other name.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    /// <summary>A material holds the float properties of its shader, named when it is made.</summary>
    public class Material : Object {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(params string[] properties) { foreach (string p in properties) floats[p] = 0f; }
        public bool HasProperty(string name) { return floats.ContainsKey(name); }
        public void SetFloat(string name, float value) { if (HasProperty(name)) floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
    }

    public class Renderer : Component {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Texture : Object {
        public int width, height;
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG's header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data) {
            // Data without the PNG signature's letters gives false here, whereas Unity's LoadImage
            // also reads JPG data.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y) };
        }
    }

    public class Font : Object {
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Loads from the Resources folder beside the binaries; only TextAssets are read.</summary>
    public static class Resources {
        public static T Load<T>(string path) where T : Object {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    /// <summary>Like Unity's, it reads and writes public fields only.</summary>
    public static class JsonUtility {
        public static string ToJson(object obj) {
            return JsonSerializer.Serialize(obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).ToDictionary(f => f.Name, f => f.GetValue(obj)));
        }

        public static T FromJson<T>(string json) {
            object obj = Activator.CreateInstance(typeof(T));
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
                    FieldInfo field = typeof(T).GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (field != null) field.SetValue(obj, p.Value.Deserialize(field.FieldType));
                }
            }
            return (T)obj;
        }
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");
        /// <summary>
        /// Both properties can be set here, and the language is English unless a caller changes it,
        /// whereas Unity's are read-only and report the device's folder and language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }
}
