// Stand-in for the Unity player loop (stubs/UnityEngine): object registry, life cycle, frames, coroutines, Destroy, Instantiate, blank content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the start (stubs/Player) drives: frames, scene loading, the log.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static string levelToLoad;

        /// <summary>Builds a scene's content when Application.LoadLevel asks (set by the start).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Every Debug line ("Log: ...", "Warning: ...", "Error: ..."); the start prints them.</summary>
        public static Action<LogType, string> LogHandler = (t, s) => Console.Error.WriteLine(t + ": " + s);

        internal class Invocation { public MonoBehaviour mb; public string method; public float due, rate; }

        internal static IEnumerable<GameObject> SceneObjects() { return all.Where(g => g.InScene).ToList(); }
        public static GameObject[] Roots() { return SceneObjects().Where(g => g.transform.parent == null).ToArray(); }

        /// <summary>Makes a blank object (DESIGN.md): it stands for scene content and answers lookups.</summary>
        // a script with no parameterless constructor (SingleFish) is made as Unity does, without one
        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
        }
        public static GameObject Blank(string name) { return new GameObject(name) { blank = true }; }
        internal static GameObject BlankChild(GameObject parent, string name)
        {
            var g = new GameObject(name) { blank = true };
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        /// <summary>Builds scene content: adds each script to its (inactive, blank) object, fills their fields once all are there, then activates them (Awake/OnEnable) but the hidden ones.</summary>
        public static void MakeScene(IList<KeyValuePair<GameObject, Type>> parts, ICollection<GameObject> hidden)
        {
            var comps = parts.Select(p => Add(p.Key, p.Value, false)).ToList();
            foreach (var c in comps) Fill(c, c, 0);
            foreach (var g in parts.Select(p => p.Key).Distinct()) if (!hidden.Contains(g)) g.SetActive(true);
        }

        /// <summary>Forgets the running game: every object (DontDestroyOnLoad ones too), the clock, invokes, coroutines, the loaded level.</summary>
        public static void Reset()
        {
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            all.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); filling.Clear(); held.Clear(); adding = 0;
            levelToLoad = null;
            Application.loadedLevelName = null; Application.openedUrls.Clear();
            Time.Reset();
            Resources.Reset();
            PlayerPrefs.file = null; PlayerPrefs.Reload();
            Random.Reset();
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            var key = t.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }
        internal static bool Call(Component c, string name, object arg = null, bool coroutine = true)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                var pt = ps.Length == 0 ? null : ps[0].ParameterType;
                if (pt != null && !pt.IsInstanceOfType(arg)) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                var r = m.Invoke(c, pt == null ? null : new[] { arg });
                if (coroutine && r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, null);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            return true;
        }
        internal static bool Send(GameObject g, string method, object value)
        {
            if (!g.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in g.comps.OfType<MonoBehaviour>().ToArray()) any |= Call(c, method, value);
            return any;
        }
        /// <summary>Sends a message to every MonoBehaviour of the scene (OnApplicationQuit, OnApplicationPause...).</summary>
        public static void SendToAll(string method, object value = null)
        {
            foreach (var b in behaviours.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed && b.go.activeInHierarchy) Call(b, method, value);
        }
        /// <summary>Calls OnGUI of every active MonoBehaviour with Event.current set to e.</summary>
        public static void GUIEvent(Event e)
        {
            Event.current = e;
            foreach (var b in behaviours.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed && b.isActiveAndEnabled) Call(b, "OnGUI");
            Event.current = null;
        }

        // ---- life cycle ----
        internal static Component Add(GameObject g, Type t, bool fill = true)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.comps.All(c => !r.m_Type0.IsInstanceOfType(c))) Add(g, r.m_Type0);
            var comp = (Component)New(t);
            comp.go = g;
            g.comps.Add(comp);
            adding++;
            try { if (fill) Fill(comp, comp, 0); } finally { adding--; }
            // parts made while filling another wake after it, as a prefab's parts wake parent first
            if (adding > 0) { held.Add(comp); return comp; }
            var woken = new List<Component> { comp };
            woken.AddRange(held); held.Clear();
            foreach (var c in woken) if (c.go.activeInHierarchy) Awaken(c);
            return comp;
        }
        static int adding;
        static readonly List<Component> held = new List<Component>();
        static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; behaviours.Add(b); Call(b, "Awake"); }
            if (b.enabledF && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (nowActive) { foreach (var o in g.Tree(false).ToArray()) foreach (var c in o.comps.ToArray()) if (o.activeInHierarchy) Awaken(c); }
            else Disable(g);
        }
        static void Disable(GameObject o)
        {
            foreach (var b in o.comps.OfType<Behaviour>().ToArray())
            {
                if (b.awoken && b.enabledF) Call(b, "OnDisable");
                StopCoroutines(b as MonoBehaviour, c => true);
            }
            foreach (var ch in o.transform.children.ToArray()) if (ch.gameObject.activeSelfF) Disable(ch.gameObject);
        }

        /// <summary>Runs one frame of dt seconds (unscaled) on the clock.</summary>
        public static void Frame(float dt)
        {
            // Unity's player loop also runs FixedUpdate on a fixed time step and calls OnGUI every
            // frame. A frame here calls neither. It runs only Start, Update, due Invoke targets,
            // coroutines, LateUpdate and the deferred work of EndOfFrame, and OnGUI runs only
            // through GUIEvent.
            WWW.WaitAll();
            Time.Advance(dt);
            for (int round = 0; round < 10; round++)
            {
                var todo = behaviours.Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToList();
                if (todo.Count == 0) break;
                foreach (var b in todo) if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in behaviours.ToArray()) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update", null, false);
            foreach (var i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
                Call(i.mb, i.method, null, false);
            }
            RunCoroutines(false);
            foreach (var b in behaviours.ToArray()) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate", null, false);
            RunCoroutines(true);
            EndOfFrame();
        }

        /// <summary>Runs the deferred Destroy calls and a pending LoadLevel (also used by the start after input).</summary>
        public static void EndOfFrame()
        {
            var due = doomed.Where(d => d.Value <= Time.time).ToList();
            doomed.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) if (!d.Key.destroyed) DestroyNow(d.Key);
            if (levelToLoad == null) return;
            var level = levelToLoad;
            levelToLoad = null;
            foreach (var r in Roots()) if (!r.keep) DestroyNow(r);
            Application.loadedLevelName = level;
            if (SceneBuilder != null) SceneBuilder(level);
        }

        internal static void DestroyLater(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            var g = o as GameObject;
            if (g != null)
            {
                foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.comps.ToArray().Reverse()) if (!(c is Transform)) DestroyNow(c);
                if (g.transform.parentF != null) g.transform.parentF.children.Remove(g.transform);
                g.transform.parentF = null;
                g.transform.destroyed = true;
                all.Remove(g);
            }
            var b = o as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.enabledF && b.go.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
                behaviours.Remove(b);
                StopCoroutines(b as MonoBehaviour, c => true);
                invokes.RemoveAll(i => i.mb == (object)b);
            }
            var comp = o as Component;
            if (comp != null && !(comp is Transform)) comp.go.comps.Remove(comp);
            o.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (!mb.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = mb, method = method };
            c.stack.Add(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            if (mb == null) return;
            foreach (var c in coroutines.Where(c => c.owner == (object)mb && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                var w = c.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : !(w is WaitForEndOfFrame) && Time.frameCount > c.frame
                      && (w is WaitForSeconds ? Time.time >= c.until : w is WWW ? ((WWW)w).isDone : !(w is Coroutine) || ((Coroutine)w).done);
                if (ready) Step(c);
            }
        }
        static void Step(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                var e = c.stack[c.stack.Count - 1];
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.RemoveAt(c.stack.Count - 1); continue; }
                var y = e.Current;
                if (y is IEnumerator) { c.stack.Add((IEnumerator)y); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
                if (y is Coroutine && ((Coroutine)y).done) continue;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object o, Transform parent)
        {
            var src = o as GameObject ?? (o as Component)?.gameObject;
            if (src == null) return o.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else { copy.transform.localPosition = src.transform.position; copy.transform.localRotation = src.transform.rotation; }
            foreach (var kv in map.ToArray())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map, 0);
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return map[o];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { activeSelfF = src.activeSelfF, blank = src.blank, prefab = src.prefab, tag = src.tag, layer = src.layer };
            map[src] = g;
            map[src.transform] = g.transform;
            var t = g.transform; var s = src.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                n.go = g;
                if (c is Behaviour) ((Behaviour)n).enabledF = ((Behaviour)c).enabledF;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var ch in s.children)
            {
                var cg = CopyTree(ch.gameObject, map);
                cg.transform.parentF = t;
                t.children.Add(cg.transform);
            }
            return g;
        }
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
        }
        static void CopyFields(object from, object to, Type t, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(t)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }
        static object CopyValue(object v, Type ft, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var u = v as Object;
            if (u != null) { Object m; return map.TryGetValue(u, out m) ? m : v; }
            if (v is string || v.GetType().IsValueType) return v;
            if (v is Array)
            {
                var a = (Array)v; var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), null, map, depth + 1), i);
                return r;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in (IList)v) r.Add(CopyValue(x, null, map, depth + 1));
                return r;
            }
            // Nested serializable classes are copied only while depth is below 7 here, while
            // Unity's serializer allows a depth of 10. Past that limit a field gets null here, and
            // an array or list element keeps the source's own instance.
            if (IsSerializableClass(v.GetType()) && depth < 7)
            {
                var r = Activator.CreateInstance(v.GetType());
                CopyFields(v, r, v.GetType(), map, depth + 1);
                return r;
            }
            return ft == null ? v : null;
        }

        // ---- blank content (DESIGN.md) ----
        static readonly List<Component> filling = new List<Component>();
        /// <summary>
        /// Unity leaves an unassigned object reference in a script's serialized field null. On a
        /// blank object this stub fills such a field with a made-up child, component or asset from
        /// BlankValue. It does not do so when the field is marked HideInInspector, when the scripts
        /// write it themselves, or when six hosts are already being filled.
        /// </summary>
        static void Fill(object target, Component host, int depth)
        {
            var g = host.go;
            if (target == host) filling.Add(host);
            try
            {
                foreach (var f in SerializedFields(target.GetType()))
                {
                    var cur = f.GetValue(target);
                    if (cur is Object) { if ((Object)cur) continue; cur = null; }   // a destroyed object counts as empty
                    if (cur != null) { if (IsSerializableClass(cur.GetType()) && depth < 7) Fill(cur, host, depth + 1); continue; }
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType && !ft.IsAbstract) v = Activator.CreateInstance(ft);
                    else if (ft == typeof(AnimationCurve)) v = g.blank ? new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)) : new AnimationCurve();
                    else if (IsSerializableClass(ft) && depth < 7) { v = Activator.CreateInstance(ft); Fill(v, host, depth + 1); }
                    else if (typeof(Object).IsAssignableFrom(ft) && g.blank && filling.Count < 6 && !f.IsDefined(typeof(HideInInspector), true) && !Written(f))
                        v = BlankValue(g, f.Name, ft);
                    if (v != null) f.SetValue(target, v);
                }
            }
            finally { if (target == host) filling.Remove(host); }
        }
        /// <summary>A field the scripts assign themselves (outside constructors) is a slot the scene leaves empty.</summary>
        static bool Written(FieldInfo f)
        {
            var asm = f.DeclaringType.Assembly;
            return WrittenIn(asm).Contains(f) || AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Assembly-CSharp" && a != asm).Any(a => WrittenIn(a).Contains(f));
        }
        static readonly Dictionary<Assembly, HashSet<FieldInfo>> written = new Dictionary<Assembly, HashSet<FieldInfo>>();
        static HashSet<FieldInfo> WrittenIn(Assembly asm)
        {
            HashSet<FieldInfo> set;
            if (written.TryGetValue(asm, out set)) return set;
            set = written[asm] = new HashSet<FieldInfo>();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Type[] types;
            try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            foreach (var t in types)
                foreach (var m in t.GetMethods(all))
                {
                    var il = m.GetMethodBody()?.GetILAsByteArray();
                    if (il == null) continue;
                    for (int i = 0; i + 4 < il.Length; i++)
                    {
                        if (il[i] != 0x7D || il[i + 4] != 0x04) continue;   // stfld with a field token
                        try { set.Add(m.Module.ResolveField(BitConverter.ToInt32(il, i + 1), t.IsGenericType ? t.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null)); }
                        catch (Exception) { }
                    }
                }
            return set;
        }
        /// <summary>A game script the scripts add themselves (AddComponent&lt;T&gt;) is not content a lookup on blank content makes.</summary>
        internal static bool AddedByScripts(Type t)
        {
            if (t.Assembly.GetName().Name != "Assembly-CSharp") return false;
            if (addedTypes == null)
            {
                addedTypes = new HashSet<Type>();
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var m in t.Assembly.GetTypes().SelectMany(x => x.GetMethods(all).Cast<MethodBase>().Concat(x.GetConstructors(all))))
                {
                    var il = m.GetMethodBody()?.GetILAsByteArray();
                    if (il == null) continue;
                    for (int i = 0; i + 4 < il.Length; i++)
                    {
                        if ((il[i] != 0x28 && il[i] != 0x6F) || il[i + 4] != 0x2B) continue;   // call/callvirt of a generic method instance
                        try
                        {
                            var called = m.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null);
                            if (called.Name == "AddComponent" && called.IsGenericMethod) addedTypes.Add(called.GetGenericArguments()[0]);
                        }
                        catch (Exception) { }
                    }
                }
            }
            return addedTypes.Contains(t);
        }
        static HashSet<Type> addedTypes;
        static object BlankValue(GameObject g, string name, Type ft)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly.GetName().Name == "Assembly-CSharp")
            {
                // scene content may point at the scene's object with that script; prefab content only at its own parts
                bool inPrefab = false;
                for (var t = g.transform; t != null; t = t.parent) inPrefab |= t.gameObject.prefab;
                var found = filling.LastOrDefault(ft.IsInstanceOfType)
                    ?? (inPrefab ? null : SceneObjects().SelectMany(o => o.comps).FirstOrDefault(ft.IsInstanceOfType));
                if (found != null) return found;
            }
            // a child of that name the content already has (a scene part the start made there) is the one meant
            var child = g.transform.children.Select(c => c.gameObject).FirstOrDefault(c => c.name == name) ?? BlankChild(g, name);
            if (ft == typeof(GameObject)) return child;
            if (ft == typeof(Transform)) return child.transform;
            if (typeof(Component).IsAssignableFrom(ft)) return ft.IsAbstract ? null : child.GetComponents<Component>().FirstOrDefault(ft.IsInstanceOfType) ?? child.AddComponent(ft);
            if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) return null;
            var a = (Object)Activator.CreateInstance(ft);
            a.name = name;
            return a;
        }
    }
}
