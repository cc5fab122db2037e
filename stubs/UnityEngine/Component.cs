// Stand-in for Unity's Component, Behaviour, MonoBehaviour and Transform (stubs/UnityEngine): hierarchy and positions in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? "" : go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Animation animation { get { return go.GetComponent<Animation>(); } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string method) { go.SendMessage(method); }
        public void SendMessage(string method, SendMessageOptions o) { go.SendMessage(method, o); }
        public void SendMessage(string method, object value, SendMessageOptions o) { go.SendMessage(method, value, o); }
        public void BroadcastMessage(string method, object value, SendMessageOptions o) { go.BroadcastMessage(method, value, o); }
    }

    public class Behaviour : Component
    {
        internal bool enabledF = true, awoken, started;
        public bool enabled
        {
            get { return enabledF; }
            set
            {
                if (enabledF == value) return;
                enabledF = value;
                if (awoken && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledF && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { mb = this, method = method, due = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string method, float time, float rate) { Engine.invokes.Add(new Engine.Invocation { mb = this, method = method, due = Time.time + time, rate = rate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.mb == (object)this); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.mb == (object)this && i.method == method); }
        public bool IsInvoking() { return Engine.invokes.Any(i => i.mb == (object)this); }
        public bool IsInvoking(string method) { return Engine.invokes.Any(i => i.mb == (object)this && i.method == method); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            var m = Engine.Method(GetType(), method);
            if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            var e = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return e == null ? null : Engine.StartCoroutine(this, e, method);
        }
        public void StopCoroutine(string method) { Engine.StopCoroutines(this, c => c.method == method); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.stack.Count > 0 && c.stack[0] == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentF;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentF; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)parentF) return;
            Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            if (parentF != null) parentF.children.Remove(this);
            parentF = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go, !was);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 position
        {
            get { return parentF == null ? localPosition : parentF.position + parentF.rotation * Vector3.Scale(parentF.lossyScale, localPosition); }
            set
            {
                if (parentF == null) { localPosition = value; return; }
                var v = Quaternion.Inverse(parentF.rotation) * (value - parentF.position); var s = parentF.lossyScale;
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }
        public Quaternion rotation
        {
            get { return parentF == null ? localRotation : parentF.rotation * localRotation; }
            set { localRotation = parentF == null ? value : Quaternion.Inverse(parentF.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentF == null ? localScale : Vector3.Scale(parentF.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Vector3 target) { var d = target - position; if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d); }
        public void LookAt(Transform target) { LookAt(target.position); }

        public Transform root { get { var t = this; while (t.parentF != null) t = t.parentF; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.parent = null; }

        /// <summary>Child by name or path "a/b"; a blank object makes the children it lacks (DESIGN.md).</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                var c = t.children.FirstOrDefault(x => x.name == part);
                // In Unity a missing child gives null; in this stub a blank object instead gets a
                // new child named after the missing part, so the lookup goes on down the path.
                if (c == null && t.go.blank) c = Engine.BlankChild(t.go, part).transform;
                if (c == null) return null;
                t = c;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }
}
