// Stand-in for the Unity engine's scene objects: only the members that src/ calls, plus what the start
// needs to build a scene. Each change a player would see is printed as one line naming the object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Copies the whole tree with its components' fields. References that point inside the copied
        /// tree are pointed at the copy's own objects; the rest stay shared.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<object, object>();
            // Unlike Unity, which names a clone after its original with "(Clone)" appended, the
            // copy here keeps the original's name, so printed paths of copies read the same as
            // those of the original.
            GameObject copy = original.Copy(copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && copies.TryGetValue(value, out object own))
                            field.SetValue(component, own);
                    }
                }
            }
            copy.transform.SetParent(parent);
            Engine.Added(copy);
            return copy;
        }

        /// <summary>
        /// Unity defers destruction until after the current frame's update; this stub detaches the
        /// object and marks it and its whole subtree destroyed at once, so the bool check fails
        /// right after the call.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.SetParent(null);
            obj.Kill();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Print(Path + (value ? " on" : " off"));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Itself first, then its children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component own = component.Clone();
                copy.components.Add(own);
                copies[component] = own;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform.children)
                child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal string Path => gameObject.Path;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the named IEnumerator method of this behaviour up to its first yield.</summary>
        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, methodName);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 position
        {
            // Only parent positions are summed here; Unity's world position also applies each
            // parent's rotation and scale.
            get { return (parent == null ? Vector3.zero : parent.position) + localPosition; }
            set { localPosition = value - (parent == null ? Vector3.zero : parent.position); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Unity's SetParent keeps the world position by default and changes the local one; this
        /// stub keeps localPosition, so the world position shifts with the new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    /// <summary>Only the size of a UI rectangle is used here.</summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class Animation : Component
    {
        public void Play(string animation)
        {
            Engine.Print(Path + " plays " + animation);
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string trigger)
        {
            Engine.Print(Path + " trigger " + trigger);
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private Texture texture;

        public Texture mainTexture
        {
            get { return texture; }
            set
            {
                if (texture == value)
                    return;
                texture = value;
                Engine.Print(name + " texture " + value?.name);
            }
        }
    }
}
