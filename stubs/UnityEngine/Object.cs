// Stand-in for the Unity engine: objects, components and the fake null of destroyed objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool Dead => false;

        public static bool operator ==(Object a, Object b)
        {
            bool na = (object)a == null || a.Dead, nb = (object)b == null || b.Dead;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only GameObjects copy here; a component fails the cast, unlike Unity, which clones its
        /// GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Clone(null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            ((GameObject)(Object)copy).transform.position = position;
            ((GameObject)(Object)copy).transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removal is immediate and a component fails the cast, unlike Unity, which destroys after
        /// the frame's Update and can destroy single components.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Leave(true);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal bool inScene = true, destroyed;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        internal override bool Dead => destroyed;
        internal bool Live => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.Live);

        public void SetActive(bool value)
        {
            // Activating calls no OnEnable here, unlike Unity, which calls it on each enabled
            // script.
            if (!value && Live)
                foreach (MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour>()) Engine.Call(b, "OnDisable");
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.Live && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.Live && g.tag == tag).ToArray();

        internal void Leave(bool destroy)
        {
            inScene = false;
            destroyed |= destroy;
            Engine.scene.Remove(this);
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Leave(destroy);
            if (destroy && transform.parent != null)
                transform.parent.children.Remove(transform);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
                copy.components.Add(c.Copy(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Collect<T>(List<T> found)
        {
            if (!activeSelf) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.destroyed;

        public bool CompareTag(string value) => gameObject.tag == value;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            T found = default;
            for (Transform t = transform; t != null && found == null; t = t.parent)
                found = t.GetComponent<T>();
            return found;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            gameObject.Collect(found);
            return found.ToArray();
        }

        internal virtual Component Copy(GameObject owner)
        {
            // References to objects inside the copied hierarchy still point at the originals,
            // unlike Unity, which remaps them to the copies.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }
}
