/*
 * Drives an SMS verification-code screen. SendCerifingca shows the phone number and, only while
 * the static CodeSent flag is false, requests a code and starts a 60-second countdown. After any
 * code is sent, Update ticks the countdown once per second and keeps the resend button disabled
 * until it reaches zero. Next submits the typed code, and a result of 1 requests user info, then
 * opens or reuses the SetParePassword window in the matching mode and passes it the phone and
 * code.
 */
using UnityEngine;
using LitJson;
using DataModel;
using System;

public class SetAuthenticationcode : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public GameObject BackButton;
        public GameObject BackWindows;
        public GameObject NextButton;
        public GameObject NextWindows;
        public UILabel phoneLabel;
        public UIInput VerificationcodeLabel;

        public UILabel TimeLabel;//倒计时
        public GameObject ResendButton;//重新发送
    }

    public UI _UI;

    /// <summary>
    /// Static, so it is shared by every instance; it is set by SendCerifingca and emptied when the
    /// countdown reaches zero.
    /// </summary>
    public static string PhoneNum;
    void Start()
    {
        UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;

        UIEventListener.Get(_UI.ResendButton).onClick += ResendOnClick;
    }

    [System.Serializable]
    public enum stateRegistered
    {
        Registered = 0,
        ForgotPassword = 1
    }
    /// <summary>
    /// Selects which code request SendVerificationCode makes and which mode the next window gets,
    /// so it must be set before a code is sent.
    /// </summary>
    public stateRegistered Statr;
    /// <summary>
    /// Static and never reset here, so after the first send, later calls to SendCerifingca only
    /// update the label, and the countdown keeps ticking for every instance.
    /// </summary>
    public static bool CodeSent = false;
    public void SendCerifingca(string _phone)
    {
        _UI.phoneLabel.text = _phone;
        PhoneNum = _phone;
        if (!CodeSent)
        {
            SendVerificationCode();
            CaptchaTime();
        }
        CodeSent = true;
    }
    //重新发送
    void ResendOnClick(GameObject go)
    {
        // Ignores clicks while the countdown still runs, and countDown also removes this handler
        // during that period.
        if(time>0)
        {
            return;
        }
        SendVerificationCode();
        CaptchaTime();
    }

    //发送短信
    void SendVerificationCode()
    {
        // Reads the phone number from the label, so it must be shown before this runs; a Statr
        // that matches neither value sends nothing.
        if (Statr == stateRegistered.ForgotPassword)
        {
            Request.getInstance(Config.LOGIN_FORGETPWDVERIFYCODE).onSuccess += FORGETPWDVERIFYCODE;
            RequestPort.getInstance().RequestForgetpwdVerifycode(_UI.phoneLabel.text);
        }
        else if (Statr == stateRegistered.Registered)
        {
            Request.getInstance(Config.LOGIN_REGISTERVERIFYCODE).onSuccess += REGISTERVERIFYCODE;
            RequestPort.getInstance().RequestRegisterVerifycode(_UI.phoneLabel.text);
        }
    }
    //获取短信验证码
    void REGISTERVERIFYCODE(int _type, string _data)
    {
        // A type of 1 does nothing here, 2 shows the returned text, and 0 shows Config.E_APP.
        if (_type == 1)
        {

        }
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data);
        }
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP);
        }
    }
    void FORGETPWDVERIFYCODE(int _type, string _data)
    {
        if (_type == 1)
        {

        }
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data);
        }
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP);
        }
    }

    //获取用户信息
    void VerifiCode(int _type, string _data)
    {
        if (_type == 1)
        {
            // Parses the returned JSON into the shared login model.
            ShareData.getInstance().UesrInfoLoginModel = JsonMapper.ToObject<UesrInfoLogin>(_data);
        }
    }
    #region 验证倒计时
    /// <summary>
    /// lastTick starts at 0, so the first tick happens once Time.time reaches 1.
    /// </summary>
    float lastTick;
    float now;
    public float time = 60;
	void Update() {
        Timelost();
	}
    void Timelost()
    {
        if (CodeSent)
        {
            now = Time.time;
            // At most one step runs per second, whatever the frame rate, and a long frame still
            // counts only once.
            if (lastTick + 1 <= now)
            {
                countDown();
                lastTick = now;
            }
        }
    }

    void CaptchaTime()
    {
        time=60;
    }
    void countDown()
    {
        // Example: from 60, the first tick gives 59 and greys the button, and the sixtieth gives
        // 0, restores the resend handler and clears PhoneNum. Ticks keep coming at 0, and the
        // clamp holds it there, so the else branch just repeats.
        time--;
        time = Mathf.Clamp(time, 0, 60);
        if (time>0)
        {
            _UI.TimeLabel.text = time.ToString();
            TweenColor.Begin(_UI.ResendButton, 0, new Color32(153,153,153,255));
            UIEventListener.Get(_UI.ResendButton).onClick = null;
        }
        else
        {
            PhoneNum = string.Empty;
            _UI.TimeLabel.text ="重发";
            TweenColor.Begin(_UI.ResendButton, 0, new Color32(128,197,06,255));
            UIEventListener.Get(_UI.ResendButton).onClick = ResendOnClick;
        }
    }
    #endregion
    void NextOnClick(GameObject go)
    {
        // An empty code stops here, before any loading overlay is shown.
        if (string.IsNullOrEmpty(_UI.VerificationcodeLabel.value))
        {
            GameUIManger.getInstance().showAlert(true, "请输入验证码");
            return;
        }
        GameUIManger.getInstance().showLoading(true,"验证中...");
        Request.getInstance(Config.VERIFICATION_CODE).onSuccess = VERIFICATIONCODE;
        RequestPort.getInstance().Verificationcode(_UI.phoneLabel.text,_UI.VerificationcodeLabel.value);
    }
    void VERIFICATIONCODE(int _type, string _data)
    {
        // Hides the overlay first, so every result path ends with it closed.
        GameUIManger.getInstance().showLoading(false, string.Empty);
        if (_type == 1)
        {
            Request.getInstance(Config.LOGIN_GETUSERINFO).onSuccess += VerifiCode;
            RequestPort.getInstance().LOGIN_GETUSERINFO(_UI.phoneLabel.text, _UI.VerificationcodeLabel.value);
            if (Statr == stateRegistered.ForgotPassword)
            {
                // The next window is created once and then reused; its back target and mode are
                // only set on creation.
                if (_UI.NextWindows == null)
                {
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetParePassword");
                    _UI.NextWindows.GetComponent<SetParePassword>()._UI.BackWindows = gameObject;
                    _UI.NextWindows.GetComponent<SetParePassword>().Statr = SetParePassword.stateRegistered.ForgotPassword;
                }
            }
            else if (Statr == stateRegistered.Registered)
            {
                if (_UI.NextWindows == null)
                {
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetParePassword");
                    _UI.NextWindows.GetComponent<SetParePassword>()._UI.BackWindows = gameObject;
                    _UI.NextWindows.GetComponent<SetParePassword>().Statr = SetParePassword.stateRegistered.Registered;
                }
            }
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
            // Runs in both modes, passing the phone and code to the password window.
            _UI.NextWindows.GetComponent<SetParePassword>().SetInfor(_UI.phoneLabel.text, _UI.VerificationcodeLabel.value);
        }
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data);
            // Clears the rejected code so the user types it again.
            _UI.VerificationcodeLabel.value = string.Empty;
        }
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP);
        }
    }

    void BackOnClick(GameObject go)
    {
        // Animates from this window back to the one stored in BackWindows.
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
}
