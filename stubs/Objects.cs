// Stand-in for the Unity engine: objects, components, behaviours and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>False for null and for destroyed objects, as in Unity.</summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Only GameObjects can be destroyed in this stub: passing a component throws
        /// InvalidCastException, where Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.All<T>().ToArray();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var transform = copy is GameObject go ? go.transform : (copy as Component).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        /// <summary>An active copy with its components and children; references inside the copied tree point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? (original as Component).gameObject;
            // Copies are always made active and keep the original's name. Unity keeps the
            // original's active state and adds "(Clone)" to the name.
            Clone(root, null, map).SetActive(true);
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                                         System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var copy))
                            field.SetValue(component, copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // shares any non-Object reference, such as a list, with the original. Unity copies
                // only serialized fields and duplicates their contents.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        /// <summary>2 is Unity's "Ignore Raycast" layer.</summary>
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable messages are sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object and its descendants, active ones only.</summary>
        public T[] GetComponentsInChildren<T>() => !gameObject.activeInHierarchy ? new T[0] :
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.TryGetComponent<T>(out var component)) return component;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object, while Unity refuses with an error.
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        /// <summary>Goes on unless its wait still runs; false once finished or its object is destroyed.</summary>
        internal bool Step()
        {
            if (!owner.gameObject) return false;
            if (routine.Current is WaitForSeconds wait && Time.time < wait.until) return true;
            return routine.MoveNext();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Keeps the local values, as Unity's SetParent(parent, false).</summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            // Parent scale is ignored in both directions here, unlike Unity.
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.AngleAxis(Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg, Vector3.forward);
        }
    }
}
