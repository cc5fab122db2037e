using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts the server stand-in and the Player on fresh data folders.</summary>
    public abstract class PlayerTest : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected Server.ServerHost ServerHost;
        protected Player.Game Game;

        // The server's port is fixed by src/Resources/ServerConfig.txt: test runs on one machine take turns.
        static readonly string LockFile = Path.Combine(Path.GetTempPath(), "game-tests.lock");
        readonly FileStream turn;

        protected PlayerTest()
        {
            while (turn == null)
                try { turn = new FileStream(LockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { System.Threading.Thread.Sleep(200); }
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
        }

        protected string ServerDir => Path.Combine(Root, "server");

        /// <summary>The server's state as it keeps it (state.json in its data folder).</summary>
        protected LitJson.JsonData ServerState => LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(ServerDir, "state.json")));

        /// <summary>Restarts the server after changing its state file.</summary>
        protected void EditServerState(Func<string, string> edit)
        {
            ServerHost.Stop();
            string file = Path.Combine(ServerDir, "state.json");
            File.WriteAllText(file, edit(File.ReadAllText(file)));
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
        }

        /// <summary>The first column of the first row of a query on the app's user database.</summary>
        protected static object UserDb(string sql)
        {
            using (var c = new Mono.Data.Sqlite.SqliteConnection("URI=file:" + Config.UserDbFile))
            {
                c.Open();
                var cmd = c.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Stores the seed account's login, as a former login would have.</summary>
        protected static void StoreLogin(string phone = "13800000001", string password = "abc123")
        {
            Local.SetPhoneValue(phone);
            Local.SetPasswordValue(password);
            Local.SetAutoLogin(true);
        }

        protected Player.Game StartGame(bool offline = false)
        {
            // statics of the game start as a new process has them: tests share one process
            KnowledgeManager.Landing = true;
            QuickReview.quickType = QuickReview.QuickType.XUESHEN;
            Recur.isRecur = false;
            SetAuthenticationcode.CodeSent = false;
            Request.instanceList.Clear();
            ShareData.getInstance().metaTaskBack = null;
            Game = Player.Game.Start(Path.Combine(Root, "player"), offline);
            return Game;
        }

        protected string Run(params string[] commands)
        {
            string output = "";
            foreach (var c in commands) output += Game.Command(c) + "\n";
            return output;
        }

        /// <summary>Auto-login of the seed account and the sample book chosen in the picker.</summary>
        protected void EnterWithBook()
        {
            StartGame();
            StoreLogin();
            Run("wait 6", "click 上册", "wait 3");
        }

        protected string Text(string path) { return Game.Find(path).GetComponent<UILabel>().text; }

        protected string Scene => Game.Command("scene").Trim();

        public void Dispose()
        {
            ServerHost.Stop();
            try { Directory.Delete(Root, true); } catch (IOException) { }
            turn.Dispose();
        }
    }
}
