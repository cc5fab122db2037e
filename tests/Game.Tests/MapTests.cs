/*
 * Checks StartPage's knowledge map end to end: choosing and re-choosing a book, how each point is
 * styled from the user's levels, mistakes and shown page, the page slider, the point card and its
 * buttons, quick review, the cobweb card and the point detail window. Most tests log in through
 * the stored seed login and pick the sample book. They then change the user database through
 * DataApi and reload StartPage so the map restyles from it. Assertions read labels, KnowPoint
 * states and button enablement through Game.Find, and query the user database through Count.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>StartPage (issue 5): book choice, knowledge map, page slider, point card, quick review, point detail.
    /// The sample book 1 has units 11 (points 101 p.2, 102 p.7) and 12 (point 103 p.14), 30 pages.</summary>
    public class MapTests : PlayerTest
    {
        /// <summary>The seed account logs in by itself (stored login); the book picker opens on StartPage.</summary>
        void LogIn()
        {
            StartGame();
            // The login is stored just after start; auto-login happens during the six-second wait,
            // which ends with the book picker open.
            StoreLogin();
            Run("wait 6");
        }

        void LogInWithBook()
        {
            LogIn();
            // Picks the sample book in the picker and waits for its download and map.
            Run("click 上册", "wait 3");
        }

        /// <summary>
        /// ExecuteScalar returns a boxed SQLite integer that Convert turns into an int. A query
        /// that yields no row returns null, which Convert.ToInt32 turns into 0.
        /// </summary>
        static int Count(string sql) { return System.Convert.ToInt32(UserDb(sql)); }

        KnowPoint Point(string name) { return Game.Find(name).GetComponent<KnowPoint>(); }
        /// <summary>
        /// False for a missing object as well as for one that is inactive, or whose parent is
        /// inactive.
        /// </summary>
        bool Active(string path) { GameObject go = Game.Find(path); return go != null && go.activeInHierarchy; }

        [Fact]
        public void BookChoiceDownloadsAndRecordsTheBookAndThePickerComesBack()
        {
            LogIn();
            Assert.True(Active("VersionsCase"));
            Run("click 上册", "wait 3");
            Assert.Equal("StartPage", Scene);
            Assert.True(Config.hasBookDir(1));
            // Choosing the book records it as the user's current book, creates one meta row per
            // point (three for the sample book) and fills question counts. The map labels the
            // first point, and the picker closes.
            Assert.Equal(1, Count("SELECT count(*) FROM user_edu_info WHERE uid=1 AND booksid=1 AND isuse=1"));
            Assert.Equal(3, Count("SELECT count(*) FROM user_meta_info WHERE uid=1 AND booksid=1"));
            Assert.True(Count("SELECT count(*) FROM user_question_count WHERE uid=1 AND booksid=1") > 0);
            Assert.Equal("认识秒", Game.Find("0Point0/PointLabel").GetComponent<UILabel>().text);
            Assert.False(Active("VersionsCase"));

            // The version button reopens the picker over the map.
            Run("click KnowledgeWindow/versionSelection", "wait 1");
            Assert.True(Active("VersionsCase"));

            // If the state file does not contain this exact text, Replace changes nothing and the
            // version assertion below fails.
            EditServerState(state => state.Replace("\"nversion\":{\"1\":1}", "\"nversion\":{\"1\":2}"));
            StartGame();            // auto-login again; this run's version check sees nversion 2
            Run("wait 6");
            Assert.True(Active("VersionsCase"));
            Run("click 上册", "wait 3");
            // Choosing the book again records the new version.
            Assert.Equal(1, Count("SELECT count(*) FROM user_edu_info WHERE uid=1 AND booksid=1 AND version=2"));
        }

        [Fact]
        public void MapStylesPointsByTheUsersLevelsMistakesAndPage()
        {
            LogInWithBook();
            // Point 101 gets level 2 with two mistakes, 102 gets level 3 with its last good result
            // 40 days back, and 103 gets level 4. The shown page is set to 10, and the reload
            // restyles the map from these values.
            DataApi.getInstance().ChangeMeta(1, 101, new[] { "level", "ecount" }, new[] { "2", "2" });
            DataApi.getInstance().ChangeMeta(1, 102, new[] { "level", "last_great_time" }, new[] { "3", DateTime.Now.AddDays(-40).ToString("yyyy-MM-dd HH:mm:ss") });
            DataApi.getInstance().ChangeMeta(1, 103, new[] { "level" }, new[] { "4" });
            DataApi.getInstance().ChangePage(1, 1, 10);
            Application.LoadLevel("StartPage");
            Run("wait 3");

            Assert.Equal(StateEnum.EmptyKnowledge, Point("0Point0").TheCurrentState);
            // 101's state and its label show its two mistakes.
            Assert.Equal("+2", Game.Find("0Point0/UIPrompLabel").GetComponent<UILabel>().text);
            Assert.Equal(StateEnum._Uptostandard, Point("0Point1").TheCurrentState);
            // 102 is at standard and shows its lock icon.
            Assert.True(Point("0Point1").UI.LockIcon.gameObject.activeSelf);
            Assert.Equal(StateEnum.Invisible, Point("1Point0").TheCurrentState);   // page 14 lies beyond page 10
            // The header shows the book's name and the seed account's name and default avatar.
            Assert.Equal("  <  人教版数学三年级上册", Game.Find("KnowledgeWindow/BookNameLabel").GetComponent<UILabel>().text);
            Assert.Equal("小明", Game.Find("userInfo/userName").GetComponent<UILabel>().text);
            Assert.Equal("t01", Game.Find("userInfo/userIcon").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void PageSliderStoresThePageAndRestylesThePointsPassed()
        {
            LogInWithBook();
            // Dragging the handle onto itself commits the slider value. The stored page matches
            // 0.2 × 30 pages = 6 here and 0.5 × 30 = 15 below.
            Run("slide KnowledgeWindow/ChangePage 0.2", "drag KnowledgeWindow/changeBtn KnowledgeWindow/changeBtn", "wait 1");
            Assert.Equal(6, DataApi.getInstance().ShowPage(1, 1));
            Assert.Equal(StateEnum.Invisible, Point("1Point0").TheCurrentState);
            Assert.Equal(StateEnum.Invisible, Point("0Point1").TheCurrentState);
            // At page 6 only 101 (page 2) shows; 102 (page 7) and 103 (page 14) stay hidden.
            Assert.Equal(StateEnum.unstudied, Point("0Point0").TheCurrentState);
            Run("slide KnowledgeWindow/ChangePage 0.5", "drag KnowledgeWindow/changeBtn KnowledgeWindow/changeBtn", "wait 1");
            Assert.Equal(15, DataApi.getInstance().ShowPage(1, 1));
            // Page 15 passes 103's page 14, so it shows.
            Assert.Equal(StateEnum.unstudied, Point("1Point0").TheCurrentState);
        }

        [Fact]
        public void AVersionCheckThatFailsStillLoadsTheMap()
        {
            LogInWithBook();
            ServerHost.Stop();
            var busy = new System.Net.HttpListener();       // a server that answers every request with a failure status
            busy.Prefixes.Add("http://127.0.0.1:8760/");
            busy.Start();
            new System.Threading.Thread(() =>
            {
                byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"result\":2,\"desc\":\"busy\"}");
                // GetContext throws once busy.Close runs, which ends the loop; as a background
                // thread it cannot keep the test process alive.
                try { while (true) { var c = busy.GetContext(); c.Response.OutputStream.Write(reply, 0, reply.Length); c.Response.Close(); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            // Set back to its start value so the reload goes through the landing path again.
            KnowledgeManager.Landing = true;
            Application.LoadLevel("StartPage");
            Run("wait 3");
            busy.Close();
            // The real server comes back before the assertion, so Dispose and later tests find it
            // running.
            ServerHost = Server.ServerHost.Start(8760, ServerDir);
            // The map is still styled even though every request failed.
            Assert.Equal(StateEnum.unstudied, Point("0Point0").TheCurrentState);
        }

        [Fact]
        public void PointCardShowsThePointAndItsButtonsLeadOn()
        {
            LogInWithBook();
            // A fresh 102 card: both buttons are disabled, so clicking them opens nothing.
            Run("click 0Point1", "wait 1", "click StartChallenge/Button_Challenge", "click StartChallenge/Button_Coach", "wait 1");
            Assert.False(Game.Find("StartChallenge/Button_Challenge").GetComponent<UIButton>().enabled);   // never reviewed nor tried
            Assert.False(Game.Find("StartChallenge/Button_Coach").GetComponent<UIButton>().enabled);       // no mistakes
            Assert.Null(Game.Find("JL_Challenge_Tips(Clone)"));

            // 101 becomes reviewed, with one answer and one mistake, so after the reload its card
            // enables both buttons.
            DataApi.getInstance().ChangeMeta(1, 101, new[] { "is_review", "acount", "ecount" }, new[] { "1", "1", "1" });
            Application.LoadLevel("StartPage");
            Run("wait 3", "click 0Point0", "wait 1");
            Assert.Equal("认识秒", Game.Find("StartChallenge/Label_Title_Name").GetComponent<UILabel>().text);
            Assert.Equal("课本第2页", Game.Find("StartChallenge/Label_Page_Name").GetComponent<UILabel>().text);
            Assert.Equal("共1道错题", Game.Find("StartChallenge/Lable_Wrong_Num").GetComponent<UILabel>().text);
            // The linked-point button opens a panel naming the point linked to 101.
            Run("click StartChallenge/Button_KnowledgePoint_Contact", "wait 1");
            Assert.Equal("时间的计算", Game.Find("Prefabs_KnowledgePiont(Clone)/Label_Title_Nmae").GetComponent<UILabel>().text);
            // Coaching while offline shows the no-network alert instead of opening.
            Run("offline", "click StartChallenge/Button_Coach", "wait 1", "online");
            Assert.Equal(Config.E_NO_NETWORK, Game.Find("Alert/AlertText").GetComponent<UILabel>().text);
            Run("click 0Point1", "wait 1", "click StartChallenge/Button_Challenge", "offline", "click StartChallenge/Button_Coach", "online", "wait 1");
            Assert.Null(Game.Find("JL_Challenge_Tips(Clone)"));       // the locked buttons keep no handler of the point before
            Assert.True(Active("StartChallenge"));
            // From 101's card the challenge opens the answering window.
            Run("click 0Point0", "wait 1", "click StartChallenge/Button_Challenge", "wait 1");
            Assert.Equal(CurrentWindow.DOANSWER, AnswerManager.curr);
            Assert.NotNull(Game.Find("JL_Challenge_Tips(Clone)"));     // its prefab's own script leads on (none in a blank placeholder)
        }

        [Fact]
        public void ACardWhoseAwardPictureFailsShowsNoMedal()
        {
            LogInWithBook();
            DataApi.getInstance().ChangeMeta(1, 102, new[] { "level" }, new[] { "3" });    // no award: the default one, not in the award archive
            Application.LoadLevel("StartPage");
            Run("wait 3", "click 0Point1", "wait 1");
            Assert.True(Active("StartChallenge/Forget_GameObj"));
            Assert.False(Active("StartChallenge/Medallion_GameObj"));
            Texture2D plain = new Texture2D();                                          // the overload for a plain texture fills it
            // Loads a served file into a plain Texture2D through the coroutine, hosted on a
            // KnowPoint; the asserted width is that of the texture passed in.
            Point("0Point1").StartCoroutine(wwwLoadData.LoadTexture(new WWW(Config.ServerUrl + "/files/cover1.png"), plain));
            Run("wait 1");
            Assert.Equal(1, plain.width);
        }

        [Fact]
        public void ACardWithMoreLinkedPointsThanItsLayoutsLeavesTheNextCardWorking()
        {
            LogInWithBook();
            // Six linked points, with repeats, are more than the card has layouts for. 102's card
            // opened next must still fill its title.
            ShareData.getInstance().getMeta("101").higher = "102,103,102,103,102,103";
            Run("click 0Point0", "wait 1", "click 0Point1", "wait 1");
            Assert.Equal("时间的计算", Game.Find("StartChallenge/Label_Title_Name").GetComponent<UILabel>().text);
        }

        [Fact]
        public void AUnitTestButtonOfTheTreeOpensItsUnitsTest()
        {
            LogInWithBook();
            var tree = new GameObject("Tree").AddComponent<StructureLogic>();
            tree.closeBtn = new GameObject("Close");
            // A tree built in code with a close button and one unit-test button named ceyan2.
            tree.unitTestArr = new[] { new GameObject("ceyan2") };
            // The short wait lets the tree's setup hook its buttons before the click.
            Run("wait 0.1", "click ceyan2", "wait 1");
            Assert.Equal("12", UnitTest.unitModel.id);
        }

        [Fact]
        public void QuickReviewFromTheCardMarksThePointReviewed()
        {
            LogInWithBook();
            Run("click 0Point0", "wait 1", "click StartChallenge/Button_Review", "wait 1");
            Assert.Equal("认识秒", Game.Find("QuickReview/titleLabel").GetComponent<UILabel>().text);
            // The third child of the content is the point's first text line.
            Assert.Equal("1分=60秒", Game.Find("QuickReview/content").transform.GetChild(2).GetComponent<UILabel>().text);
            ContentModel byValue = new ContentModel { value = Config.ServerUrl + "/files/cover1.png", w = 160, h = 160 };
            // A picture given by value in its model must load that file.
            UITexture picture = Tools.AddTexture(Game.Find("QuickReview/content").transform, byValue, "", 5, 1);
            Run("wait 1");
            Assert.Equal(1, picture.mainTexture.width);                 // the model's picture, not the no-picture texture
            Run("click QuickReview/content/0", "wait 1");
            Assert.True(Active("QuickReview/content/0/topic0"));
            // Opening the first branch shows its topic and marks 101 reviewed in the user
            // database.
            Assert.Equal(1, Count("SELECT is_review FROM user_meta_info WHERE uid=1 AND metaid=101"));
            Run("click QuickReview/content/2", "wait 1");         // the last branch closes
            Assert.False(Active("QuickReview"));
            Run("click 0Point0", "wait 1");
            // Once reviewed, the card's challenge button is enabled, unlike the fresh card checked
            // in the card test.
            Assert.True(Game.Find("StartChallenge/Button_Challenge").GetComponent<UIButton>().enabled);
        }

        [Fact]
        public void CobwebCardOfAPointLeftForOverThirtyDaysOpensItsReview()
        {
            LogInWithBook();
            // 102 at level 3 with one task, its last good result 31 days back, opens the cobweb
            // card instead of the normal one.
            DataApi.getInstance().ChangeMeta(1, 102, new[] { "level", "task_num", "last_great_time" },
                new[] { "3", "1", DateTime.Now.AddDays(-31).ToString("yyyy-MM-dd HH:mm:ss") });
            Application.LoadLevel("StartPage");
            Run("wait 3", "click 0Point1", "wait 1");
            Assert.True(Active("WipeOut"));
            Run("click WipeOut/startBtn", "wait 1");
            Assert.Equal("时间的计算", Game.Find("QuickReview/titleLabel").GetComponent<UILabel>().text);
        }

        [Fact]
        public void PointDetailShowsThePoint()
        {
            LogInWithBook();
            Run("click 0Point0", "wait 1");
            // KnowledgeManager.meta holds the point whose card the click just opened.
            GameUIManger.getInstance().showWrongDetail(true, KnowledgeManager.meta);
            Run("wait 1");
            Assert.Equal("认识秒", Game.Find("WrongDetail/titleName").GetComponent<UILabel>().text);
            Assert.Equal("知道1分=60秒，会读钟面上的秒。", Game.Find("WrongDetail/titleContent").GetComponent<UILabel>().text);
            // A point with no unit id hides the znyImage part and shows qdImage.
            GameUIManger.getInstance().showWrongDetail(true, new DataModel.Meta { title = "认识秒", forgetLevel = 1 });    // no unit id
            Assert.False(Active("WrongDetail/znyImage"));
            Assert.True(Active("WrongDetail/qdImage"));
            Run("click WrongDetail/closeBtn", "wait 1");
            // The close button hides the detail window.
            Assert.False(Active("WrongDetail"));
        }
    }
}
