/*
 * Collects a new password typed twice into two input fields and checks it. It then sends either a
 * forgot-password request or a register request, chosen by Statr, using the Phone and
 * Verificationcode stored earlier through SetInfor. Each request's reply handler is put on the
 * shared Request object before the request goes out. On success code 1, the reply opens the next
 * window once. In the forgot path, PhoneVerification.UserMode picks between SetSonpassword and
 * Setinformation, and the register path opens RegispraneTips. Code 2 shows the text the server
 * returned, and code 0 shows Config.E_APP.
 */
using UnityEngine;
using System;
using DataModel;

public class SetParePassword : MonoBehaviour {
    public UI _UI;
	public string Phone;                                    //手机号码
	public string Verificationcode;                         //验证码
    public string Password;                                 //设置的密码
    /// <summary>
    /// Decides which request NextOnClick sends, so it has to be set before Next is clicked. Both
    /// enum values have a branch there.
    /// </summary>
    public stateRegistered Statr;                           //仅代表已经注册和忘记密码
    /// <summary>
    /// Passed unchanged as the fourth argument of RequestRegister. Only the register path uses it.
    /// </summary>
    public int AgreedTo = 1;

	void Start () {
        // The back button is wired to close this window outright, not to animate back to
        // BackWindows.
        UIEventListener.Get(_UI.BackButton).onClick += CloseButtonOnClick;     
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
	   
	}
    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="go"></param>
    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    /// <summary>
    /// 关闭button
    /// </summary>
    /// <param name="go"></param>
    void CloseButtonOnClick(GameObject go)
    {
        WindowsAnimtion.AnimationClose(gameObject);
    }
    /// <summary>
    /// 跳转下一步
    /// </summary>
    /// <param name="go"></param>
    void NextOnClick(GameObject go)
    {  
        // The loading overlay goes up first. Every failed check below hides it again before
        // returning. When a request is sent, it stays up until the reply handler hides it.
        GameUIManger.getInstance().showLoading(true, "验证中...");    
        // The checks run in order: mismatch first, then length. For example, "abc123" and "abc124"
        // stop here with both fields cleared. "abc12" typed twice passes this check but stops at
        // the next one, since its length is 5.
        if (_UI.FristLabe.value != _UI.EndLabe.value)
        {
            GameUIManger.getInstance().showAlert(true, "两次密码输入不一致", "", "",null);
            _UI.EndLabe.value = "";
            _UI.FristLabe.value = "";
            GameUIManger.getInstance().showLoading(false, "");
            return;
        }
        if (_UI.FristLabe.value.Length < 6)
        {
           
            GameUIManger.getInstance().showAlert(true, "仅支持6~20个字母和数字", "密码格式错误", "",null);
            _UI.EndLabe.value = "";
            _UI.FristLabe.value = "";
            GameUIManger.getInstance().showLoading(false, "");
            return;
        }       
        if (_UI.FristLabe.value == "" || _UI.EndLabe.value == "")
        {
           
            GameUIManger.getInstance().showAlert(true, "请输入密码", "", "",null);
            _UI.EndLabe.value = "";
            _UI.FristLabe.value = "";
            GameUIManger.getInstance().showLoading(false, "");
            return;
        }
        // Both fields hold the same text at this point, so the second one is taken as the
        // password.
        Password = _UI.EndLabe.value;
        //这是进行的忘记密码的操作
        if (Statr == stateRegistered.ForgotPassword)
        {
            // Assigning with = replaces any handler left on this config key's Request object, so
            // the reply comes only to LOGIN_FORGETPWD.
            Request.getInstance(Config.LOGIN_FORGETPWD).onSuccess = LOGIN_FORGETPWD;
            RequestPort.getInstance().RequestForgetPassword(Phone, Password, Verificationcode);
        }
        else if (Statr == stateRegistered.Registered)
        {
            Request.getInstance(Config.LOGIN_REGISTER).onSuccess = REQUESTREGISTER;
            // Application.platform.ToString() sends Unity's runtime platform name, such as
            // "Android" or "IPhonePlayer".
            RequestPort.getInstance().RequestRegister(Phone,Password,Verificationcode,AgreedTo,Application.platform.ToString());
        }
    }
    /// <summary>
    /// 关闭警告窗口回调
    /// </summary>
    /// <param name="go"></param>
    void CloseAlertOnClick(GameObject go) {
        // Calls the alert again with empty texts and clears both password fields, so the user
        // starts typing over.
        GameUIManger.getInstance().showAlert(true, string.Empty, string.Empty, string.Empty, null);
        _UI.EndLabe.value = "";
        _UI.FristLabe.value = "";
    }
    /// <summary>
    /// 返回忘记密码验证返回
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_data"></param>
    void LOGIN_FORGETPWD(int _type, string _data)
    {
        // Hides the loading overlay from NextOnClick first, whatever code came back.
        GameUIManger.getInstance().showLoading(false, "");
        //【成功】（code）1：获取成功     
        if (_type == 1)
        {
            // The next window is built only while none exists. A second success reply after that
            // does nothing here.
            if (_UI.NextWindows == null)
            {
                // UserMode "1" opens SetSonpassword in forgot mode and passes on the phone and
                // code. UserMode "2" shows UpdateTip and opens Setinformation. Any other value
                // opens nothing.
                if (PhoneVerification.UserMode == "1")
                {
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetSonpassword");
                    _UI.NextWindows.GetComponent<SetSonpassword>()._UI.BackWindows = gameObject;
                    _UI.NextWindows.GetComponent<SetSonpassword>().Statr = SetSonpassword.stateRegistered.ForgotPassword;
                    WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
                    _UI.NextWindows.GetComponent<SetSonpassword>().SetPhoneVerfincationcode(Phone, Verificationcode);
                }
                else if (PhoneVerification.UserMode == "2")
                {
                    // UpdateTip is added under the ancestor four transform levels up, not under
                    // Login.UIPLANE like the next window.
                    WindowsAnimtion.AddWindowZero(transform.parent.parent.parent.parent.gameObject, "Prefabs/Login/UpdateTip");
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/Setinformation");
                    _UI.NextWindows.GetComponent<Setinformation>()._UI.BackWindows = gameObject;
                    _UI.NextWindows.GetComponent<Setinformation>().SetPhone(Phone);
                    WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
                }            
            }
        }
        //【输入错误】（code）2
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data, "", "", null);
        }
        //其他异常错误
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP, "", "", null);
        }
    }
    /// <summary>
    /// 返回注册验证返回
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_data"></param>
    void REQUESTREGISTER(int _type, string _data)
    {
        // Same code handling as LOGIN_FORGETPWD. Codes other than 0, 1 and 2 leave the window as
        // it is, with the loading overlay hidden.
        GameUIManger.getInstance().showLoading(false, "");
        //【成功】（code）1：获取成功     
        if (_type == 1)
        {
            if (_UI.NextWindows == null)
            {
                _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/RegispraneTips");
                _UI.NextWindows.GetComponent<RegispraneTips>()._UI.BackWindows = gameObject;
                // RegispraneTips gets the phone and the password taken from EndLabe in
                // NextOnClick.
                _UI.NextWindows.GetComponent<RegispraneTips>().SetPhonePassword(Phone, Password);
                WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
            }
        }
        //【输入错误】（code）2
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data, "", "",null);
        }
        //其他异常错误
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP, "", "", null);
        }
    }
    /// <summary>
    /// 设置所用到的信息
    /// </summary>
    /// <param name="_Phone"></param>
    /// <param name="_VerificationCode"></param>
    public void SetInfor(string _Phone, string _VerificationCode)
    {        
        // Must run before Next is clicked. Both requests send these values as they are.
        Phone = _Phone;
        Verificationcode = _VerificationCode;     
    }
    /// <summary>
    /// UI结构体
    /// </summary>
    [System.Serializable]
    public class UI
    {
        public GameObject BackButton;
        public GameObject BackWindows;
        public GameObject NextButton;
        public GameObject NextWindows;
        public UIInput FristLabe;
        public UIInput EndLabe;
    }   
    //enum决定是注册的还是修改密码的操作
    public enum stateRegistered
    {
        Registered,
        ForgotPassword,
    }
}
