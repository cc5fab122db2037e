/*
 * Drives whole challenges through the running game and checks the results in three places: the
 * local user database, the sprites and labels on screen, and the fake server's JSON state. Value
 * reads one scalar from the user database as text. Pushed finds a question-log entry that has
 * reached the server. TagCause presses a wrong-cause toggle by calling its handler. The tests rely
 * on order: a task is answered, then TaskFinish is clicked through, and only on leaving for
 * StartPage are the local rows pushed and then cleared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Task results, the coach, tagging causes and redoing a similar question (issue 8).</summary>
    public class ResultTests : ChallengeTest
    {
        /// <summary>
        /// Turns the scalar from UserDb into text so that numbers and strings compare the same way,
        /// and keeps null as null; a count(*) of five becomes "5".
        /// </summary>
        static string Value(string sql) { object v = UserDb(sql); return v == null ? null : v.ToString(); }
        /// <summary>
        /// Searches every user's USERQUESTIONLOG and returns the first entry with this qid, or null
        /// if nothing has been pushed yet, so indexing the result then throws instead of failing an
        /// assertion.
        /// </summary>
        LitJson.JsonData Pushed(int qid)
        {
            foreach (LitJson.JsonData user in ServerState["users"])
                foreach (LitJson.JsonData log in user["USERQUESTIONLOG"])
                    if ((int)log["qid"] == qid) return log;
            return null;
        }

        /// <summary>The cause toggles of the wrong-question panel are prefab content (WrongTitle.wrong.toggle stays empty on the
        /// blank placeholder): the game's own handler is called as a toggle named by its cause number would call it.</summary>
        void TagCause(int cause) { Game.Find("DoAnswerWindow/wrongTitle").SendMessage("ToggleBtnOnClick", new GameObject(cause.ToString()), SendMessageOptions.RequireReceiver); }

        [Fact]
        public void AllRightRaisesTheLevelLogsTheTaskShowsRowsAndCardsAndReturnsToTheMap()
        {
            OpenChallenge("1Point0");
            // Read before the task so the end of the test can show that the push replaced the
            // user's version.
            string version = Value("SELECT version FROM user_version WHERE uid=1");
            AnswerPoint103();
            // Five right answers on a point that starts at level 0 (the task log's start_level)
            // finish it at level 3.
            Assert.Equal("3", Value("SELECT level FROM user_meta_info WHERE uid=1 AND metaid=103"));
            Assert.Equal("0", Value("SELECT start_level FROM user_meta_task_log WHERE uid=1 AND metaid=103"));
            Assert.Equal("3", Value("SELECT finish_level FROM user_meta_task_log WHERE uid=1 AND metaid=103"));
            Assert.Equal("5", Value("SELECT count(*) FROM user_question_log WHERE uid=1 AND metaid=103 AND right=1"));
            // The fraction answer is stored as the JSON of a nested array of strings.
            Assert.Equal("[[\"#1/2#\"]]", Value("SELECT answer FROM user_question_log WHERE qid=5023"));
            // Each of the five result rows shows the right icon.
            Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("right_icon", Sprite("G_UIGrid/" + i + "/topicState2")));
            Run("click TaskFinish/NextButton", "wait 2");
            // Below level 4 the award panel offers three cards.
            Assert.Equal(3, Game.Find("UI_PaperAward/G_Card").transform.childCount);
            Run("click P_Card(Clone)#1", "wait 2");
            // Picking the first card writes an award name on the point's row.
            Assert.False(string.IsNullOrEmpty(Value("SELECT award FROM user_meta_info WHERE uid=1 AND metaid=103")));
            Run("click TaskFinish/NextButton", "wait 3");
            Assert.Equal("StartPage", Scene);
            // The entry reaches the server on the way out, and the reply is taken after StartPage
            // loads.
            Assert.Equal(1, (int)Pushed(5023)["right"]);                 // pushed on the way out, and its reply taken after the load
            // Once the push succeeds, the local question log is emptied.
            Assert.Equal("0", Value("SELECT count(*) FROM user_question_log WHERE uid=1"));
            Assert.NotEqual(version, Value("SELECT version FROM user_version WHERE uid=1"));
            // The map point's component now reports the up-to-standard state.
            Assert.Equal(StateEnum._Uptostandard, Game.Find("1Point0").GetComponent<KnowPoint>().TheCurrentState);
            Run("click 1Point0", "wait 1");
            Assert.Equal("已挑战1次", Text("StartChallenge/Lable_Challenge_Num"));

            // all six pictures held: one is given again, never the archive they came in
            for (int i = 1; i <= 6; i++) UserDb("INSERT INTO user_meta_info (uid, booksid, metaid, award) VALUES (1, 1, " + (900 + i) + ", 'award0" + i + ".png')");
            // Getaward still returns a picture name when all six pictures are already held.
            Assert.EndsWith(".png", DataApi.getInstance().Getaward(1, 1, 103));
        }

        [Fact]
        public void AllRightFromLevelThreeGivesFourAndTheMedal()
        {
            OpenChallenge("1Point0");
            AnswerPoint103();
            // The first, all-right run brings point 103 to level 3 and returns to the map.
            Run("click TaskFinish/NextButton", "wait 2", "click P_Card(Clone)#1", "wait 2", "click TaskFinish/NextButton", "wait 3");
            ChallengeAgain("1Point0");
            Run("click topic0/ToggleA", "click DoAnswerWindow/nextBtn", "wait 1");
            TypeFraction("UIInput(Clone)", "1", "3", "4");
            Run("click DoAnswerWindow/nextBtn", "wait 1", "click topic2/ToggleB", "click DoAnswerWindow/nextBtn", "wait 1",
                "click topic3/Toggle#1", "click topic3/Toggle#2", "click DoAnswerWindow/nextBtn", "wait 1",
                "click topic4/Toggle#1", "click topic4/Toggle#3", "click DoAnswerWindow/nextBtn", "wait 2");
            // The second attempt is served a different set of questions from the first, which held
            // 5023.
            Assert.Equal(new[] { "5022", "5024", "5026", "5028", "5030" }, ShareData.getInstance().metaTaskBack.showQuestionModel.Select(q => q.qid));
            Assert.Equal("4", Value("SELECT level FROM user_meta_info WHERE uid=1 AND metaid=103"));
            // Value takes the first row, so ORDER BY id DESC reads the newest task log, which
            // starts at 3.
            Assert.Equal("3", Value("SELECT start_level FROM user_meta_task_log WHERE uid=1 AND metaid=103 ORDER BY id DESC"));
            Run("click TaskFinish/NextButton", "wait 2");
            // At level 4 the panel shows the medal group and builds no card grid.
            Assert.True(Game.Find("UI_PaperAward/G_Award").activeSelf);
            Assert.Null(Game.Find("UI_PaperAward/G_Card"));
        }

        [Fact]
        public void AWrongAnswerSetsLevelTwoKeepsTheGreatTimeAndItsRowReplaysTheAnswerWhereACauseIsTaggedOffline()
        {
            OpenChallenge("1Point0");
            // Captured before the task to show that a wrong answer leaves it untouched.
            string great = Value("SELECT last_great_time FROM user_meta_info WHERE uid=1 AND metaid=103");
            // Choosing A on the first question makes the task fail.
            AnswerPoint103("ToggleA");
            Assert.Equal("2", Value("SELECT level FROM user_meta_info WHERE uid=1 AND metaid=103"));
            Assert.Equal("0", Value("SELECT start_level FROM user_meta_task_log WHERE uid=1 AND metaid=103"));
            Assert.Equal(great, Value("SELECT last_great_time FROM user_meta_info WHERE uid=1 AND metaid=103"));
            Assert.Equal("wrong_icon", Sprite("G_UIGrid/0/topicState2"));
            Assert.Null(Game.Find("UI_PaperAward"));                      // no award for a failed task
            // Opening a result row replays the question with the user's own answer.
            Run("click G_UIGrid/0/topicState1", "wait 1");
            Assert.True(Game.Find("topic0/ToggleA").GetComponent<UIToggle>().value);
            Assert.Equal("wrong_icon", Sprite("DoAnswerWindow/wrongTitle/rightWrongImg"));
            TagCause(3);
            Assert.Equal("jscw_M", Sprite("DoAnswerWindow/wrongTitle/wrongCauseBtn"));
            // The cause is written to the local row at once, before any push.
            Assert.Equal("3", Value("SELECT reason FROM user_question_log WHERE qid=5021"));
            Assert.Equal("1,0,1", DataApi.getInstance().GetqCount(1, 103, 1));     // wrong answers: all, reason 0, reason above 0
            Run("wait 2");      // then pushed
            // After the wait the server's copy carries the same cause.
            Assert.Equal(3, (int)Pushed(5021)["reason"]);
        }

        /// <summary>A challenge of point 101 with 5001 wrong, closed (pushed), then the card's Coach and the guide's button.</summary>
        void OpenCoach()
        {
            OpenChallenge();
            // Only the first question gets an answer and the rest are passed with nextBtn. Then
            // the task is closed, which pushes it, and point 0Point0's card, Coach and the guide's
            // first button are opened.
            Run("click topic0/ToggleA", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "click DoAnswerWindow/nextBtn", "wait 1",
                "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 2",
                "click TaskFinish/NextButton", "wait 3", "click 0Point0", "wait 1",
                "click StartChallenge/Button_Coach", "wait 1", "click JL_Wrong_Topic_Guide_Tips(Clone)/Button1", "wait 2");
        }

        [Fact]
        public void CoachListsThePointsWrongQuestionsAndReplaysOneLockedWithTheUsersAnswer()
        {
            OpenCoach();
            Assert.Equal("DoAnswer", Scene);
            // All five questions of the challenge are listed as wrong.
            Assert.Equal(5, Game.Find("WrongTopic/grid").transform.childCount);
            Assert.Equal("新增5道错题，共5道错题", Text("WrongTopic/errorLabel"));
            Run("click TopicCheck_Button#1", "wait 1");
            var toggle = Game.Find("topic0/ToggleA");
            Assert.True(toggle.GetComponent<UIToggle>().value);
            // The replayed toggles have their colliders off, so the question is locked.
            Assert.Contains("collider=off", Run("tree topic0/ToggleA"));
            // A click on a locked toggle returns an error and leaves its value as it was.
            Assert.StartsWith("error", Run("click topic0/ToggleA"));
            Assert.True(toggle.GetComponent<UIToggle>().value);
            Assert.Equal("题序号:5001", Text("DoAnswerWindow/topicNumber"));
        }

        [Fact]
        public void ACauseTaggedFromTheCoachIsSentToTheServerAndTheListShowsIt()
        {
            OpenCoach();
            Run("click TopicCheck_Button#1", "wait 1");
            // Pressed from the coach's replay, not right after a task.
            TagCause(2);
            Run("wait 2");
            Assert.Equal(2, (int)Pushed(5001)["reason"]);
            Run("click DoAnswerWindow/wrongTitle/closeBtn", "wait 2");
            // Closing the question updates the list row's cause sprite.
            Assert.Equal("bljty_M", Sprite("LabelSprite#1"));
        }

        [Fact]
        public void ASimilarQuestionIsRedoneLoggedAndItsResultShown()
        {
            OpenCoach();
            // The recur button opens a similar question, 5002, on the Recur panel.
            Run("click TopicCheck_Button#1", "wait 1", "click DoAnswerWindow/wrongTitle/recurBtn", "wait 1");
            Assert.Equal("题序号:5002", Text("Recur/topicNumber"));
            Run("click Recur/parent/topic0/ToggleA", "click Recur/nextBtn", "wait 1");
            // The redone question is logged locally as right.
            Assert.Equal("1", Value("SELECT right FROM user_question_log WHERE qid=5002"));
            // Its result is shown on the wrong-question title.
            Assert.Equal("right_icon", Sprite("DoAnswerWindow/wrongTitle/rightWrongImg"));
        }
    }
}
