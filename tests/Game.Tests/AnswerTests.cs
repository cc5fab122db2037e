/*
 * UI-driven tests of the question screen, all steps given to Run as command strings. ChallengeTest
 * logs in the seed account, walks from a knowledge point's card to its challenge, and has helpers
 * for typed fractions and for an all-right run of point 103. Each test opens a challenge, answers
 * by clicks, types and drags, then checks the records in ShareData's metaTaskBack, a component
 * found by path, or the text a tree command returns. LogIn must come before ChallengeAgain;
 * OpenChallenge does both. After the last question the G_UIGrid rows show each result and replay
 * their question.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Opens a knowledge-point challenge of the sample book through the UI: seed account, book 1, the point's card,
    /// its quick review and the review's start button (the card's own Challenge button opens a tip whose start button is
    /// prefab content: the blank placeholder has no Challenge_Tips). Point 101 ("0Point0") draws 5001 A1 (B), 5003 B1 (a typed
    /// blank 13 and a fraction blank 1/2), 5005 D1, 5007 E1, 5009 E2; point 103 ("1Point0") draws 5021 A1 (B), 5023 B1 (1/2),
    /// 5025 A1 (A), 5027 A2 (1, 3), 5029 A2 (1, 3), and on a second challenge 5022 (A), 5024 (1 3/4), 5026 (B), 5028 (1, 2), 5030 (1, 3).</summary>
    public abstract class ChallengeTest : PlayerTest
    {
        /// <summary>Seed account and book 1; test mode first is the phone box's "-13011" (the app restarts at HomePage).</summary>
        protected void LogIn(bool testMode = false)
        {
            StartGame();
            Run("wait 5");
            // The test-mode login runs in full first; the seed-account login below follows in
            // either case.
            if (testMode)
                Run("click Login/LoginButton", "type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1",
                    "type VerifyTheUser(Clone)/phoneInput -13011", "click VerifyTheUser(Clone)/NextButton", "wait 6");
            // The password is the keys 01, 02 and 03 of the password window; "上册" then picks book
            // 1.
            Run("click Login/LoginButton", "type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1",
                "type VerifyTheUser(Clone)/phoneInput 13800000001", "click VerifyTheUser(Clone)/NextButton", "wait 1",
                "click TheNewLogin(Clone)/PasswordWindows/01", "click TheNewLogin(Clone)/PasswordWindows/02",
                "click TheNewLogin(Clone)/PasswordWindows/03", "wait 5", "click 上册", "wait 3");
        }

        protected void OpenChallenge(string point = "0Point0", System.Action inReview = null)
        {
            LogIn();
            ChallengeAgain(point, inReview);
        }

        protected void ChallengeAgain(string point, System.Action inReview = null)
        {
            // Opens the point's quick review; inReview runs while it is shown, before its Button
            // starts the questions.
            Run("click " + point, "wait 1", "click StartChallenge/Button_Review", "wait 1");
            if (inReview != null) inReview();
            Run("click QuickReview/content/Button", "wait 2");
            Assert.Equal("DoAnswer", Scene);
        }

        /// <summary>A fraction typed into the small keyboard's inputs (as hardware keys), the last digit deleted on its pad:
        /// Delete stores the fraction (its Enter needs the fraction layouts, an array of prefab content, and stops there).</summary>
        protected void TypeFraction(string blank, string whole, string num, string den)
        {
            // The denominator gets an extra 0 that DeleteKey takes off again: for den "2" the pad
            // holds "20", then "2", and that delete stores e.g. "#1/2#".
            Run("click " + blank, "type KeyMini/InputZS " + whole, "type KeyMini/InputFZ " + num, "type KeyMini/InputFM " + den + "0", "click KeyMini/DeleteKey");
        }

        /// <summary>Point 103, first challenge, all right (a1 = the toggle for 5021, B is right).</summary>
        protected void AnswerPoint103(string a1 = "ToggleB")
        {
            // topic0 to topic4 are the run's five questions in order; each answer ends with
            // nextBtn.
            Run("click topic0/" + a1, "click DoAnswerWindow/nextBtn", "wait 1");
            // 5023 has a single blank, named without the #2 suffix that 5003's second blank needs.
            TypeFraction("UIInput(Clone)", "", "1", "2");
            // 5027 and 5029 each take toggles 1 and 3; the last nextBtn ends the run and waits for
            // the result rows.
            Run("click DoAnswerWindow/nextBtn", "wait 1", "click topic2/ToggleA", "click DoAnswerWindow/nextBtn", "wait 1",
                "click topic3/Toggle#1", "click topic3/Toggle#3", "click DoAnswerWindow/nextBtn", "wait 1",
                "click topic4/Toggle#1", "click topic4/Toggle#3", "click DoAnswerWindow/nextBtn", "wait 2");
        }

        protected string Sprite(string path) { return Game.Find(path).GetComponent<UISprite>().spriteName; }
    }

    public class AnswerTests : ChallengeTest
    {
        [Fact]
        public void ChallengeTakesTheAnswersAndFinishGradesThemWithTheirTimes()
        {
            OpenChallenge();
            Run("click topic0/ToggleB", "click DoAnswerWindow/nextBtn", "wait 1");
            // Only the fraction blank is filled; the typed blank for 13 stays empty, so 5003 is
            // graded wrong below.
            TypeFraction("UIInput(Clone)#2", "", "1", "2");
            Run("click DoAnswerWindow/nextBtn");
            Assert.True(Game.Find("DoAnswerWindow/notAnswer").activeSelf);        // the typed blank is still empty
            Assert.Equal("题序号:5003", Text("DoAnswerWindow/topicNumber"));
            // A second nextBtn goes on despite the warning and upAnswerBtn steps back, so 5003
            // shows again.
            Run("click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/upAnswerBtn", "wait 1");
            Assert.Equal("题序号:5003", Text("DoAnswerWindow/topicNumber"));
            // Five presses: two for 5003 (warning, then on), one each for 5005, 5007 and 5009, the
            // last ending the run.
            Run("click DoAnswerWindow/nextBtn", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 1",
                "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 2");

            var back = ShareData.getInstance().metaTaskBack;
            Assert.Equal(new[] { "5001", "5003", "5005", "5007", "5009" }, back.showQuestionModel.Select(q => q.qid));
            // Only 5001 is right; 5003 lacks its typed blank and the other three were passed
            // unanswered.
            Assert.Equal(new[] { "1", "0", "0", "0", "0" }, back.showQuestionModel.Select(q => q.right));
            Assert.Equal("[[\"B\"]]", back.showQuestionModel[0].answer);
            // One list per blank: the empty typed blank gives [], the fraction blank its stored
            // "#1/2#".
            Assert.Equal("[[],[\"#1/2#\"]]", back.showQuestionModel[1].answer);
            // Each question's consume is a whole number of at least 1, even for those only passed
            // through.
            Assert.All(back.showQuestionModel, q => Assert.True(int.Parse(q.consume) >= 1));
            // Row 0 is 5001 and row 1 is 5003; topicState2 shows the graded icon.
            Assert.Equal("right_icon", Sprite("G_UIGrid/0/topicState2"));
            Assert.Equal("wrong_icon", Sprite("G_UIGrid/1/topicState2"));
        }

        [Fact]
        public void SmallKeyboardStoresAMixedNumberAndDeletingTheDenominatorClearsIt()
        {
            OpenChallenge();
            Run("click topic0/ToggleB", "click DoAnswerWindow/nextBtn", "wait 1");
            TypeFraction("UIInput(Clone)#2", "2", "3", "4");
            var blank = Game.Find("UIInput(Clone)#2").GetComponent<UserDataModel>().fillmodel.result;
            // Mixed number format #whole|numerator/denominator#, here 2, 3 and 4.
            Assert.Equal("#2|3/4#", blank.GetResultStr());
            // One more delete empties the denominator "4", and with it the whole stored answer.
            Run("click KeyMini/DeleteKey");
            Assert.Equal("", blank.GetResultStr());
            // The numerator input still holds 3; "40" is cut back to "4" by the delete, giving
            // 3/4.
            Run("type KeyMini/InputZS .", "type KeyMini/InputFM 40", "click KeyMini/DeleteKey");
            Assert.Equal("#3/4#", blank.GetResultStr());        // a lone decimal point is no whole part
        }

        [Fact]
        public void ADragItemDroppedOnAContainerWithoutItsOwnTargetGoesIntoTheContainer()
        {
            OpenChallenge();
            // Answers 5001, passes 5003 with its double press and 5005, and stops at 5007.
            Run("click topic0/ToggleB", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "click DoAnswerWindow/nextBtn", "wait 1",
                "click DoAnswerWindow/nextBtn", "wait 1");
            var box = new GameObject("Box");
            box.transform.parent = new GameObject("Holder").transform;
            // Made by the test under Holder, so Holder/Box is the drop's path.
            box.AddComponent<UIDragDropContainer>();        // its reparentTarget left unassigned
            Assert.Equal("ok", Run("drag DragItem#1 Holder/Box").Trim());
            Assert.Equal(box.transform, Game.Find("Holder/Box/DragItem").transform.parent);
        }

        [Fact]
        public void WhiteboardDrawsAndIsClearedOnNext()
        {
            OpenChallenge();
            // topicOpen brings up the whiteboard; one drag across it draws one stroke.
            Run("click DoAnswerWindow/topicOpen", "wait 1", "drag WhiteBoard DoAnswerWindow/nextBtn");
            var board = Game.Find("WhiteBoard").GetComponent<OnScreenDrawing>();
            // Exactly one line, holding 2 points.
            Assert.Equal(2, board.lines.Single().Count);
            Run("click DoAnswerWindow/nextBtn", "wait 1");
            Assert.Empty(board.lines);
        }

        [Fact]
        public void AnAudioButtonPlaysItsSoundAndTheExplanationShowsThePrompt()
        {
            OpenChallenge("0Point0", () =>
            {
                Run("click QuickReview/content/ButtonAudio(Clone)", "wait 0.5");
                Assert.True(Game.Find("Audio(Clone)").GetComponent<AudioSource>().isPlaying);
            });
            // A is wrong for 5001 (B is right), so row 0 shows wrongTitle with its explainBtn; six
            // presses run through 5003 twice, 5005, 5007 and 5009.
            Run("click topic0/ToggleA", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "click DoAnswerWindow/nextBtn", "wait 1",
                "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 1", "click DoAnswerWindow/nextBtn", "wait 2",
                "click G_UIGrid/0/topicState1", "wait 1", "click DoAnswerWindow/wrongTitle/explainBtn", "wait 1");
            Assert.Contains("选 B", Run("tree Explain"));
        }

        [Fact]
        public void ReplayedRowsReadBackTheStoredChoicesAndFraction()
        {
            OpenChallenge("1Point0");
            AnswerPoint103();
            // Row 1 is 5023, whose stored 1/2 comes back into the replayed blank's fenmu input.
            Run("click G_UIGrid/1/topicState1", "wait 1");
            Assert.Equal("2", Game.Find("UIInput(Clone)").transform.Find("Item0/fenmu").GetComponent<UIInput>().value);
            // Row 3 is 5027, replayed as topic0 with toggles 1 and 3 on, as answered.
            Run("click DoAnswerWindow/wrongTitle/closeBtn", "wait 1", "click G_UIGrid/3/topicState1", "wait 1");
            Assert.Equal(new[] { true, false, true }, new[] { "Toggle#1", "Toggle#2", "Toggle#3" }.Select(t => Game.Find("topic0/" + t).GetComponent<UIToggle>().value));
        }

        [Fact]
        public void TestModeBrowsesAQuestionByIdWithItsAnswerAndWarnsOfAnUnknownId()
        {
            LogIn(true);
            // 9999 matches no question, so the scene stays StartPage.
            Run("type KnowledgeWindow/BrowseQuestionGroup 9999", "click BrowseQuestionGroup/BrowseButton", "wait 1");
            Assert.Equal("StartPage", Scene);
            // Exactly one TweenPosition; the check for 3.5 finds that same one enabled again.
            Assert.Single(Game.Find("KnowledgeWindow/BrowseQuestionGroup").GetComponents<TweenPosition>());    // the warning slides in
            Run("type KnowledgeWindow/BrowseQuestionGroup 3.5", "click BrowseQuestionGroup/BrowseButton");
            Assert.True(Game.Find("KnowledgeWindow/BrowseQuestionGroup").GetComponent<TweenPosition>().enabled);  // and again for a decimal
            Run("type KnowledgeWindow/BrowseQuestionGroup 5003", "click BrowseQuestionGroup/BrowseButton", "wait 2");
            Assert.Equal("题序号:5003", Text("DoAnswerWindow/topicNumber"));
            // The Explain view then holds the worked answer for the typed blank, 13.
            Run("click DoAnswerWindow/showAnswerButton", "wait 1");
            Assert.Contains("6 + 7 = 13", Run("tree Explain"));
        }
    }
}
