/*
 * Checks the typed phone number locally, then asks the server which account it belongs to, and
 * either stops with an alert or slides to the verification-code screen. NextOnClick attaches
 * CheckSuccess to the shared LOGIN_CHECKNEWPASSWORD request before sending. CheckSuccess detaches
 * itself on the first reply. The code screen is built on the first pass and reused on later
 * passes.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Phone step of registration and of the forgotten password. The number is checked with the
/// server first: registration needs an unknown number, a reset a known one, whose account kind
/// (status 1 picture password, 2 old text password) is kept in UserMode for SetParePassword.
/// Then the code screen slides in and the code is sent.
/// </summary>
public class PhoneVerification : MonoBehaviour {
    public enum stateRegistered
    {
        Registered,         //注册
        ForgotPassword      //忘记密码
    }
    [System.Serializable]
    public class UI
    {
        public GameObject BackButton;
        public GameObject NextButton;
        public UIInput phoneInput;
        /// <summary>
        /// Not serialized, so it is never filled in the inspector and must be set in code before
        /// Back is tapped.
        /// </summary>
        [System.NonSerialized]
        public GameObject BackWindows;
        [System.NonSerialized]
        public GameObject NextWindows;
    }
    public UI _UI;
    public stateRegistered Statr;
    /// <summary>
    /// 账号类型: "1" 新账号(生肖密码), "2" 旧账号(文字密码)
    /// </summary>
    public static string UserMode = string.Empty;

    void Start()
    {
        UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
    }

    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }

    void NextOnClick(GameObject go)
    {
        // Index 0 is "false" when the number fails the local check, and index 1 then holds the
        // message to show.
        string[] checkResult = UserinfoApi.GetInstance().checkPhoneInput(_UI.phoneInput.value);
        if (checkResult[0] == "false")
        {
            _UI.phoneInput.value = string.Empty;
            GameUIManger.getInstance().showAlert(true, checkResult[1], string.Empty, string.Empty, null);
            return;
        }
        GameUIManger.getInstance().showLoading(true, "验证中...");
        // Plain assignment replaces any handler already on this request, and it must be set before
        // the send below so the reply reaches CheckSuccess.
        Request.getInstance(Config.LOGIN_CHECKNEWPASSWORD).onSuccess = CheckSuccess;
        RequestPort.getInstance().DETERMINEOLDORNEW(_UI.phoneInput.value);
    }

    void CheckSuccess(int _type, string _data)
    {
        // Detaching first means a later reply on the same request id will not run this screen's
        // logic again.
        Request.getInstance(Config.LOGIN_CHECKNEWPASSWORD).onSuccess -= CheckSuccess;
        GameUIManger.getInstance().showLoading(false, string.Empty);
        // Type 1 carries the JSON reply, type 2 a server message in _data, and type 0 falls back
        // to the app's general error text.
        if (_type == 1)
        {
            int status = (int)JsonMapper.ToObject(_data)["status"];
            // Only statuses 1 and 2 count as an existing account; any other value is treated as
            // unregistered.
            bool registered = status == 1 || status == 2;
            if (Statr == stateRegistered.Registered && registered)
            {
                GameUIManger.getInstance().showAlert(true, "此手机号码已注册", string.Empty, "知道了", null);
                return;
            }
            if (Statr == stateRegistered.ForgotPassword && !registered)
            {
                GameUIManger.getInstance().showAlert(true, "此手机号码未注册", string.Empty, "知道了", null);
                return;
            }
            UserMode = status.ToString();
            if (_UI.NextWindows == null)
            {
                // The mode and back link are set only when the screen is first built.
                _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetAuthenticationcode");
                _UI.NextWindows.GetComponent<SetAuthenticationcode>()._UI.BackWindows = gameObject;
                _UI.NextWindows.GetComponent<SetAuthenticationcode>().Statr = Statr == stateRegistered.Registered
                    ? SetAuthenticationcode.stateRegistered.Registered : SetAuthenticationcode.stateRegistered.ForgotPassword;
            }
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
            // The code goes to the number as it is typed now, so a corrected number on a later tap
            // gets its own code.
            _UI.NextWindows.GetComponent<SetAuthenticationcode>().SendCerifingca(_UI.phoneInput.value);
        }
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, _data, string.Empty, string.Empty, null);
        }
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP, string.Empty, string.Empty, null);
        }
    }
}
