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

        protected PlayerTest()
        {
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
        }
    }
}
