using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>StartPage's settings, logout, daily sign-in, feedback and guide (issue 6, jobs 2–6).</summary>
    public class SettingsTests : PlayerTest
    {
        LitJson.JsonData Seed => ServerState["accounts"].Cast<LitJson.JsonData>().First(a => (string)a["phone"] == "13800000001");
        int Notes(string kind) => ServerState["notes"].Cast<LitJson.JsonData>().Count(n => (string)n["kind"] == kind);

        /// <summary>Setting.Start stops at its first line (setHeadPath indexes HeadList, the prefab's avatar pictures), before it
        /// hooks its buttons: the tests send the handler the button's listener calls, by name as Unity's SendMessage does.</summary>
        void Press(string handler, string button)
        {
            Game.Find("Setting").SendMessage(handler, Game.Find("Setting/" + button), SendMessageOptions.RequireReceiver);
            Run("wait 1");
        }

        [Fact]
        public void ClosingSettingsSavesTheNicknameOnTheServer()
        {
            EnterWithBook();
            Run("click KnowledgeWindow/cleanData", "wait 1");
            Assert.NotNull(Game.Find("Setting"));
            Game.Find("Setting/playerName").GetComponent<UILabel>().text = "小红";   // what its input writes
            Press("SaveSetOnClickListener", "closeSet");
            Run("wait 1");
            Assert.Equal("小红", (string)Seed["nickname"]);
            Assert.Equal("t01", (string)Seed["avatar"]);
            Assert.Equal("小红", ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname);
            Assert.Null(Game.Find("Setting"));
        }

        [Fact]
        public void CacheButtonClearsTheImageCacheAtTheNextStart()
        {
            EnterWithBook();
            Run("click KnowledgeWindow/cleanData", "wait 1");
            Press("cacheOnClickListenrt", "cacheButton");
            Assert.Equal("重启后生效", Text("Alert/AlertText"));
            Assert.Equal("1", Local.GetCache());
            Assert.NotEmpty(Directory.GetFiles(Config.ImageAssestPath));
            File.WriteAllText(Path.Combine(Config.ImageAssestPath, "old"), "");
            StartGame();
            Run("wait 6");
            Assert.False(File.Exists(Path.Combine(Config.ImageAssestPath, "old")));
            Assert.Equal("0", Local.GetCache());
        }

        [Fact]
        public void LogoutClearsTheStoredLoginLogsTheUseAndOpensLoginPage()
        {
            EnterWithBook();
            Run("click KnowledgeWindow/cleanData", "wait 1");
            Press("ExitOnClickListener", "exitButton");
            Run("wait 1");
            Assert.Equal("LoginPage", Scene);
            Assert.Equal("", Local.GetPhoneValue());
            Assert.Equal("", Local.GetPasswordValue());
            Assert.False(Local.GetAutoLogin());
            Assert.Equal("", Config.COOK);
            Assert.Equal(1L, UserDb("select count(*) from use_log"));
        }

        /// <summary>Only day one of a run can be tried: each card's fish are the prefab's children (none here), so Sign.Start
        /// stops after the first card and the fish animation before DoAnswer.</summary>
        [Fact]
        public void SignInCountsTheDayOnceADay()
        {
            EnterWithBook();
            int signed = 0;
            Game.Find("Sign").GetComponent<Sign>().onSign.Add(new EventDelegate(() => signed++));
            Assert.Equal("lx_01", Game.Find("Sign/table/signItme_0/day").GetComponent<UISprite>().spriteName);
            Assert.Equal("00", UserinfoApi.GetInstance().getSignInCount(true));
            Run("click signItme_0/signBtn", "wait 1");
            Assert.Equal(1, signed);
            Assert.Equal("11", UserinfoApi.GetInstance().getSignInCount(true));

            StartGame();
            Run("wait 6");
            Game.Find("Sign").GetComponent<Sign>().onSign.Add(new EventDelegate(() => signed++));
            Run("click signItme_0/signBtn", "wait 1");
            Assert.Equal(1, signed);
            Assert.Equal("11", UserinfoApi.GetInstance().getSignInCount(true));
        }

        [Fact]
        public void FeedbackReachesTheServerAndAnEmptyOneClosesAtOnceUnsent()
        {
            EnterWithBook();
            Run("click FeedBackground/button", "wait 1", "type Feedback/inputObj 题目太难", "click Feedback/commitBtn", "wait 2");
            Assert.Null(Game.Find("Feedback"));
            Assert.Equal("题目太难", (string)ServerState["notes"].Cast<LitJson.JsonData>().Last()["text"]);
            Assert.NotNull(Game.Find("FeedBoxMange"));              // the prompt that the server took it
            Run("click FeedBoxMange/KnowButton", "wait 1");

            Run("click FeedBackground/BUS", "wait 1", "click Feedback/commitBtn");
            Assert.Null(Game.Find("Feedback"));
            Run("wait 2");
            Assert.Equal(1, Notes("feedback"));

            ServerHost.Stop();
            Run("click FeedBackground/button", "wait 1", "type Feedback/inputObj 题目太难", "click Feedback/commitBtn", "wait 2");
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
            Assert.Null(Game.Find("FeedBoxMange"));                 // no prompt for a feedback the server did not take
            Run("click FeedBackground/CloseButton");
            Assert.Null(Game.Find("FeedBackground"));
        }

        /// <summary>The pages are Guidance's array "number" (prefab content, empty here); its three buttons work.</summary>
        [Fact]
        public void GuideSendsTheRequestOnTheFirstButtonAndClosesOnTheLast()
        {
            EnterWithBook();
            Game.Find("topGroup").GetComponent<ItemKnowGroup>().showTabsWindow("Toggle2");   // the "Toggle2" tab's handler
            Run("wait 3");
            Assert.NotNull(Game.Find("Guidance"));
            Assert.Equal(0, (int)Seed["guide"]);
            Run("click Guidance/button1", "wait 1");
            Assert.Equal(1, (int)Seed["guide"]);
            Run("click Guidance/button2", "click Guidance/button3");
            Assert.Null(Game.Find("Guidance"));
        }
    }
}
