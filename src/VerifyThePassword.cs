/*
 * Checks a typed password for the phone set through SetPhone before profile editing. NextOnClick
 * sends a login request and shows a loading indicator, which loginSuccess hides. On success,
 * loginSuccess stores the user model and cookie, adds an UpdateTip under the great-grandparent and
 * requests the ocode. LOGIN_GETTOVERDUE then opens the SetinformationOLD window once and passes it
 * the phone and password.
 */
using UnityEngine;
using LitJson;

public class VerifyThePassword : MonoBehaviour {
    [System.Serializable]
    public class UI
    {
       
       public GameObject NextButton;
       public GameObject BackButton;
        public GameObject ForgerButton;
         public GameObject ForgerWindows;
       public GameObject BackWindows;
       public GameObject NextWindows;
       public UIInput Password;
       
    }
    public UI _UI;
   

   
    public string phoneValue;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
        UIEventListener.Get(_UI.ForgerButton).onClick += ForgerOnClick;
	}

    void ForgerOnClick(GameObject go)
    {
        Login.WindowsName = "重新设置密码";
        if (Login.Instance != null)
        {
            Login.Instance.WindowsNameLabel.text = Login.WindowsName;
        }
        // The forgot-password window is built once, in ForgotPassword state, with this window as
        // its back target.
        if (_UI.ForgerWindows == null )
        {
          
            _UI.ForgerWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/VerifyForget");
            _UI.ForgerWindows.GetComponent<Verify>()._UI.BackWindows = gameObject;
            _UI.ForgerWindows.GetComponent<Verify>().Statr = Verify.stateRegistered.ForgotPassword;
            WindowsAnimtion.AnimtionNext(_UI.ForgerWindows, gameObject);
        
        }
        
    }
    void NextOnClick(GameObject go)
    {
        // Only emptiness is checked; any non-empty password is sent as typed.
        if (_UI.Password.value.Length <= 0)
        {
            GameUIManger.getInstance().showAlert(true, "请输入密码", string.Empty, string.Empty, null);
            return;
        }
        
        RequestPort.getInstance().RequestLogin(phoneValue, _UI.Password.value);
        // Assigning onSuccess replaces any handler that another window set on the shared login
        // request.
        Request.getInstance(Config.LOGIN_LOGIN).onSuccess = loginSuccess;
        GameUIManger.getInstance().showLoading(true, "验证中...");
    }
    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
       
    }
    void loginSuccess(int _type, string _data)
    {
        GameUIManger.getInstance().showLoading(false, string.Empty);

        if (_type == 1)
        {
         


            // The tip is added before the response is parsed, so it appears even if parsing
            // throws.
            WindowsAnimtion.AddWindowZero(transform.parent.parent.parent.gameObject, "Prefabs/Login/UpdateTip");
            ShareData.getInstance().UesrInfoLoginModel = JsonMapper.ToObject<DataModel.UesrInfoLogin>(_data);
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;//cook

            RequestPort.getInstance().LOGIN_GETTOVERDUE(phoneValue, ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGIN_GETTOVERDUE;
            
            
        }
        else if (_type == 2)
        {
            GameUIManger.getInstance().showAlert(true, "帐号或者密码错误", string.Empty, string.Empty, null);

        }
        else if (_type == 0)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_APP, string.Empty, string.Empty, null);
        }

    }
    void LOGIN_GETTOVERDUE(int _type, string _data)
    {
        if (_type == 1)
        {

         
         
                JsonData data = JsonMapper.ToObject(_data);
                Config.Ocode = data["ocode"].ToString();
                Debug.Log("Ocode" + Config.Ocode);

                // The next window opens only on type 1 and only if none was created before. Other
                // types just log.
                if (_UI.NextWindows == null)
                {
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetinformationOLD");
                    _UI.NextWindows.GetComponent<SetinformationOLd>()._UI.BackWindows = gameObject;
                    WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
                    // Called after the window is created and animated, passing on the password
                    // still held in the input field.
                    _UI.NextWindows.GetComponent<SetinformationOLd>().GetUesrInfo(phoneValue, _UI.Password.value);
                }
            }
           
        
        Debug.Log("登录成功");
       
       


    }
    public void SetPhone(string _Phone)
    {
        // Must be set before NextOnClick. This is the phone sent with the login and ocode requests
        // and passed on to the next window.
        phoneValue = _Phone;
    }
}
