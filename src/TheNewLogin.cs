/*
 * Runs the password login for the phone shown on screen. Update polls the RotaryTable password
 * wheel each frame, and once its ID is 3, LoginClick runs one second later and sends the request.
 * loginSuccess stores the user model, cookie and credentials, then requests the ocode.
 * LOGIN_GETTOVERDUE pushes the user data and loads the StartPage scene when the push finishes.
 * Failure paths close the wheel and show a message instead.
 */
using UnityEngine;
using LitJson;
public class TheNewLogin : MonoBehaviour {
    [System.Serializable]
    public class UI
    {
    public  GameObject BackButton; 
    public  GameObject ForgetPasswordButton;
    public GameObject BackWindows;
    public GameObject ForgetPasswordWindows;
    public GameObject TheLabel;
    public GameObject IHONETheLabel;
    public UILabel IPONE;
    public GameObject TabButton;
    public GameObject KeybodyMessage;
    public RotaryTable PasswordWindows;
    public GameObject KeybodyAnimation;      
    }
    public UI _UI;
    public string passwordValue;
    public string phoneValue;
	// Use this for initialization
	void Start () {
        // With no stored phone, the button shows the back icon and returns to BackWindows. With a
        // stored phone, it shows the close icon and closes this window.
        if (Local.GetPhoneValue() == string.Empty)
        {
            _UI.BackButton.GetComponent<UISprite>().spriteName = "back_icon";
            _UI.BackButton.GetComponent<UISprite>().MakePixelPerfect();
            UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        }
        else{
            _UI.BackButton.GetComponent<UISprite>().spriteName = "close_btn";
            _UI.BackButton.GetComponent<UISprite>().MakePixelPerfect();
            UIEventListener.Get(_UI.BackButton).onClick += CloseOnClick;
        }       
        UIEventListener.Get(_UI.ForgetPasswordButton).onClick += ForgetPasswordOnClick; 
        UIEventListener.Get(_UI.TabButton).onClick += TabPhoneClick;        
      
                
            
        
       
	}
    void CloseOnClick(GameObject go)
    {
        WindowsAnimtion.AnimationCloseCoroutine(gameObject);
    }
    void Update()
    { 
        CheckPasswordPicked();
    }
    void TabPhoneClick(GameObject go)
    {
        // Switching phone clears the stored phone, password and cookie, and empties the phone
        // field on the previous window before returning to it.
        Local.SetPhoneValue(string.Empty);
        Local.SetPasswordValue(string.Empty);
        Config.COOK = string.Empty;
        _UI.BackWindows.GetComponent<VerifyTheUser>()._UI.phoneInput.value = string.Empty;
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);    
    }
   
    void ForgetPasswordOnClick(GameObject go)
    {
        Login.WindowsName = "重新设置密码";
        if (Login.Instance != null)
        {
            Login.Instance.WindowsNameLabel.text = Login.WindowsName;
        }
        // The forgot-password window is built once, in ForgotPassword state, pointing back here.
        // Later clicks still change the title but open nothing.
        if (_UI.ForgetPasswordWindows == null )
        {
            _UI.ForgetPasswordWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/VerifyForget");
            _UI.ForgetPasswordWindows.GetComponent<Verify>()._UI.BackWindows = gameObject;
            _UI.ForgetPasswordWindows.GetComponent<Verify>().Statr = Verify.stateRegistered.ForgotPassword;
            WindowsAnimtion.AnimtionNext(_UI.ForgetPasswordWindows, gameObject);
            
        }
       
        
    }
    public void SetPhone(string _Phone)
    {
        _UI.IPONE.text = _Phone;
        // Chooses the visible caption by whether a phone is stored locally, not by the value
        // passed in.
        if (Local.GetPhoneValue() == string.Empty)
        {
            _UI.TheLabel.SetActive(true);
            _UI.IHONETheLabel.SetActive(false);
        }
        else
        {
            _UI.TheLabel.SetActive(false);
            _UI.IHONETheLabel.SetActive(true);
        }

    }
    void Tologin()
    {
        Invoke("LoginClick", 1f);
    }

    void CloseMessage()
    {
        _UI.KeybodyMessage.GetComponent<UILabel>().text = string.Empty;
    }
    

    void CheckPasswordPicked()
    {


        // Acts when the wheel's ID is 3 and immediately sets it to 4, so the login is scheduled
        // once instead of on every frame.
        if (_UI.PasswordWindows.ID == 3)
        {
          
            _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("登录中", true);
            Tologin();
            _UI.PasswordWindows.ID = 4;
        }
      


    }
    public void LoginClick()
    {

        passwordValue = _UI.PasswordWindows.password[0] + _UI.PasswordWindows.password[1] + _UI.PasswordWindows.password[2];
        phoneValue = _UI.IPONE.text;
       
        // With no network, the request is never sent. Instead the loading indicator is hidden, an
        // alert is shown and the wheel is closed.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameUIManger.getInstance().showLoading(false, string.Empty);
            GameUIManger.getInstance().showAlert(true, Config.E_NO_WIFI, string.Empty, string.Empty, null);
            _UI.PasswordWindows.close();
            return;
        }
        RequestPort.getInstance().RequestLogin(phoneValue, passwordValue);
        // The callback is registered on the shared request after RequestLogin is called. Assigning
        // onSuccess replaces any earlier handler.
        Request.getInstance(Config.LOGIN_LOGIN).onSuccess = loginSuccess;

    }
    public void loginSuccess(int _type, string data)
    {

        // Auto-login is cleared first and set again only on success. CancelInvoke drops any Invoke
        // still pending on this component.
        Local.SetAutoLogin(false);
        CancelInvoke();

        if (_type == 1)
        {
            ShareData.getInstance().UesrInfoLoginModel = JsonMapper.ToObject<DataModel.UesrInfoLogin>(data);
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;//cook

            RequestPort.getInstance().LOGIN_GETTOVERDUE(_UI.IPONE.text, ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGIN_GETTOVERDUE;
            // The phone and password are saved locally only after a successful response.
            Local.SetPhoneValue(_UI.IPONE.text);
            Local.SetPasswordValue(passwordValue);
            Local.SetAutoLogin(true);
          }
      
       
        else if (_type == 2)
        {
            // Type 2 wipes the stored credentials. If data is 9999, an unregistered-number alert
            // is also shown.
            Local.SetPhoneValue(string.Empty);
            Local.SetPasswordValue(string.Empty);
            _UI.PasswordWindows.close();
            _UI.KeybodyAnimation.GetComponent<Animation>().Play();
            _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("手机号或密码错误", false);
            if (data == "9999")
            {
                GameUIManger.getInstance().showAlert(true, "该手机号未注册", string.Empty, string.Empty, null);
            }

        }
        else if (_type == 0)
        {
            _UI.PasswordWindows.close();
            GameUIManger.getInstance().showAlert(true, Config.E_APP, string.Empty, string.Empty, null);
        }


    }
    void  LOGIN_GETTOVERDUE(int _type, string _data)
    {
        if (_type == 1)
        {
          

            Debug.Log(_data);
            JsonData data = JsonMapper.ToObject(_data);
            Config.Ocode = data["ocode"].ToString();
            Debug.Log("Ocode" + Config.Ocode);
        }
             
        // Runs whether or not the ocode request succeeded. The uid must parse as an int, or
        // int.Parse throws before the push starts.
        DataPushALL dp = new DataPushALL();
        StartCoroutine(dp.DataPush(int.Parse(ShareData.getInstance().UesrInfoLoginModel.uid), LoadStartPata));
        
    }
    void LoadStartPata()
    {
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("登录成功", false);
        Application.LoadLevel("StartPage");
    }
}
