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
        protected readonly Server.ServerHost ServerHost;
        protected Player.Game Game;

        // The server's port is fixed by src/Resources/ServerConfig.txt: test runs on one machine take turns.
        static readonly string LockFile = Path.Combine(Path.GetTempPath(), "game-tests.lock");
        readonly FileStream turn;

        protected PlayerTest()
        {
            while (turn == null)
                try { turn = new FileStream(LockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { System.Threading.Thread.Sleep(200); }
            ServerHost = Server.ServerHost.Start(8760, Path.Combine(Root, "server"));
        }

        protected Player.Game StartGame(bool offline = false)
        {
            Game = Player.Game.Start(Path.Combine(Root, "player"), offline);
            return Game;
        }

        protected string Run(params string[] commands)
        {
            string output = "";
            foreach (var c in commands) output += Game.Command(c) + "\n";
            return output;
        }

        protected string Scene => Game.Command("scene").Trim();

        public void Dispose()
        {
            ServerHost.Stop();
            try { Directory.Delete(Root, true); } catch (IOException) { }
            turn.Dispose();
        }
    }
}
