using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>LoginPage (issue 4): seed accounts 13800000001 (pictures 010203, text abc123) and 13800000002 (old, text abc123).</summary>
    public class LoginTests : PlayerTest
    {
        string Alert { get { return Text("Alert/AlertText"); } }

        void Pick(string screen, string pictures)
        {
            // The picture password is a string of two-character button names, so "010203" clicks
            // PasswordWindows/01, /02 and /03 in that order. The string must have an even length,
            // or the last Substring(i, 2) throws ArgumentOutOfRangeException.
            for (int i = 0; i < pictures.Length; i += 2) Run("click " + screen + "/PasswordWindows/" + pictures.Substring(i, 2));
            // Gives the screen time to check the whole sequence before the caller asserts.
            Run("wait 2");
        }

        /// <summary>From the choice through the parental question to the phone step.</summary>
        void ToPhoneStep()
        {
            StartGame();
            // 3.14 is the answer the parental question accepts (3.15 is refused in the
            // registration test); Next leads to the VerifyTheUser phone screen.
            Run("wait 5", "click Login/LoginButton", "type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1");
        }

        /// <summary>
        /// The one-second wait lets the server's reply to the number come back before the caller
        /// reads the alert or looks for the next screen.
        /// </summary>
        void Phone(string screen, string phone) { Run("type " + screen + "/phoneInput " + phone, "click " + screen + "/NextButton", "wait 1"); }

        [Fact]
        public void PhoneStepRefusesBadNumbersOpensTheAccountsScreenAndGoesBack()
        {
            ToPhoneStep();
            // A seven-digit number fails the format check.
            Phone("VerifyTheUser(Clone)", "1380000");
            Assert.Equal("手机号格式不正确", Alert);
            // A well-formed number that has no account on the server.
            Phone("VerifyTheUser(Clone)", "13700000009");
            Assert.Equal("此手机号码未注册", Alert);
            Run("type VerifyTheUser(Clone)/phoneInput 13800000001");
            Game.Find("Significance_Thread_CleanRam_Don't destroy").SendMessage("OnApplicationPause");   // its use log goes first
            Run("click VerifyTheUser(Clone)/NextButton", "wait 1");
            Assert.Equal("此手机号码未注册", Alert);      // the log's refusal (not logged in) is not taken as the number's reply
            // The alert still holds the unregistered-number text from the earlier step, yet the
            // picture login screen opens. So the phone check acted on its own reply.
            Assert.NotNull(Game.Find("TheNewLogin(Clone)"));
            Run("click TheNewLogin(Clone)/BackButton", "wait 1");
            // The second seed account has only a text password, so the old-login screen opens
            // instead of the picture one.
            Phone("VerifyTheUser(Clone)", "13800000002");
            Assert.NotNull(Game.Find("TheOldLogin(Clone)"));
            Run("click TheOldLogin(Clone)/BackButton", "wait 1", "click VerifyTheUser(Clone)/BackButton", "wait 1");
            // Backing out of both screens puts the Login panel back at its origin and removes the
            // phone screen.
            Assert.Equal(Vector3.zero, Game.Find("Login").transform.localPosition);
            Assert.Null(Game.Find("VerifyTheUser(Clone)"));
        }

        [Fact]
        public void PicturePasswordLogsInAndAWrongOneIsRefused()
        {
            ToPhoneStep();
            Phone("VerifyTheUser(Clone)", "13800000001");
            // The last picture differs from the seed account's 010203.
            Pick("TheNewLogin(Clone)", "010204");
            // A wrong picture password is reported on the keyboard's message label, not the alert,
            // and the game stays on LoginPage.
            Assert.Equal("手机号或密码错误", Text("TheNewLogin(Clone)/KeybodyMessage"));
            Assert.Equal("LoginPage", Scene);
            // With the right sequence the game reaches StartPage. It stores the phone, the picture
            // password and auto-login, and sets Config.COOK to a non-empty value.
            Pick("TheNewLogin(Clone)", "010203");
            Run("wait 2");
            Assert.Equal("StartPage", Scene);
            Assert.Equal("13800000001", Local.GetPhoneValue());
            Assert.Equal("010203", Local.GetPasswordValue());
            Assert.True(Local.GetAutoLogin());
            Assert.NotEqual("", Config.COOK);
        }

        [Fact]
        public void StoredPhoneOpensItsPicturePasswordAtOnce()
        {
            StartGame();
            Run("wait 5");
            // The phone is stored after the page has loaded, so LoginButton reads it at click
            // time.
            Local.SetPhoneValue("13800000001");
            Run("click Login/LoginButton", "wait 1");
            // A stored phone skips the parental question and the phone step, and opens the picture
            // screen showing the number.
            Assert.Equal("13800000001", Text("TheNewLogin(Clone)/IPONE"));
            Assert.Null(Game.Find("Verify(Clone)"));
            Run("click TheNewLogin(Clone)/BackButton", "wait 1");
            Assert.Equal(Vector3.zero, Game.Find("Login").transform.localPosition);
        }

        [Fact]
        public void OldAccountLogsInWithItsTextPasswordAndMovesToPictures()
        {
            ToPhoneStep();
            Phone("VerifyTheUser(Clone)", "13800000002");
            Run("type TheOldLogin(Clone)/Password wrong1", "click TheOldLogin(Clone)/NextButton", "wait 1");
            // A wrong text password on the old-login screen.
            Assert.Equal("帐号或者密码错误", Alert);
            Run("type TheOldLogin(Clone)/Password abc123", "click TheOldLogin(Clone)/NextButton", "wait 1");
            Run("type SetinformationOLD(Clone)/TheName 李小红", "click SetinformationOLD(Clone)/NextButton", "wait 1");
            Pick("SetSonpasswordOLD(Clone)", "050607");
            // The second entry is the confirmation; a different sequence raises the mismatch
            // alert.
            Pick("SetSonpasswordOLD(Clone)", "050608");
            Run("wait 1");
            Assert.Equal("两次密码输入不一致", Alert);
            Pick("SetSonpasswordOLD(Clone)", "050607");
            Pick("SetSonpasswordOLD(Clone)", "050607");
            Run("wait 2");
            // Matching entries open the prompt window, which lists the names of the three chosen
            // pictures.
            Assert.Equal("龙 蛇 马", Text("PromptWindow(Clone)/PasswordLabel"));
            Run("click PromptWindow(Clone)/NextButton", "wait 2");
            Assert.Equal("StartPage", Scene);
            // The picture password replaces the old account's text password in local storage.
            Assert.Equal("050607", Local.GetPasswordValue());
        }

        [Fact]
        public void RegistrationRefusesWrongAnswerCodeAndShortPasswordThenCreatesTheAccount()
        {
            StartGame();
            Run("wait 5", "click Login/RegisterButton", "type Verify(Clone)/verifyInput 3.15", "click Verify(Clone)/NextButton");
            Assert.Equal("答案错误，请让家长来帮忙", Alert);
            Run("type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1");
            // A badly formatted number raises an alert over the phone screen, while the parental
            // question screen is still in the scene beneath it.
            Phone("PhoneVerification(Clone)", "1380000");
            Run("click Alert/iknowLabel");      // the wrong answer's callback (it empties the answer) is not run again
            Assert.Equal("3.14", Game.Find("Verify(Clone)/verifyInput").GetComponent<UIInput>().value);
            Phone("PhoneVerification(Clone)", "13800000001");
            // The first seed account's number cannot be registered again.
            Assert.Equal("此手机号码已注册", Alert);
            Run("type PhoneVerification(Clone)/phoneInput 13912345678", "click PhoneVerification(Clone)/NextButton");
            // Next pressed before the text message's reply is back: the screen's Start (which hooks the button) and that
            // reply come in the same frame here, so its handler is sent by name, as Unity's SendMessage does
            Game.Find("SetAuthenticationcode(Clone)/VerificationcodeLabel").GetComponent<UIInput>().value = "000000";
            // RequireReceiver makes a missing NextOnClick an error instead of a silent no-op.
            Game.Find("SetAuthenticationcode(Clone)").SendMessage("NextOnClick", Game.Find("SetAuthenticationcode(Clone)/NextButton"), SendMessageOptions.RequireReceiver);
            Run("wait 1");
            Assert.Equal("验证码错误", Alert);
            // A wrong code raises its alert and does not open the password screen.
            Assert.Null(Game.Find("SetParePassword(Clone)"));
            Run("type SetAuthenticationcode(Clone)/VerificationcodeLabel " + ServerHost.LastCode("13912345678"),
                "click SetAuthenticationcode(Clone)/NextButton", "wait 1");
            Run("type SetParePassword(Clone)/FristLabe abc12", "type SetParePassword(Clone)/EndLabe abc12", "click SetParePassword(Clone)/NextButton");
            // Five characters fall short of the 6 to 20 length that the alert states.
            Assert.Equal("仅支持6~20个字母和数字", Alert);
            Run("type SetParePassword(Clone)/FristLabe abc123", "type SetParePassword(Clone)/EndLabe abc123",
                "click SetParePassword(Clone)/NextButton", "wait 1");
            // The tips screen repeats the number being registered.
            Assert.Equal("13912345678", Text("RegispraneTips(Clone)/PhoneLabel"));
            Run("click RegispraneTips(Clone)/NextButton", "wait 1",
                "type Setinformation(Clone)/TheName 小明", "type Setinformation(Clone)/Nickname 明明", "click Setinformation(Clone)/NextButton", "wait 1");
            Assert.Equal("t01", Game.Find("SetSonpassword(Clone)").GetComponent<SetSonpassword>()._avatar);   // no picture picked
            // Chosen once and then confirmed with the same sequence.
            Pick("SetSonpassword(Clone)", "010203");
            Pick("SetSonpassword(Clone)", "010203");
            Run("wait 2", "click PromptWindow(Clone)/NextButton", "wait 2");
            Assert.Equal("StartPage", Scene);
            // The nickname typed at registration reaches the login model that ShareData holds
            // after the account is created.
            Assert.Equal("明明", ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname);
            Assert.Equal("13912345678", Local.GetPhoneValue());
        }

        [Fact]
        public void ForgottenPasswordSetsNewPasswordsAndOnlyTheNewOneLogsIn()
        {
            ToPhoneStep();
            Phone("VerifyTheUser(Clone)", "13800000001");
            Run("click TheNewLogin(Clone)/ForgetPasswordButton", "wait 1",
                "type VerifyForget(Clone)/verifyInput 3.14", "click VerifyForget(Clone)/NextButton", "wait 1");
            // Recovery refuses a number that has no account.
            Phone("PhoneVerification(Clone)", "13700000009");
            Assert.Equal("此手机号码未注册", Alert);
            Phone("PhoneVerification(Clone)", "13800000001");
            // The issued code, a new text password, then a new picture password for the first seed
            // account.
            Run("type SetAuthenticationcode(Clone)/VerificationcodeLabel " + ServerHost.LastCode("13800000001"),
                "click SetAuthenticationcode(Clone)/NextButton", "wait 1",
                "type SetParePassword(Clone)/FristLabe newpass1", "type SetParePassword(Clone)/EndLabe newpass1",
                "click SetParePassword(Clone)/NextButton", "wait 1");
            Pick("SetSonpassword(Clone)", "091011");
            Pick("SetSonpassword(Clone)", "091011");
            Run("wait 2", "click PromptWindow(Clone)/NextButton", "wait 2");
            Assert.Equal("StartPage", Scene);

            StartGame();            // auto-login with the stored new picture password
            Run("wait 5");
            Assert.Equal("StartPage", Scene);
            // The former picture password is stored in its place, so auto-login fails and the game
            // stays on LoginPage. This shows the reset replaced the password on the server.
            Local.SetPasswordValue("010203");
            StartGame();
            Run("wait 5");
            Assert.Equal("LoginPage", Scene);
        }

        [Fact]
        public void OldAccountsForgottenPasswordMovesItToPictures()
        {
            ToPhoneStep();
            Phone("VerifyTheUser(Clone)", "13800000002");
            // The old-login screen's recovery button opens the same parental question as the
            // picture screen's.
            Run("click TheOldLogin(Clone)/ForgerButton", "wait 1",
                "type VerifyForget(Clone)/verifyInput 3.14", "click VerifyForget(Clone)/NextButton", "wait 1");
            Phone("PhoneVerification(Clone)", "13800000002");
            // Unlike the new account's recovery, the old account also passes the information
            // screen before choosing pictures.
            Run("type SetAuthenticationcode(Clone)/VerificationcodeLabel " + ServerHost.LastCode("13800000002"),
                "click SetAuthenticationcode(Clone)/NextButton", "wait 1",
                "type SetParePassword(Clone)/FristLabe newpass1", "type SetParePassword(Clone)/EndLabe newpass1",
                "click SetParePassword(Clone)/NextButton", "wait 1",
                "type Setinformation(Clone)/TheName 李小红", "type Setinformation(Clone)/Nickname 小红", "click Setinformation(Clone)/NextButton", "wait 1");
            Pick("SetSonpassword(Clone)", "121110");
            Pick("SetSonpassword(Clone)", "121110");
            Run("wait 2", "click PromptWindow(Clone)/NextButton", "wait 2");
            Assert.Equal("StartPage", Scene);
            // The old account now logs in with pictures.
            Assert.Equal("121110", Local.GetPasswordValue());
        }

        [Fact]
        public void HiddenCodesSwitchTestModeAndClearTheBooks()
        {
            ToPhoneStep();
            // A negative hidden code typed as the phone turns test mode on in both Config.test and
            // local storage.
            Phone("VerifyTheUser(Clone)", "-13011");
            Assert.Equal(1, Config.test);
            Assert.Equal(1, Local.GetTestMode());
            // After each hidden code, the steps back to the phone screen are walked again.
            Run("wait 5", "click Login/LoginButton", "type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1");
            // This code turns test mode back off in both places.
            Phone("VerifyTheUser(Clone)", "-13010");
            Assert.Equal(0, Config.test);
            Assert.Equal(0, Local.GetTestMode());
            Run("wait 5", "click Login/LoginButton", "type Verify(Clone)/verifyInput 3.14", "click Verify(Clone)/NextButton", "wait 1");
            // A book folder is created so that the next code's removal of book data can be
            // observed.
            Directory.CreateDirectory(Config.BookAssestPath + "/1");
            Phone("VerifyTheUser(Clone)", "-13009");
            Assert.False(Directory.Exists(Config.BookAssestPath + "/1"));
            // After the book folders are cleared, the game is on LoginPage.
            Assert.Equal("LoginPage", Scene);
        }
    }
}
