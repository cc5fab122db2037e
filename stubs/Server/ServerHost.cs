// Stand-in for the app's server (stubs/Server): HttpListener on 127.0.0.1, request routing, state file, downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace Server
{
    public partial class ServerHost
    {
        HttpListener listener;
        Thread thread;
        string dataDir, filesDir, baseUrl;
        State st;
        readonly object sync = new object();
        readonly Random rnd = new Random();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8760;
            string dir = args.Length > 1 ? args[1] : "server-data";
            Start(port, dir);
            Console.WriteLine("Server stand-in on http://127.0.0.1:" + port + "/, data in " + Path.GetFullPath(dir) + " (Enter stops it)");
            if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
        }

        public static ServerHost Start(int port, string dataDir)
        {
            ServerHost h = new ServerHost();
            h.dataDir = dataDir;
            h.filesDir = Path.Combine(dataDir, "files");
            h.baseUrl = "http://127.0.0.1:" + port;
            Directory.CreateDirectory(h.filesDir);
            string file = Path.Combine(dataDir, "state.json");
            h.st = File.Exists(file) ? JsonMapper.ToObject<State>(File.ReadAllText(file)) : Seed();
            h.Save();
            Files.Build(h.filesDir);
            h.listener = new HttpListener();
            h.listener.Prefixes.Add(h.baseUrl + "/");
            h.listener.Start();
            h.thread = new Thread(h.Loop) { IsBackground = true };
            h.thread.Start();
            return h;
        }

        public void Stop()
        {
            listener.Close();
            thread.Join(2000);
        }

        /// <summary>The last SMS code made for this phone (null if none).</summary>
        public string LastCode(string phone)
        {
            lock (sync) return st.codes.ContainsKey(phone) ? st.codes[phone] : null;
        }

        // A new data folder starts with two accounts: one with a picture password and one old
        // account with only the parent's text password.
        static State Seed()
        {
            State s = new State();
            s.accounts.Add(new Account { uid = 1, phone = "13800000001", password = "abc123", cpassword = "010203", realname = "王小明", nickname = "小明" });
            s.accounts.Add(new Account { uid = 2, phone = "13800000002", password = "abc123", realname = "李小红", nickname = "小红", avatar = "t02" });
            s.nextUid = 3;
            s.nversion["1"] = 1;
            return s;
        }

        void Save()
        {
            File.WriteAllText(Path.Combine(dataDir, "state.json"), JsonMapper.ToJson(st));
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                try { Serve(ctx); }
                catch (Exception e) { Console.WriteLine("error: " + e); ctx.Response.StatusCode = 500; }
                finally { try { ctx.Response.Close(); } catch { } }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl;
            int q = raw.IndexOf('?');
            string path = q < 0 ? raw : raw.Substring(0, q);
            Dictionary<string, string> f = Parse(q < 0 ? "" : raw.Substring(q + 1));
            if (ctx.Request.HasEntityBody)
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    foreach (KeyValuePair<string, string> kv in Parse(r.ReadToEnd())) f[kv.Key] = kv.Value;
            byte[] body;
            string r0 = Get(f, "r");
            if (path.StartsWith("/files/") && File.Exists(Path.Combine(filesDir, Path.GetFileName(path))))
                body = File.ReadAllBytes(Path.Combine(filesDir, Path.GetFileName(path)));
            else if (r0 == "bookinfo/info")
                body = Encoding.UTF8.GetBytes(Ok(new object[] { BookInfo() }));
            else if (handlers.ContainsKey(r0))
            {
                Console.WriteLine("request " + r0);
                lock (sync)
                {
                    body = Encoding.UTF8.GetBytes(handlers[r0](this, f));
                    Save();
                }
            }
            else
            {
                ctx.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("not found");
            }
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        static Dictionary<string, string> Parse(string s)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string p in s.Split('&'))
            {
                if (p.Length == 0) continue;
                int i = p.IndexOf('=');
                string k = i < 0 ? p : p.Substring(0, i), v = i < 0 ? "" : p.Substring(i + 1);
                d[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
            }
            return d;
        }

        static string Get(Dictionary<string, string> f, string k)
        {
            return f.ContainsKey(k) ? f[k] : "";
        }

        static string Ok(object data)
        {
            return "{\"result\":1,\"data\":" + JsonMapper.ToJson(data) + "}";
        }

        static string Fail(string desc)
        {
            return JsonMapper.ToJson(new { result = 2, desc = desc });
        }

        // The book list entry of the sample book, with this server's addresses and its nversion.
        JsonData BookInfo()
        {
            JsonData d = JsonMapper.ToObject(Files.Book["info"].ToJson());
            d["cover"] = baseUrl + "/files/" + d["cover"];
            d["durl"] = baseUrl + "/files/" + d["durl"];
            lock (sync) d["nversion"] = st.nversion[(string)d["booksid"]].ToString();
            return d;
        }
    }
}
