// Stand-in for the Unity engine (UnityEngine core): objects, components, the hierarchy, behaviours, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o == null); }
        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) Engine.ddol.Add(g.transform.root.gameObject);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var l = new List<Object>();
            foreach (var g in Engine.objects.ToArray())
                if (g.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(g)) l.Add(g);
                    foreach (var c in g.components) if (type.IsInstanceOfType(c)) l.Add(c);
                }
            return l.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                var mb = this as MonoBehaviour;
                if (mb == null || !mb.awoken || destroyed || !go.activeInHierarchy) return;
                if (value) Engine.Activate(mb); else Engine.Deactivate(mb, false);
            }
        }
        public bool isActiveAndEnabled { get { return en && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, and searching for an unknown tag gives an empty
        /// result; Unity throws for tags that are not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives plain objects a
            // Transform and only UI objects a RectTransform.
            var t = new RectTransform(); t.go = this; components.Add(t);
            Engine.objects.Add(this);
            foreach (var ty in types) AddComponent(ty);
        }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.par == null || transform.par.go.activeInHierarchy); } }
        public void SetActive(bool v)
        {
            if (active == v) return;
            bool was = activeInHierarchy;
            active = v;
            Engine.Propagate(this, was);
        }
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type t) { foreach (var c in components) if (t.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { foreach (var c in components) if (c is T x) return x; return default(T); }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T x) l.Add(x); return l.ToArray(); }
        internal void Collect<T>(List<T> l, bool inactive, Type t)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in components) if (c is T x && (t == null || t.IsInstanceOfType(c))) l.Add(x);
            foreach (var ch in transform.children.ToArray()) ch.go.Collect(l, inactive, t);
        }
        public Component GetComponentInChildren(Type t) { var l = new List<Component>(); Collect(l, false, t); return l.Count > 0 ? l[0] : null; }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, null); return l.ToArray(); }
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
        public Vector3 position
        {
            // World position is just the sum of the local positions up the parent chain; Unity
            // also applies each parent's rotation and scale.
            get { return par == null ? localPosition : par.position + localPosition; }
            set { localPosition = par == null ? value : value - par.position; }
        }
        public Vector3 eulerAngles
        {
            // Angles are simply added up the chain, unlike Unity, which composes rotations as
            // quaternions, so the two agree only when at most one axis turns.
            get { return par == null ? localEulerAngles : par.eulerAngles + localEulerAngles; }
            set { localEulerAngles = par == null ? value : value - par.eulerAngles; }
        }
        public Transform parent { get { return par; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = go.activeInHierarchy;
            Vector3 wp = position, we = eulerAngles;
            if (par != null) Engine.RemoveRef(par.children, this);
            par = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = wp; eulerAngles = we; }
            Engine.Propagate(go, was);
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
        /// <summary>
        /// Adds the angles to the local Euler values; Unity rotates about the object's own axes,
        /// which gives the same result only for a single-axis turn.
        /// </summary>
        public void Rotate(float x, float y, float z) { localEulerAngles = new Vector3(localEulerAngles.x + x, localEulerAngles.y + y, localEulerAngles.z + z); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        internal virtual void CopyFrom(Transform s) { localPosition = s.localPosition; localScale = s.localScale; localEulerAngles = s.localEulerAngles; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 offsetMin
        {
            // Both offsets ignore the anchors, so they match Unity only when anchorMin equals
            // anchorMax; Unity measures them from the anchor corners.
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set { var d = value - offsetMin; sizeDelta = sizeDelta - d; anchoredPosition = anchoredPosition + new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y)); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set { var d = value - offsetMax; sizeDelta = sizeDelta + d; anchoredPosition = anchoredPosition + new Vector2(d.x * pivot.x, d.y * pivot.y); }
        }
        /// <summary>
        /// The size comes from sizeDelta alone; Unity also adds the parent's size times anchorMax
        /// minus anchorMin when the anchors are apart.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            var r = s as RectTransform;
            if (r != null) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal double until;
        internal int frame;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
