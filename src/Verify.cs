/*
 * A question gate in front of phone verification. The typed answer must exactly equal one of three
 * accepted strings. Statr, set by the window that opens this one, decides whether a
 * PhoneVerification window (in Registered or ForgotPassword state) or a VerifyTheUser window comes
 * next. A wrong answer raises an alert whose button clears the input. The agreement button shows a
 * privacy panel over a background overlay, which the close button destroys.
 */
using UnityEngine;

public class Verify : MonoBehaviour {
    public enum stateRegistered
    { 
        Registered,   //注册

        ForgotPassword,   // 忘记秘密从登录界面进去

        Loading    // 登录界面---------TabPhone

    
    }
    [System.Serializable]
    public class UI
    {
        public UIInput verifyInput;
        public GameObject NextButton;
	    public GameObject BackButton; 
        public GameObject AgreementButton;
        public GameObject privancy;
        public GameObject CloseAgreementButton;
        public GameObject Backgroud;
        public GameObject NextWindows;
        public GameObject BackWindows;
    }
    /// <summary>
    /// Matched with Equals, so the comparison is exact and sensitive to case and spaces, with no
    /// trimming.
    /// </summary>
    string[] answer = new string[] { "3.14", "3。14", "3点14"};
    public UI _UI;
    public stateRegistered Statr = stateRegistered.Registered;

    // Use this for initialization
    void Start()
    {
        OnClickListener();
    }

    void OnClickListener()
    {
        UIEventListener.Get(_UI.NextButton).onClick += NextBtnOnClick;
        UIEventListener.Get(_UI.BackButton).onClick += CloseBtnOnClick;
        UIEventListener.Get(_UI.AgreementButton).onClick += AgreementOnClick;
        UIEventListener.Get(_UI.CloseAgreementButton).onClick += CloseAgreementOnClick;


       
    }
    void CloseAgreementOnClick(GameObject go)
    {
            // After Destroy, Unity reports Backgroud as null, so the next AgreementOnClick builds
            // a new overlay.
            Destroy(_UI.Backgroud.gameObject);
            _UI.privancy.SetActive(false);
       
    }
    void AgreementOnClick(GameObject go)
    {

        if (_UI.Backgroud == null)
        {
            // The overlay goes under this window's fifth ancestor.
            _UI.Backgroud = WindowsAnimtion.AddWindowZero(transform.parent.parent.parent.parent.parent.gameObject, "Prefabs/Login/background");
            _UI.Backgroud.SetActive(true);       
        }
        _UI.privancy.SetActive(true);

    }
    void BackBtnOnClick(GameObject go)
    {
        // Keeps the registration title; any other title is reset to the login title when leaving.
        if (Login.WindowsName != "注册")
        {
            Login.WindowsName = "登录";
        }
        if (Login.Instance != null)
        {
            Login.Instance.WindowsNameLabel.text = Login.WindowsName;
        }
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    void CloseBtnOnClick(GameObject go)
    {
        if (Login.WindowsName != "注册")
        {
            Login.WindowsName = "登录";
        }
        if (Login.Instance != null)
        {
            Login.Instance.WindowsNameLabel.text = Login.WindowsName;
        }
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    void NextBtnOnClick(GameObject go)//验证
    {
        for (int i = 0; i < answer.Length; i++)
        {
            if (answer[i].Equals(_UI.verifyInput.value))
            {

                if (Statr == stateRegistered.Registered)
                {
                    // The next window is created once and then reused, so a second correct answer
                    // only replays the forward animation to it.
                    if (_UI.NextWindows == null)
                    {
                        
                        _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/PhoneVerification");
                            _UI.NextWindows.GetComponent<PhoneVerification>()._UI.BackWindows = gameObject;
                            _UI.NextWindows.GetComponent<PhoneVerification>().Statr = PhoneVerification.stateRegistered.Registered;
                       }

                }
                else if (Statr == stateRegistered.ForgotPassword)
                {
                    if (_UI.NextWindows == null)
                    {
                        _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/PhoneVerification");
                           _UI.NextWindows.GetComponent<PhoneVerification>()._UI.BackWindows = gameObject;
                            _UI.NextWindows.GetComponent<PhoneVerification>().Statr = PhoneVerification.stateRegistered.ForgotPassword;
                      }

                }
                else if (Statr == stateRegistered.Loading)
                {
                    _UI.verifyInput.text = string.Empty;
                    // Unlike the other states, Loading builds a new VerifyTheUser window on every
                    // correct answer and points its back target at the Login object. This requires
                    // Login.Instance to exist.
                    _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/VerifyTheUser");
                    _UI.NextWindows.GetComponent<VerifyTheUser>()._UI.BackWindows = Login.Instance.gameObject;
                      
                }
                
                // Runs for all three states, and the return then skips the wrong-answer alert.
                WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
                return;
             
            
              

            }
        }
            // Reached only when none of the accepted strings matched. CloseAlertOnClick clears the
            // field and hides the alert.
            GameUIManger.getInstance().showAlert(true, "答案错误，请让家长来帮忙", string.Empty, "确定", CloseAlertOnClick);
        
    }
    void CloseAlertOnClick(GameObject go)
    {
        _UI.verifyInput.value = string.Empty;
        GameUIManger.getInstance().showAlert(false, string.Empty, string.Empty, string.Empty, null);
    }
 

  
}
