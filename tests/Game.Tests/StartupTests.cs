/*
 * Starts the game against the test server and checks what the startup sequence leaves behind: the
 * scene reached, cached and downloaded files, stored login values and Game.Log. Failure paths are
 * set up before StartGame, by deleting server files, editing server state, stopping the host or
 * starting offline. Run's "wait" steps let the asynchronous downloads and scene loads finish
 * before the assertions.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : PlayerTest
    {
        [Fact]
        public void FirstRunGetsPortListUserDbAwardsAndOpensLoginPage()
        {
            StartGame();
            Run("wait 5");
            // On failure the message shows the game log to explain why LoginPage was not reached.
            Assert.True(Scene == "LoginPage", string.Join("\n", Game.Log));
            Assert.True(File.Exists(Config.UserDbFile));
            Assert.NotEmpty(Directory.GetFiles(Config.AwardAssestPath));
            // Both splash pictures are cached.
            Assert.Equal(2, Directory.GetFiles(Config.ImageAssestPath).Length);
        }

        [Fact]
        public void SplashPicturesAreCachedWithTheirSettingsAndAFailedOneIsNot()
        {
            // With this file gone, one of the two splash downloads fails.
            File.Delete(Path.Combine(ServerDir, "files", "tipsBottom.png"));
            StartGame();
            Run("wait 1");
            Assert.Equal(UnityEngine.FilterMode.Trilinear, Game.Find("BackDrop").GetComponent<UITexture>().mainTexture.filterMode);
            Run("wait 4");
            Assert.Equal("LoginPage", Scene);
            // Only the picture that downloaded is kept.
            Assert.Single(Directory.GetFiles(Config.ImageAssestPath));          // the failed download is not cached
            StartGame();
            Run("wait 1");
            // On the second start the picture comes from the cache and still uses trilinear
            // filtering.
            Assert.Equal(UnityEngine.FilterMode.Trilinear, Game.Find("BackDrop").GetComponent<UITexture>().mainTexture.filterMode);

            // the overload for a plain texture fills the caller's texture, from the server and then from the cached file
            GameUIManger host = GameUIManger.getInstance();
            string file = Path.Combine(Config.ImageAssestPath, "plain"), url = Config.ServerUrl + "/files/";
            UnityEngine.Texture2D first = new UnityEngine.Texture2D(), second = new UnityEngine.Texture2D();
            // The source was deleted, so no file may be written under this name.
            new CacheManager().LoadImage(file + "0", url + "tipsBottom.png", first, host);
            // Downloads into first and writes the file that the next call reads.
            new CacheManager().LoadImage(file, url + "tipsTop.png", first, host);
            Run("wait 1");
            new CacheManager().LoadImage(file, url + "tipsTop.png", second, host);
            Run("wait 1");
            Assert.False(File.Exists(file + "0"));
            Assert.Equal(1, first.width);
            // Both textures are filled with the same one-pixel-wide picture.
            Assert.Equal(1, second.width);
        }

        [Fact]
        public void OfflineShowsTheAlertAndItsRetryGoesOnOnceOnline()
        {
            StartGame(offline: true);
            Run("wait 1");
            Assert.Contains("暂无网络", Run("tree"));
            // While still offline, the retry leaves the game on HomePage.
            Run("click iknowLabel", "wait 4");
            Assert.Equal("HomePage", Scene);
            Run("online", "click iknowLabel", "wait 5");
            Assert.Equal("LoginPage", Scene);
            // The offline click added no extra handler, so going online sends one request.
            Assert.Single(Game.Log, l => l.EndsWith("r=NETWORT_PORTLIST"));     // one retry handler, one request
        }

        [Fact]
        public void PortListAskedTwiceIsHandledOnce()
        {
            StartGame(offline: true);
            Run("online");
            HmoePage home = Game.Find("HmoePage").GetComponent<HmoePage>();
            home.GetPortList();
            // A second call before the reply must not handle the port list again.
            home.GetPortList();
            Run("wait 5");
            Assert.Single(Game.Log, l => l == "type1");
        }

        [Fact]
        public void FailedDownloadsSaveNothing()
        {
            File.Delete(Path.Combine(ServerDir, "files", "award.zip"));
            StartGame();
            Run("wait 5");
            Assert.Equal("LoginPage", Scene);
            // A failed archive download extracts nothing.
            Assert.Empty(Directory.GetFiles(Config.AwardAssestPath));
            File.Delete(Path.Combine(ServerDir, "files", "userapi.db"));
            File.Delete(Config.UserDbFile);
            StartGame();
            Run("wait 5");
            // Without the user database the game stays on HomePage and alerts a server error.
            Assert.Equal("HomePage", Scene);
            Assert.False(File.Exists(Config.UserDbFile));
            Assert.Equal(Config.E_SERVER, Text("Alert/AlertText"));
        }

        [Fact]
        public void ForcedUpdateShowsThePromptAndStopsThere()
        {
            // Raises the server's version above the game's so that an update is forced.
            EditServerState(s => s.Replace("\"version\":\"1.0.0\"", "\"version\":\"2.0.0\""));
            StartGame();
            Run("wait 5");
            string tree = Run("tree");
            Assert.Contains("立即更新", tree);
            Assert.Equal("HomePage", Scene);
            // Startup stops at the prompt, before the user database is fetched.
            Assert.False(File.Exists(Config.UserDbFile));
        }

        [Fact]
        public void AutoLoginStoresCookieAndOcodeAndOpensStartPage()
        {
            StartGame();
            // Stores the phone and password so that startup logs in without LoginPage.
            StoreLogin();
            Run("wait 6");
            Assert.True(Scene == "StartPage", string.Join("\n", Game.Log));
            Assert.NotEqual("", Config.COOK);
            Assert.NotNull(Config.Ocode);
            Assert.True(Local.GetAutoLogin());
        }

        [Fact]
        public void AutoLoginWithAWrongStoredPasswordOpensLoginPage()
        {
            StartGame();
            StoreLogin(password: "wrong");
            Run("wait 6");
            Assert.Equal("LoginPage", Scene);
            // A failed automatic login also turns automatic login off.
            Assert.False(Local.GetAutoLogin());
        }

        [Fact]
        public void PushUploadsLocalLogsAndClearsThem()
        {
            StartGame();
            Run("wait 5");
            // One local usage row is waiting to be pushed by the next logged-in start.
            DataApi.getInstance().AddUselog(1, 1, 30, "1.0.0", "test", "dev", "127.0.0.1", "2026-12-01 10:00:00", "2026-12-01 10:00:30");
            StoreLogin();
            StartGame();
            Run("wait 6");
            Assert.Equal("StartPage", Scene);
            var user = ServerState["users"].Cast<LitJson.JsonData>().First(u => (int)u["uid"] == 1);
            Assert.Equal(30, (int)user["USELOG"][0]["consume"]);
            // A successful push clears the local rows.
            Assert.Equal(0L, UserDb("select count(*) from use_log"));

            // the SSO push with the server gone keeps the rows and still reports back
            DataApi.getInstance().AddUselog(1, 1, 30, "1.0.0", "test", "dev", "127.0.0.1", "2026-12-02 10:00:00", "2026-12-02 10:00:30");
            ServerHost.Stop();
            bool done = false;
            // Runs the push as a coroutine on a new object while the server is stopped.
            new UnityEngine.GameObject("sso").AddComponent<DataPush>().StartCoroutine(new DataPushALL().DataPush_sso(1, () => done = true));
            Run("wait 1");
            Assert.True(done, string.Join("\n", Game.Log));
            // With the push failed, the row stays for a later push.
            Assert.Equal(1L, UserDb("select count(*) from use_log"));
        }

        [Fact]
        public void PauseAndQuitLogTheUsage()
        {
            EnterWithBook();
            Run("pause", "resume");
            var notes = ServerState["notes"].Cast<LitJson.JsonData>().Where(n => (string)n["kind"] == "use").Select(n => (string)n["text"]);
            // Pause and resume each send a usage note, in order.
            Assert.Equal(new[] { "1", "2" }, notes.ToArray());
            Assert.Equal(1L, UserDb("select count(*) from use_log"));
            Run("quit");
            // Quitting adds a second local usage row.
            Assert.Equal(2L, UserDb("select count(*) from use_log"));
        }
    }
}
