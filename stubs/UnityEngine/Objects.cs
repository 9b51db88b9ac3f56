// Stands in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, Coroutine, the yield instructions and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        // Copies the whole hierarchy with every field; fields that point into it point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            foreach(Object o in map.Values)
            {
                for(Type t = o.GetType(); t != null; t = t.BaseType)
                {
                    foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if(f.GetValue(o) is Object v && map.TryGetValue(v, out Object n)) f.SetValue(o, n);
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach(Component c in map.Values.OfType<Component>()) Engine.Added(c);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = (GameObject)o.MemberwiseClone();
            g.prefab = false;
            g.components = new List<Component>();
            map[o] = g;
            foreach(Component c in o.components)
            {
                // MemberwiseClone leaves every field that is not a scene object shared between
                // original and copy, such as a list, array or event, unless Cloned replaces it. It
                // also copies private fields that are not serialized. Unity instead copies
                // serialized fields by value and leaves the others at their initial values.
                var k = (Component)c.MemberwiseClone();
                k.awoken = k.started = k.live = false;
                k.Cloned();
                g.components.Add(k);
                map[c] = k;
            }
            g.transform = (Transform)map[o.transform];
            g.transform.children = new List<Transform>();
            g.transform.parentTransform = parent;
            parent?.children.Add(g.transform);
            Engine.objects.Add(g);
            foreach(Transform child in o.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if(t > 0) Engine.Run(null, Engine.After(t, () => Destroy(obj)));
            else Engine.pendingDestroys.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        // A RectTransform among the types becomes the object's transform.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach(Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if(!was && activeInHierarchy) Engine.Activate(this);
            else if(was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if(GetComponent(r.type) == null) AddComponent(r.type);
            }
            return Attach((Component)Activator.CreateInstance(type, true));
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Searches inactive objects too, unlike Unity, whose default overload only returns
        /// components found on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for(Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if(c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// Searches inactive children too, unlike Unity's default overload, which skips inactive
        /// GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            foreach(Transform child in transform.children)
            {
                if(c == null) c = child.gameObject.GetComponentInChildren<T>();
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started, live;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        // Gives a copy made by Instantiate its own copies of the lists and events it changes.
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if(value && awoken && !live && gameObject.activeInHierarchy) Engine.Wake(this);
                else if(!value && live) Engine.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal Component owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if(parent != null) p = parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if(worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Reads and writes localPosition directly, whereas in Unity anchoredPosition is
            // measured from the anchor reference point, so the two agree only in some anchor
            // layouts.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>
    /// Has no effect in this stub, since Instantiate copies every field whether or not it is
    /// marked.
    /// </summary>
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }
}
