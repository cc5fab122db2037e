// Stand-in for Unity's Object and GameObject (stubs/UnityEngine): plain objects in memory; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return id; }
        internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (!Dead(o)) Engine.DestroyLater(o, t); }
        public static void DestroyImmediate(Object o) { if (!Dead(o)) Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }
        public static Object Instantiate(Object o) { return Engine.Clone(o, null); }
        public static Object Instantiate(Object o, Vector3 position, Quaternion rotation)
        {
            var c = Engine.Clone(o, null);
            var t = (c as GameObject)?.transform ?? (c as Component)?.transform;
            if (t) { t.position = position; t.rotation = rotation; }
            return c;
        }
        public static T Instantiate<T>(T o) where T : Object { return (T)Instantiate((Object)o); }
        public static Object[] FindObjectsOfType(Type t)
        {
            var gos = Engine.SceneObjects().Where(g => g.activeInHierarchy);
            if (t == typeof(GameObject)) return gos.ToArray();
            return gos.SelectMany(g => g.comps).Where(c => t.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToArray();
        }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfF = true, keep;
        internal bool blank;   // stands for scene/prefab content (DESIGN.md): lookups make what they ask for
        internal bool asset;   // a prefab template from Resources.Load: not in the scene
        internal bool prefab;  // a prefab template or a copy of one: its parts point only at its own parts
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.go = this;
            comps.Add(t);
            Engine.all.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var c in components) AddComponent(c); }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        internal bool InScene { get { return !transform.root.gameObject.asset; } }
        public bool activeSelf { get { return activeSelfF; } }
        public bool activeInHierarchy { get { var p = transform.parent; return activeSelfF && (p == null ? !asset : p.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfF == value) return;
            bool was = activeInHierarchy;
            activeSelfF = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public Component AddComponent(Type t) { return Engine.Add(this, t); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type t)
        {
            foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
            // Unity's GetComponent only finds and never adds. Here a blank object that lacks the
            // asked-for concrete component adds it, unless the scripts add that type themselves
            // with AddComponent.
            return blank && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !Engine.AddedByScripts(t) ? AddComponent(t) : null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in transform.children.ToArray())
                foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
        }
        Component GetComponentInChildren(Type t)
        {
            var c = Tree(false).SelectMany(g => g.comps).FirstOrDefault(t.IsInstanceOfType);
            // On a blank object a miss falls through to GetComponent, so the component may be
            // added to this object itself, which Unity's GetComponentInChildren never does.
            return c ?? (blank ? GetComponent(t) : null);
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.comps.OfType<T>().FirstOrDefault(); if (c != null) return c; }
            return default(T);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in Tree(false).ToArray()) any |= Engine.Send(g, method, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var roots = Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList();
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var r = roots.FirstOrDefault(g => g.name == parts[0]);
                var t = r == null ? null : r.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return roots.SelectMany(g => g.Tree(false)).FirstOrDefault(g => g.name == name);
        }
        /// <summary>
        /// Any tag string is searched here, so a tag that is not defined gives null, unlike Unity,
        /// which throws for such a tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
    }
}
