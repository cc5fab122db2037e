// Stand-in for Unity's Application, PlayerPrefs, Screen, SystemInfo, Input and GUI helpers (stubs/UnityEngine): values the start sets, PlayerPrefs in a file.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the start: the app's data folder.</summary>
        public static string persistentDataPath = "";
        /// <summary>Set by the start: false when told to be offline.</summary>
        public static bool online = true;
        public static NetworkReachability internetReachability { get { return online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate = -1;
        /// <summary>Asks for the scene at the end of the frame: the scene's objects (not DontDestroyOnLoad) go, the start builds the new one.</summary>
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
        /// <summary>The addresses OpenURL was asked to open (nothing opens here).</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        /// <summary>Set by the start: the file the prefs live in.</summary>
        public static string file;
        static Dictionary<string, string> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (file != null && File.Exists(file))
                    foreach (var l in File.ReadAllLines(file)) { var i = l.IndexOf('\t'); if (i > 0) prefs[Un(l.Substring(0, i))] = Un(l.Substring(i + 1)); }
                return prefs;
            }
        }
        /// <summary>Forgets what is in memory (the start calls this when it changes the file).</summary>
        public static void Reload() { prefs = null; }
        static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Un(string s) { return s.Replace("\\\\", "\u0001").Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\u0001", "\\"); }
        static void Set(string k, string v) { P[k] = v; Save(); }
        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, P.Select(kv => Esc(kv.Key) + "\t" + Esc(kv.Value)).ToArray());
        }
        public static void SetString(string k, string v) { Set(k, "s" + v); }
        public static void SetInt(string k, int v) { Set(k, "i" + v); }
        static string Get(string k, char type) { string v; return P.TryGetValue(k, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null; }
        public static string GetString(string k, string d) { return Get(k, 's') ?? d; }
        public static int GetInt(string k, int d) { var v = Get(k, 'i'); return v == null ? d : int.Parse(v); }
    }

    public static class Screen
    {
        public static void SetResolution(int w, int h, bool full) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
    }

    public static class Input
    {
        /// <summary>Set by the start: where its last click or drag was.</summary>
        public static Vector3 mousePosition;
        /// <summary>Set by the start for one frame: the characters typed.</summary>
        public static string inputString = "";
        /// <summary>The start passes clicks as NGUI messages, not as mouse buttons.</summary>
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public sealed class GUILayoutOption { }
    /// <summary>Nothing is drawn: labels vanish, buttons are never pressed, text fields keep their text.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption MinHeight(float h) { return null; }
        public static GUILayoutOption MinWidth(float w) { return null; }
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) { return false; }
        public static string TextField(string text, params GUILayoutOption[] o) { return text; }
    }
    public static class GUI
    {
        public static Color color = Color.white;
    }
}
