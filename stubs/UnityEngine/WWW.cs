// Stand-in for Unity's WWW and WWWForm (stubs/UnityEngine): real HTTP GET/POST on a background thread, and file: reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly List<WWW> inFlight = new List<WWW>();
        readonly ManualResetEvent ready = new ManualResetEvent(false);
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                var path = url.Substring(5);
                if (path.StartsWith("/")) path = "/" + path.TrimStart('/');
                path = Uri.UnescapeDataString(path);
                try { data = File.ReadAllBytes(path); } catch (Exception e) { err = "Couldn't open file " + path + " (" + e.GetType().Name + ")"; }
                Finish();
                return;
            }
            lock (inFlight) inFlight.Add(this);
            new Thread(() => Fetch(postData, headers)) { IsBackground = true }.Start();
        }
        void Fetch(byte[] post, Dictionary<string, string> headers)
        {
            byte[] d = new byte[0]; string e = null;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Timeout = req.ReadWriteTimeout = 10000;
                if (headers != null) foreach (var h in headers) { if (h.Key == "Content-Type") req.ContentType = h.Value; else req.Headers[h.Key] = h.Value; }
                if (post != null)
                {
                    req.Method = "POST";
                    req.ContentLength = post.Length;
                    using (var s = req.GetRequestStream()) s.Write(post, 0, post.Length);
                }
                using (var resp = req.GetResponse()) d = Read(resp);
            }
            catch (WebException ex)
            {
                var r = ex.Response as HttpWebResponse;
                if (r != null) { d = Read(r); e = (int)r.StatusCode + " " + r.StatusDescription; } else e = ex.Message;
            }
            catch (Exception ex) { e = ex.Message; }
            lock (inFlight) { if (done) return; data = d; err = e; }
            Finish();
        }
        static byte[] Read(WebResponse r) { using (var s = r.GetResponseStream()) using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); } }
        void Finish() { lock (inFlight) { done = true; inFlight.Remove(this); } ready.Set(); }

        /// <summary>The start's frame loop: blocks in real time until every request in flight is answered (up to 10 s).</summary>
        internal static void WaitAll()
        {
            WWW[] pending;
            lock (inFlight) pending = inFlight.ToArray();
            var deadline = DateTime.UtcNow.AddSeconds(10);
            foreach (var w in pending)
            {
                var left = deadline - DateTime.UtcNow;
                if (!w.ready.WaitOne(left < TimeSpan.Zero ? TimeSpan.Zero : left)) { w.err = "Request timeout"; w.Finish(); }
            }
        }

        public bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1 here, unlike Unity's WWW, which reports the share downloaded so far.
        /// </summary>
        public float progress { get { return done ? 1 : 0; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { var s = Encoding.UTF8.GetString(bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        /// <summary>The picture, a new Texture2D at each read as in Unity; what is not one gives Unity's 8x8 RGB24 error picture.</summary>
        public Texture2D texture { get { var tex = new Texture2D(); if (!tex.LoadImage(bytes)) tex = new Texture2D(8, 8, TextureFormat.RGB24, false); return tex; } }
        public AudioClip audioClip { get { return GetAudioClip(false); } }
        /// <summary>
        /// No sound is decoded from the bytes here: the clip only gets a name from the url and a
        /// length of 1 when any bytes arrived, unlike Unity, which builds the clip from the data.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url), length = bytes.Length > 0 ? 1 : 0 }; }
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(s))
                if (b >= 'a' && b <= 'z' || b >= 'A' && b <= 'Z' || b >= '0' && b <= '9' || b == '-' || b == '_' || b == '.' || b == '*') sb.Append((char)b);
                else if (b == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            return sb.ToString();
        }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        /// <summary>The fields urlencoded.</summary>
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Escape(f.Key) + "=" + Escape(f.Value)))); } }
    }
}
