/*
 * Drives the phone-number step of login. Start wires the Back and Next buttons and prefills any
 * phone number saved by Local. Pressing Next first lets Tabplatform act on fixed test codes.
 * Validation then checks the number's format and asks the server whether it is an old or a new
 * account. ValidationSuccess reads the reply, instantiates the matching login window under
 * Login.UIPLANE, hands it this object as its back window along with the phone number, and slides
 * it in through WindowsAnimtion. The parameterless NextButtonOnClick skips the server check and
 * uses the saved number.
 */
using UnityEngine;
using System;

using LitJson;
using DataModel;

public class VerifyTheUser : MonoBehaviour
{
    public UI _UI; // 组件UI
    public  enum  ENUMLogin
    {
        OldSlogin,  //旧的账号
        NewSlogin   //新的账号
    }
    public ENUMLogin loginStart;        //标示登入类型
    // 介绍:实现初始化操作
    void Start()
    {
        // UIEventListener.Get works on the given objects, so _UI.BackButton and _UI.NextButton
        // must be assigned before Start runs.
        UIEventListener.Get(_UI.BackButton).onClick+=BackButtonOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextButtonOnClick;
        if (Local.GetPhoneValue() != null)
        {
            _UI.phoneInput.value = Local.GetPhoneValue();
        }
    }
    /// <summary>
    /// 单击( 下一页 )事件
    /// </summary>
    public void NextButtonOnClick(GameObject go)
    {
        Tabplatform();
        Validation(_UI.phoneInput.value);
    }
    /// <summary>
    /// 单击( 下一页 )事件
    /// </summary>
    public void NextButtonOnClick()
    {
        // Start does not hook this overload to the button; it runs the test-code check and then
        // ValidationAccount, with no server request.
        Tabplatform();
        ValidationAccount();
    }
    /// <summary>
    /// 单击 返回 按钮
    /// </summary>
    private void BackButtonOnClick(GameObject go)
    {
        // Turns the login options back on before sliding. BackWindows must carry a Login
        // component, or this line throws.
        _UI.BackWindows.GetComponent<Login>().UI_Load.LoadOptionWindows.SetActive(true);
        // Slides BackWindows in from the left and this window out to the right, then destroys this
        // window after 0.5 s.
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, this.gameObject);
    }
    /// <summary>
    /// 测试模式切换
    /// </summary>
    public void Tabplatform()
    {
        // Each fixed value is compared with the whole input text. On -13011 or -13010, the
        // persistent helper objects are destroyed, the test flag is stored in Config and Local,
        // and HomePage is loaded. On -13009, the folder at Config.BookAssestPath is deleted. Any
        // other text changes nothing.
        if (_UI.phoneInput.GetComponent<UIInput>().value == "-13011")
        {
            Destroy(GameObject.Find("Significance_Thread_CleanRam_Don't destroy"));
            Destroy(GameObject.Find("DebugProject"));
            Config.test = 1;
            Local.SetTestMode("1");
            Application.LoadLevel("HomePage");
        }
        else if (_UI.phoneInput.GetComponent<UIInput>().value == "-13010")
        {
            Destroy(GameObject.Find("Significance_Thread_CleanRam_Don't destroy"));
            Destroy(GameObject.Find("DebugProject"));
            Config.test = 0;
            Local.SetTestMode("0");
            Application.LoadLevel("HomePage");
        }
        else if (_UI.phoneInput.GetComponent<UIInput>().value == "-13009")
        {
            CachaFile.DeleteFolder(Config.BookAssestPath);
        }
    }
    /// <summary>
    /// 验证用户是否存在
    /// </summary>
    private void ValidationAccount()
    {
        // Does nothing unless Local holds a saved number. The input is overwritten with that
        // number, and loginStart is set to NewSlogin, so the switch opens TheNewLogin.
        if (Local.GetPhoneValue() != string.Empty)
        {
            _UI.phoneInput.value = Local.GetPhoneValue();
            loginStart = ENUMLogin.NewSlogin;
            switch (this.loginStart)
            {
                case ENUMLogin.OldSlogin:
                    if (_UI.OLDNextWindows == null && _UI.OLDNextWindows == null)
                    {
                        _UI.OLDNextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/TheOldLogin");
                        _UI.OLDNextWindows.GetComponent<VerifyThePassword>()._UI.BackWindows = this.gameObject;
                        _UI.NextWindows = _UI.OLDNextWindows;
                        WindowsAnimtion.AnimtionNext(_UI.NextWindows, this.gameObject);
                        _UI.NextWindows.GetComponent<VerifyThePassword>().SetPhone(_UI.phoneInput.value);
                    }
                    break;
                case ENUMLogin.NewSlogin:

                    if (_UI.NewNextWindows == null)
                    {
                        _UI.NewNextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/TheNewLogin");
                        _UI.NewNextWindows.GetComponent<TheNewLogin>()._UI.BackWindows = this.gameObject;
                        _UI.NextWindows = _UI.NewNextWindows;
                        _UI.NextWindows.GetComponent<TheNewLogin>().SetPhone(_UI.phoneInput.value);
                        WindowsAnimtion.AnimtionNext(_UI.NextWindows, this.gameObject);
                    }
                    break;
            }
        }
    }
    #region 判断登录窗口

    /// <summary>
    /// 判断登录窗口
    /// </summary>
    /// <param name="_phone"></param>
    private void Validation(string _phone)
    {
        // checkPhoneInput returns strings: index 0 is "false" for a rejected number, and index 1
        // then holds the message shown in the alert.
        string[] checkResult = UserinfoApi.GetInstance().checkPhoneInput(_phone);
        if (checkResult[0] == "false")
        {
            this._UI.phoneInput.value = string.Empty;
            GameUIManger.getInstance().showAlert(true, checkResult[1], string.Empty, string.Empty, null);
        }
        else
        {
            // The handler is registered on the shared request before the request is sent, so the
            // reply reaches ValidationSuccess. That method also hides the loading indicator shown
            // here.
            Request.getInstance(Config.LOGIN_CHECKNEWPASSWORD).onSuccess = ValidationSuccess;
            RequestPort.getInstance().DETERMINEOLDORNEW(_phone);
            GameUIManger.getInstance().showLoading(true, "验证中...");
        }
    }

    /// <summary>
    /// 判断登录窗口
    /// </summary>
    private void ValidationSuccess(int _type, string _data)
    {
        // _type 1 is a reply with JSON data, 2 carries a message shown as is, and 0 shows the
        // generic Config.E_APP alert. Any other value only hides the loading indicator.
        GameUIManger.getInstance().showLoading(false, string.Empty);
        if (_type == 1)
        {

            JsonData _JsonData = JsonMapper.ToObject(_data);
            // status 1 means a new account and 2 an old one. Any other status clears the input,
            // reports the number as unregistered, and returns before any window opens.
            if ((int)_JsonData["status"] == 1)
            {
                loginStart = ENUMLogin.NewSlogin;
            }
            else if ((int)_JsonData["status"] == 2)
            {
               loginStart = ENUMLogin.OldSlogin;
            }
            else {
                this._UI.phoneInput.value = string.Empty;
                GameUIManger.getInstance().showAlert(true, "此手机号码未注册", string.Empty, "知道了", null);
                return;
                
            }
            switch (this.loginStart)
            {
                case ENUMLogin.OldSlogin:
                    // Each window is cached in _UI, so a repeated reply for the same account type
                    // opens nothing once its window exists.
                    if (_UI.OLDNextWindows == null)
                    {
                        _UI.OLDNextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/TheOldLogin");
                        _UI.OLDNextWindows.GetComponent<VerifyThePassword>()._UI.BackWindows = this.gameObject;
                        _UI.NextWindows = _UI.OLDNextWindows;
                        WindowsAnimtion.AnimtionNext(_UI.NextWindows, this.gameObject);
                        _UI.NextWindows.GetComponent<VerifyThePassword>().SetPhone(_UI.phoneInput.value);
                    }
                    break;
                case ENUMLogin.NewSlogin:

                    if (_UI.NewNextWindows == null)
                    {
                        _UI.NewNextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/TheNewLogin");
                        _UI.NewNextWindows.GetComponent<TheNewLogin>()._UI.BackWindows = this.gameObject;
                        _UI.NextWindows = _UI.NewNextWindows;
                        _UI.NextWindows.GetComponent<TheNewLogin>().SetPhone(_UI.phoneInput.value);
                        WindowsAnimtion.AnimtionNext(_UI.NextWindows, this.gameObject);
                    }
                    break;
            }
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
    #endregion

    private void CloseAlertOnClick(GameObject go)
    {
        GameUIManger.getInstance().showAlert(false, string.Empty, string.Empty, string.Empty, null);
        this._UI.phoneInput.value = string.Empty;
    }
    /// <summary>
    /// Serializable, so Unity lists these references in the Inspector. The window fields are also
    /// filled at run time with the windows this screen creates.
    /// </summary>
    [System.Serializable]
    public class UI
    {
        /// <summary>
        /// 下一页 按钮
        /// </summary>
        public GameObject NextButton;
        /// <summary>
        ///  返回按钮
        /// </summary>
        public GameObject BackButton;
        /// <summary>
        /// 电话号码输入框
        /// </summary>
        public UIInput phoneInput;
        /// <summary>
        /// 旧账号登录窗口
        /// </summary>
        public GameObject OLDNextWindows;
        //新账号登录窗口
        public GameObject NewNextWindows;
        /// <summary>
        ///  下一页窗口
        /// </summary>
        public GameObject NextWindows;
        /// <summary>
        /// 返回页面窗口
        /// </summary>
        public GameObject BackWindows;
        /// <summary>
        /// 更新提示
        /// </summary>
        public GameObject UpdateTips;
        /// <summary>
        /// 开光登陆背景
        /// </summary>
        public GameObject Backgorud;
    }

}
