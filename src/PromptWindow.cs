using UnityEngine;

/// <summary>
/// Last screen of registration, reset and the move to a picture password: it shows the phone and
/// the new picture password to remember. The account is logged in already (cookie and ocode are
/// set by the screen before), so Next stores phone, password and auto-login as TheNewLogin does,
/// pushes the data and opens StartPage.
/// </summary>
public class PromptWindow : MonoBehaviour {
    [System.Serializable]
    public class UI
    {
        public GameObject NextButton;
        public UILabel PhoneLabel;
        public UILabel PasswordLabel;
        public UILabel KeybodyMessage;
    }
    public UI _UI;
    public string phoneValue;
    public string passwordValue;

    void Start()
    {
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
    }

    public void SetIPHONEPOSSWARD(string _phone, string _password)
    {
        phoneValue = _phone;
        passwordValue = _password;
        _UI.PhoneLabel.text = _phone;
        _UI.PasswordLabel.text = RotaryTable.Names(_password);
    }

    void NextOnClick(GameObject go)
    {
        UIEventListener.Get(_UI.NextButton).onClick -= NextOnClick;
        Local.SetPhoneValue(phoneValue);
        Local.SetPasswordValue(passwordValue);
        Local.SetAutoLogin(true);
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("登录中", true);
        DataPushALL dp = new DataPushALL();
        StartCoroutine(dp.DataPush(int.Parse(ShareData.getInstance().UesrInfoLoginModel.uid), LoadStartPata));
    }

    void LoadStartPata()
    {
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("登录成功", false);
        Application.LoadLevel("StartPage");
    }
}
