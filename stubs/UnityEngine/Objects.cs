// Stand-in for the Unity engine's object model: game objects, components, transforms, renderers,
// materials, colliders, the orthographic camera and audio sources, with only what the game calls.
// Scene membership, creation order, cloning and destruction are kept by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        public string name { get; set; }

        public static Object Instantiate(Object original) {
            return Engine.Clone((GameObject)original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject copy = Engine.Clone((GameObject)original, null);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj) {
            Engine.Destroy((GameObject)obj);
        }

        public static T FindObjectOfType<T>() where T : Component {
            foreach (GameObject go in Engine.objects) {
                T found = go.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }

    public enum PrimitiveType { Quad }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            Add(typeof(Transform));
            Engine.Created(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children) {
                found = found ?? child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component {
            return (T)Add(typeof(T));
        }

        Component Add(Type type) {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (components.Find(required.m_Type0.IsInstanceOfType) == null) {
                    Add(required.m_Type0);
                }
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) {
                Engine.Added((MonoBehaviour)c);
            }
            return c;
        }

        // Finds an object of the scene by its name, or by a path of names such as "FinalButtons/Again".
        public static GameObject Find(string path) {
            string[] names = path.Split('/');
            foreach (GameObject go in Engine.objects) {
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == names[i]) {
                    t = t.parent;
                    i--;
                }
                if (i < 0) {
                    return go;
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type) {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<Renderer>();
            go.AddComponent<Collider>();
            return go;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component {
            return gameObject.GetComponentInChildren<T>();
        }

        // A copy for a cloned object: fields as they are, not yet awake or started.
        internal virtual Component Copy() {
            return (Component)MemberwiseClone();
        }
    }

    // Position is in world units; parents only group objects and are not moved as a whole.
    public sealed class Transform : Component {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent {
            get { return up; }
            set {
                if (up != null) {
                    up.children.Remove(this);
                }
                up = value;
                if (up != null) {
                    up.children.Add(this);
                }
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        internal override Component Copy() {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type m_Type0;

        public RequireComponent(Type type) {
            m_Type0 = type;
        }
    }

    public sealed class Material : Object {
        public Color color = Color.white;

        public Material() {
        }

        public Material(Material source) {
            name = source.name;
            color = source.color;
        }
    }

    // Each renderer gets its own copy of its material the first time the material is asked for.
    public class Renderer : Component {
        public bool enabled = true;
        Material shared = new Material();
        bool own;

        public Material material {
            get {
                if (!own) {
                    shared = new Material(shared);
                    own = true;
                }
                return shared;
            }
            set {
                shared = value;
                own = false;
            }
        }

        internal Color color { get { return shared.color; } }

        internal override Component Copy() {
            Renderer copy = (Renderer)base.Copy();
            copy.own = false;
            return copy;
        }
    }

    public sealed class Sprite : Object {
    }

    public sealed class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public sealed class Collider : Component {
        public bool enabled = true;
    }

    // A box of one by one unit, scaled with its object.
    public class Collider2D : Component {
        public bool enabled = true;
    }

    public sealed class BoxCollider2D : Collider2D {
    }

    // Orthographic, looking along +z; the screen is pixelWidth by pixelHeight with its origin at the
    // bottom left.
    public sealed class Camera : Component {
        public float orthographicSize = 5;
        public int pixelWidth = 640;
        public int pixelHeight = 640;

        float halfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

        public Vector3 ViewportToWorldPoint(Vector3 v) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (2 * v.x - 1) * halfWidth, c.y + (2 * v.y - 1) * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x + halfWidth) / (2 * halfWidth) * pixelWidth,
                               (w.y - c.y + orthographicSize) / (2 * orthographicSize) * pixelHeight, w.z - c.z);
        }
    }

    public sealed class AudioClip : Object {
    }

    // Plays by printing the clip and its effective volume: the listener's, the source's and the shot's.
    public sealed class AudioSource : Component {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
            Engine.Print("clip: " + clip.name + " volume " + Engine.Number(AudioListener.volume * volume * volumeScale));
        }
    }
}
