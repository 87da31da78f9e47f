// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, RectTransform,
// Behaviour, MonoBehaviour, coroutines): a plain replacement that behaves as Unity does for the members
// the game's scripts call. It is not the Unity engine; Host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Gives the bare name; Unity's Object.ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Instantiate(original); }

        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.Root().dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool dontDestroy;
        bool active = true;
        readonly RectTransform rectTransform;

        /// <summary>
        /// The default name here is "GameObject", where Unity's parameterless constructor names the
        /// object "New Game Object".
        /// </summary>
        public GameObject() : this("GameObject") { }

        public GameObject(string name) : this(name, null) { }

        internal GameObject(string name, GameObject parent)
        {
            this.name = name;
            // Every object made here gets a RectTransform as its first component, where Unity
            // gives an object made this way a plain Transform.
            rectTransform = new RectTransform();
            rectTransform.go = this;
            components.Add(rectTransform);
            if (parent != null)
            {
                rectTransform.parentTransform = parent.transform;
                parent.transform.children.Add(rectTransform);
            }
            else
            {
                isPrefab = Host.makingPrefab;
                if (!isPrefab) Host.roots.Add(this);
            }
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return rectTransform; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal GameObject Root()
        {
            Transform t = transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal bool InScene { get { return !destroyed && !Root().isPrefab; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && InScene && Host.building == 0)
            {
                if (value) Host.Wake(this); else Host.Sleep(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour && InScene && Host.building == 0 && activeInHierarchy) Host.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type || c.GetType().FullName == type);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// Matches the whole name only. Unity also reads a name that contains a slash as a path
        /// down the hierarchy, and such a name never matches here.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component GetComponent(string type) { return go.GetComponent(type); }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity's default form of this call, which
        /// returns components only from active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain stored value that is not derived from the parent chain, so moving a parent
        /// leaves its children in place, unlike Unity's world-space position.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!go.destroyed) Host.roots.Add(go);
        }

        IList Siblings()
        {
            if (parentTransform != null) return parentTransform.children;
            return Host.roots;
        }

        public int GetSiblingIndex()
        {
            return parentTransform != null ? parentTransform.children.IndexOf(this) : Host.roots.IndexOf(go);
        }

        public void SetSiblingIndex(int index)
        {
            IList siblings = Siblings();
            object self = parentTransform != null ? (object)this : go;
            siblings.Remove(self);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), self);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return anchoredPosition3D; }
            set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        }

        /// <summary>
        /// Always centred on the origin with sizeDelta as its size, as if the pivot were in the
        /// middle and the anchors met, where Unity derives rect from pivot and anchors; sizeDelta
        /// (100, 40) gives Rect(-50, -20, 100, 40).
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go.InScene && Host.building == 0 && go.activeInHierarchy)
                {
                    if (value) Host.Wake(go); else Host.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledState;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Host.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)method.Invoke(this, args));
        }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, Time.time + time)); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal Coroutine waitingFor;
        internal bool done;
    }
}
