// Stand-in for the Unity engine (the game's host, which does not run here): objects, components and
// the scripts' base classes. Plain, but it really runs the scripts; Host.cs holds the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name here; Unity appends the type in parentheses, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Host.Live())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool asset, persistent;
        /// <summary>
        /// Any string can be stored as a tag here, while Unity throws when a tag is set that is not
        /// defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        public Transform transform { get; internal set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.Register(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rt = new RectTransform { gameObject = this };
                rt.CopyFrom(transform);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Host.FillSerialized(c);
            components.Add(c);
            if (Host.Awake(this)) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var go in Host.Tree(this))
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.components.OfType<T>());
            return list.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var was = Host.Tree(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            Host.ActiveChanged(this, was);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                found |= Host.Call(c, methodName, value);
            // A missing receiver goes to the plain log here, where Unity's default option reports
            // it as an error.
            if (!found) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return Host.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; Host.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(this, routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, null); }
        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
    }

    public class Transform : Component
    {
        Vector3 pos;
        /// <summary>
        /// A plain field: setting rotation here neither turns nor moves any child, where Unity
        /// carries the whole hierarchy round with the parent's rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        [NonSerialized] Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
            }
        }
        /// <summary>World position; children are carried along when it moves.</summary>
        public Vector3 position
        {
            get { return pos; }
            set
            {
                var delta = value - pos;
                pos = value;
                foreach (var child in children) child.position += delta;
            }
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void DetachChildren() { foreach (var child in children.ToList()) child.parent = null; }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
        }
        internal void CopyFrom(Transform other)
        {
            position = other.position; rotation = other.rotation;
            var p = other.parent; other.parent = null; parent = p;
            foreach (var child in other.children.ToList()) child.parent = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect here always starts at 0,0 and spans sizeDelta, where Unity offsets it by the
        /// pivot and widens it by the anchor spread.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
}
