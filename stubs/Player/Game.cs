// The start (stubs/Player): does the Unity player's part — loads scenes from the table, runs frames on the clock, passes typed input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    public class Game
    {
        /// <summary>
        /// Time advances only by this fixed 1/30 s frame, once per command or a whole number of
        /// times per wait, unlike the Unity player, whose frames follow the real clock.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Every Debug line of this game, as printed to stderr.</summary>
        public List<string> Log = new List<string>();
        public bool Quit;
        static Assembly scripts;

        /// <summary>Starts a fresh game (tearing down any previous one) at scene HomePage with its data under dataDir.</summary>
        public static Game Start(string dataDir, bool offline = false)
        {
            Engine.Reset();
            var game = new Game();
            dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            Application.online = !offline;
            PlayerPrefs.file = Path.Combine(dataDir, "PlayerPrefs.txt");
            PlayerPrefs.Reload();
            Engine.LogHandler = game.Write;
            Engine.SceneBuilder = game.BuildScene;
            Application.LoadLevel("HomePage");
            Engine.EndOfFrame();
            Engine.Frame(FrameTime);
            return game;
        }

        void Write(LogType type, string text)
        {
            var line = (type == LogType.Log ? "" : type + ": ") + text;
            Log.Add(line);
            Console.Error.WriteLine(line);
        }

        void BuildScene(string scene)
        {
            if (scripts == null) scripts = Assembly.Load("Assembly-CSharp");
            var ui = Engine.Blank("UI Root");
            ui.AddComponent<UIRoot>();
            var cam = ui.transform.Find("Camera").gameObject;
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<UICamera>();
            string[] entries;
            // Scenes are built from a table of script names, with blank objects, whereas the Unity
            // player loads a scene file with its saved objects and values. A scene missing from
            // the table yields an empty UI Root with only a warning.
            if (!Scenes.Roots.TryGetValue(scene, out entries)) { Debug.LogWarning("Scene " + scene + " is not in the start's table"); entries = new string[0]; }
            var made = new Dictionary<string, GameObject> { { ui.name, ui } };
            var parts = new List<KeyValuePair<GameObject, Type>>();
            var hidden = new List<GameObject>();
            foreach (var line in entries)
            {
                // "Script", or "Root/path/Name=ScriptA+ScriptB": one blank object at that path holding those scripts; "-" first: it starts hidden
                var entry = line.TrimStart('-');
                var eq = entry.IndexOf('=');
                var path = eq < 0 ? entry : entry.Substring(0, eq);
                var types = new List<Type>();
                foreach (var n in (eq < 0 ? entry : entry.Substring(eq + 1)).Split('+'))
                {
                    var t = scripts.GetType(n);
                    if (t == null) Debug.LogWarning("Scene " + scene + ": script " + n + " does not exist yet, skipped");
                    else types.Add(t);
                }
                if (types.Count == 0) continue;
                var segs = path.Split('/');
                var go = Engine.Blank(segs[segs.Length - 1]);
                if (segs.Length > 1)
                {
                    GameObject root;
                    if (!made.TryGetValue(segs[0], out root)) made[segs[0]] = root = Engine.Blank(segs[0]);
                    var parent = segs.Length > 2 ? root.transform.Find(string.Join("/", segs, 1, segs.Length - 2)) : root.transform;
                    go.transform.SetParent(parent, false);
                }
                go.SetActive(false);
                if (line != entry) hidden.Add(go);
                foreach (var t in types) parts.Add(new KeyValuePair<GameObject, Type>(go, t));
            }
            Engine.MakeScene(parts, hidden);
        }

        // ---- lookup ----
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
        static IEnumerable<GameObject> Active()
        {
            return Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);
        }
        /// <summary>The active object at "Root/child/child", or whose path ends with PATH, or named PATH, when only one is;
        /// "PATH#N" takes the Nth of several (in tree order).</summary>
        public GameObject Find(string path)
        {
            string error;
            return Find(path, out error);
        }
        GameObject Find(string path, out string error)
        {
            error = null;
            int n = 0, hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
            var all = Active().ToList();
            var hit = all.Where(g => PathOf(g.transform) == path).ToList();
            if (hit.Count == 0) hit = all.Where(g => PathOf(g.transform).EndsWith("/" + path)).ToList();
            if (n > 0 && n <= hit.Count) return hit[n - 1];
            if (hit.Count == 1 && n <= 1) return hit[0];
            error = hit.Count == 0 ? "no active object " + path : "ambiguous " + path + ": " + string.Join(", ", hit.Select(g => PathOf(g.transform)).Take(10));
            return null;
        }

        // ---- commands ----
        /// <summary>Runs one typed command; returns its output.</summary>
        public string Command(string line)
        {
            line = line.Trim();
            var sp = line.IndexOf(' ');
            var cmd = sp < 0 ? line : line.Substring(0, sp);
            var rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string output;
            try { output = Run(cmd.ToLowerInvariant(), rest); }
            catch (Exception e) { output = "error: " + e.Message; }
            if (cmd != "wait" && cmd != "quit" && cmd != "" && !output.StartsWith("error")) Engine.Frame(FrameTime);
            Input.inputString = "";
            return output;
        }

        string Run(string cmd, string rest)
        {
            // a path may hold spaces: PATH is the whole rest (tree, click), all but the last word (slide),
            // the shortest leading words naming an object (type), or a split where both sides do (drag)
            string error = null, arg = "";
            GameObject go = null, onto = null;
            var cuts = Enumerable.Range(0, rest.Length).Where(i => rest[i] == ' ').ToList();
            if (cmd == "click" || cmd == "tree" && rest != "") go = Find(rest, out error);
            if (cmd == "slide" && cuts.Count > 0) { go = Find(rest.Substring(0, cuts.Last()), out error); arg = rest.Substring(cuts.Last() + 1); }
            if (cmd == "type")
                foreach (var i in cuts.Concat(new[] { rest.Length }))
                    if ((go = Find(rest.Substring(0, i))) != null) { arg = i < rest.Length ? rest.Substring(i + 1) : ""; break; }
            if (cmd == "drag")
                foreach (var i in cuts)
                    if ((go = Find(rest.Substring(0, i))) != null && (onto = Find(rest.Substring(i + 1))) != null) break;
            if ((cmd == "click" || cmd == "type" || cmd == "slide" || cmd == "drag" || cmd == "tree" && rest != "") && (go == null || cmd == "drag" && onto == null))
                return "error: " + (error ?? "no active object(s) in: " + rest);
            // as NGUI's UICamera: an object whose collider is off takes no touch
            if ((cmd == "click" || cmd == "drag") && ColliderOff(go)) return "error: " + PathOf(go.transform) + " takes no input: its collider is off";
            switch (cmd)
            {
                case "": return "";
                case "tree": return Tree(go);
                case "scene": return Application.loadedLevelName;
                case "click": Click(go); return "ok";
                case "type": return TypeText(go, arg);
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
                    var ch = key == KeyCode.Return ? '\n' : key == KeyCode.Backspace ? '\b' : '\0';
                    Key(key, ch);
                    Input.inputString = ch == '\0' ? "" : ch.ToString();
                    return "ok";
                case "slide":
                    var slider = Member(go, "value", typeof(float));
                    if (slider == null) return "error: " + PathOf(go.transform) + " has no float value";
                    slider.Item2.SetValue(slider.Item1, float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), null);
                    return "ok";
                case "drag": Drag(go, onto); return "ok";
                case "wait":
                    int n = (int)Math.Ceiling(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / FrameTime - 1e-3);
                    for (int i = 0; i < n; i++) Engine.Frame(FrameTime);
                    return "ok";
                case "offline": Application.online = false; return "ok";
                case "online": Application.online = true; return "ok";
                case "pause": Engine.SendToAll("OnApplicationPause", true); return "ok";
                case "resume": Engine.SendToAll("OnApplicationPause", false); return "ok";
                case "quit": Engine.SendToAll("OnApplicationQuit"); Quit = true; return "bye";
                default: return "error: commands are tree [PATH], click PATH, type PATH TEXT, key KEYCODE, slide PATH VALUE, drag PATH ONTO_PATH, wait SECONDS, scene, offline, online, pause, resume, quit";
            }
        }

        static bool ColliderOff(GameObject go) { var c = go.GetComponents<Collider>(); return c.Length > 0 && !c[0].enabled; }

        /// <summary>
        /// There is no raycast: the messages go straight to the named object. In NGUI, UICamera
        /// sends them to whatever collider is hit under the touch. Press, release and click all
        /// happen within one call, with no frames between them.
        /// </summary>
        static void Click(GameObject go)
        {
            Input.mousePosition = go.transform.position;
            Engine.GUIEvent(new Event { type = EventType.MouseDown, mousePosition = Input.mousePosition });
            UICamera.selectedObject = go;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Engine.GUIEvent(new Event { type = EventType.MouseUp, mousePosition = Input.mousePosition });
            Engine.EndOfFrame();
        }

        /// <summary>
        /// When the object has a UIInput, its value is set to the whole text at once; in NGUI,
        /// typed characters are added frame by frame as they arrive.
        /// </summary>
        static string TypeText(GameObject go, string text)
        {
            bool submit = text.EndsWith("\\n");
            if (submit) text = text.Substring(0, text.Length - 2);
            // as hardware keys: an input is selected and holds the text, every key goes through OnGUI
            var input = go.GetComponents<UIInput>().FirstOrDefault();
            if (input != null) { UICamera.selectedObject = go; input.value = text; }
            foreach (var c in text) Key(KeyFor(c), c);
            if (submit) Key(KeyCode.Return, '\n');
            if (input == null) Input.inputString = text + (submit ? "\n" : "");   // what a selected UIInput reads in the next frame
            return "ok";
        }
        static KeyCode KeyFor(char c)
        {
            if (c >= 'a' && c <= 'z') return (KeyCode)c;
            if (c >= 'A' && c <= 'Z') return (KeyCode)char.ToLowerInvariant(c);
            return Enum.IsDefined(typeof(KeyCode), (int)c) ? (KeyCode)c : KeyCode.None;
        }
        static void Key(KeyCode key, char c)
        {
            Engine.GUIEvent(new Event { type = EventType.KeyDown, keyCode = key, character = c });
            Engine.GUIEvent(new Event { type = EventType.KeyUp, keyCode = key });
            Engine.EndOfFrame();
        }

        /// <summary>
        /// An object without a UIDragDropItem gets a single OnDrag carrying the whole movement, and
        /// the target gets OnDrop directly. NGUI instead sends OnDrag on every frame of the
        /// movement and delivers OnDrop to the collider under the touch at release.
        /// </summary>
        static void Drag(GameObject go, GameObject onto)
        {
            var item = go.GetComponents<UIDragDropItem>().FirstOrDefault();
            if (item != null) { item.DragTo(onto); Engine.EndOfFrame(); return; }
            Vector3 from = go.transform.position, to = onto.transform.position;
            Input.mousePosition = from;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Input.mousePosition = to;
            go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDrag", (Vector2)(to - from), SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            onto.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
            Engine.EndOfFrame();
        }

        /// <summary>The first component with a public writable property of that name and type.</summary>
        static Tuple<Component, PropertyInfo> Member(GameObject go, string name, Type type)
        {
            return go.GetComponents<Component>().Select(c => Tuple.Create(c, c.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.PropertyType == type && p.CanWrite)))
                .FirstOrDefault(x => x.Item2 != null);
        }

        // ---- tree ----
        static readonly string[] shown = { "text", "spriteName", "mainTexture", "value", "isEnabled" };
        static string Tree(GameObject at)
        {
            var sb = new StringBuilder();
            foreach (var r in at != null ? new[] { at } : Engine.Roots().Where(g => g.activeSelf)) Tree(sb, r.transform, 0);
            return sb.ToString().TrimEnd('\n');
        }
        static void Tree(StringBuilder sb, Transform t, int depth)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).ToList();
            if (comps.Count > 0) sb.Append(" [").Append(string.Join(", ", comps.Select(c => c.GetType().Name))).Append("]");
            if (ColliderOff(t.gameObject)) sb.Append(" collider=off");
            foreach (var c in comps)
            {
                var asm = c.GetType().Assembly.GetName().Name;
                if (asm == "Assembly-CSharp" || asm == "UnityEngine") continue;
                foreach (var n in shown)
                {
                    var p = c.GetType().GetMember(n).FirstOrDefault(m => m is PropertyInfo || m is FieldInfo);
                    if (p == null) continue;
                    object v;
                    try { v = p is PropertyInfo ? ((PropertyInfo)p).GetValue(c, null) : ((FieldInfo)p).GetValue(c); } catch { continue; }
                    if (v is Object) v = (Object)v ? ((Object)v).name : null;
                    if (n == "isEnabled" && true.Equals(v) || v == null) continue;
                    sb.Append(' ').Append(n).Append('=').Append(v is string ? "\"" + ((string)v).Replace("\n", "\\n") + "\"" : v is float ? ((float)v).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) : v);
                }
            }
            sb.Append('\n');
            foreach (Transform ch in t) if (ch.gameObject.activeSelf) Tree(sb, ch, depth + 1);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: Player DATA_DIR [--offline]"); Environment.Exit(2); }
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.SetError(new StreamWriter(Console.OpenStandardError(), new UTF8Encoding(false)) { AutoFlush = true });
            var game = Start(args[0], args.Contains("--offline"));
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                var o = game.Command(line);
                if (o != "") Console.WriteLine(o);
            }
            if (!game.Quit) game.Command("quit");
        }
    }
}
