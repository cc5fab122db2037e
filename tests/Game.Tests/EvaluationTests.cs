using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>StartPage's learning evaluation tab (issue 6, job 1): ItemKnowGroup "Toggle2", KnowStatistics, KnowGeneralize, KnowTime.
    /// The tab buttons and windows are ItemKnowGroup's arrays (scene content, empty here): the tests call the tab handler the
    /// "Toggle2" button's listener calls; the month buttons and day cells (KnowTime's arrays) and the row icon's switch back to
    /// the map (ItemKnowGroup.showTabsWindow(0) indexes tabsWindow) cannot run.</summary>
    public class EvaluationTests : PlayerTest
    {
        void Toggle2() { Game.Find("topGroup").GetComponent<ItemKnowGroup>().showTabsWindow("Toggle2"); }
        /// <summary>The tab's window (tabsWindow[1]) shown as ItemKnowGroup.Toggle2 shows it: its three scripts start hidden.</summary>
        void ShowEvaluation()
        {
            foreach (var n in new[] { "KnowStatistics", "KnowGeneralize", "KnowTime" })
                Game.Find("topGroup").transform.Find("Evaluation/" + n).gameObject.SetActive(true);
        }

        [Fact]
        public void EvaluationTabShowsTheServersFigures()
        {
            EnterWithBook();
            DataApi.getInstance().ChangeMeta(1, 102, new[] { "level", "acount" }, new[] { "2", "3" });
            Application.LoadLevel("StartPage");     // the map reloads the user database
            Run("wait 3");
            // what the device pushed earlier: point 101 passed, two wrong answers (not mastered, miscalculated), 10 minutes today
            EditServerState(json =>
            {
                var st = LitJson.JsonMapper.ToObject<Server.State>(json);
                var u = st.users.Find(x => x.uid == 1);
                if (u == null) st.users.Add(u = new Server.UserData { uid = 1 });
                u.USERMETAINFO.Add(new Server.MetaRow { uid = 1, booksid = 1, metaid = 101, level = 3 });
                u.USERQUESTIONLOG.Add(new Server.QLogRow { uid = 1, booksid = 1, metaid = 102, right = 0, reason = 1 });
                u.USERQUESTIONLOG.Add(new Server.QLogRow { uid = 1, booksid = 1, metaid = 102, right = 0, reason = 3 });
                u.USELOG.Add(new Server.UseRow { uid = 1, booksid = 1, consume = 600, ctime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                return LitJson.JsonMapper.ToJson(st);
            });
            Toggle2();
            Run("wait 3");
            var share = ShareData.getInstance();
            Assert.Equal(1, share.learnInfoModel.complete);
            Assert.Equal(2, share.learnInfoModel.errProblemNum);
            Assert.Equal(System.DateTime.Now.Month - 1, share.staticTime.curMonth);
            Assert.Equal(10.0, share.staticTime.countryAvg);
            var now = System.DateTime.Now;
            Assert.Equal(System.DateTime.DaysInMonth(now.Year, 2), share.staticTime.log[1].Length);
            Assert.Equal(40, (int)share.staticTime.log[now.Month - 1][now.Day - 1].height);

            Assert.Null(Game.Find("KnowStatistics"));
            ShowEvaluation();
            Run("wait 1");
            Assert.Equal("3", Text("KnowStatistics/qbzsdLabel"));
            Assert.Equal("本册共3个知识点, 其中达标1个", Text("KnowStatistics/LabelKnowSize"));
            Assert.Equal("达标:[666666]33%[-]", Text("KnowStatistics/dbLabel"));
            Assert.Equal("未测试:[666666]67%[-]", Text("KnowStatistics/wcsLabel"));
            Assert.Equal(3, Game.Find("KnowStatistics/KnowPointListArea").transform.childCount);
            // the weakest point (3 mistakes) with its full bar and its name
            Assert.Equal("3", Text("KnowStatistics/KnowItemPointAreaPart/0/leftImage/toicpNum"));
            Assert.Equal(750, Game.Find("KnowStatistics/KnowItemPointAreaPart/0/leftImage/Foreground").GetComponent<UISprite>().width);
            Assert.Equal("时间的计算", Text("KnowStatistics/KnowItemPointAreaPart/0/rightImage/knowName"));
            Assert.Equal("2", Text("KnowGeneralize/ctzsLabel"));
            Assert.Equal("没掌握知识点： [666666]1[-]", Text("KnowGeneralize/mzwLabel"));
            Assert.Equal("计算错误： [666666]1[-]", Text("KnowGeneralize/jscwLabel"));
            Assert.Equal("3", Text("KnowGeneralize/parentTrans/0/leftImage/toicpNum"));
            Assert.Equal(0.5f, Game.Find("KnowGeneralize/bljImage").GetComponent<UISprite>().fillAmount);     // the miscalculated half shows under its own slice
            var rows = Game.Find("KnowGeneralize/parentTrans").transform;
            int count = rows.childCount;
            Game.Find("KnowGeneralize").GetComponent<KnowGeneralize>().UpdateData();
            Run("wait 1");
            Assert.Equal(count, rows.childCount);
            Assert.Equal("10", Text("KnowTime/userTime"));
            Assert.Equal("全国平均每天使用10分钟", Text("KnowTime/userAllTime"));
        }

        [Fact]
        public void TheWindowShownBeforeItsFiguresShowsNoDataAndThrowsNothing()
        {
            EnterWithBook();
            ShareData.getInstance().learnInfoModel = null;
            ShareData.getInstance().staticTime = null;
            ShowEvaluation();
            Run("wait 1");
            Assert.True(Game.Find("KnowGeneralize/NoDateUI").activeSelf);
            Assert.True(Game.Find("KnowStatistics/NoDateUI").activeSelf);
            Assert.DoesNotContain(Game.Log, l => l.StartsWith("Exception") && l.Contains(" at Know"));
        }

        [Fact]
        public void AFailedStatisticsRequestShowsTheAlert()
        {
            EnterWithBook();
            ServerHost.Stop();
            Toggle2();
            Run("wait 3");
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
            Assert.Equal("老海狸，太忙了，请稍后重试", Text("Alert/AlertText"));
        }

        [Fact]
        public void AFailedTimeRequestShowsItsAlert()
        {
            EnterWithBook();
            // the server goes away once the second request is answered, so the third one fails
            Request.getInstance(Config.USEREDUINFO_INIT).onSuccess += (t, d) => ServerHost.Stop();
            Toggle2();
            Run("wait 3");
            Assert.Equal("老海狸，太忙了，请稍后重试", Text("Alert/AlertText"));
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
        }
    }
}
