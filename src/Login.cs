using UnityEngine;

/// <summary>
/// Controller of scene LoginPage. It sits on the login choice panel (LoginObject), beside the
/// screen container UIPLANE under the sliding background (SlideBackgroundMain). "登录" opens the
/// parental question in login mode (then VerifyTheUser), or, with a stored phone, that phone's
/// picture-password screen at once; "注册" opens the parental question in register mode.
/// </summary>
public class Login : MonoBehaviour {
    public static Login Instance;
    public static GameObject UIPLANE;                   //各个窗口的父物体
    public static GameObject LoginObject;               //登录选项窗口
    public static GameObject SlideBackgroundMain;       //随键盘上下滑动的背景
    public static string WindowsName = "登录";          //标题
    public UILabel WindowsNameLabel;
    [System.Serializable]
    public class UILoad
    {
        public GameObject LoadOptionWindows;            //登录、注册选项
        public GameObject LoginButton;
        public GameObject RegisterButton;
    }
    public UILoad UI_Load;

    void Awake()
    {
        Instance = this;
        LoginObject = gameObject;
        SlideBackgroundMain = transform.parent.gameObject;
        UIPLANE = transform.parent.Find("UIPLANE").gameObject;
    }

    void Start()
    {
        WindowsNameLabel.text = WindowsName;
        UIEventListener.Get(UI_Load.LoginButton).onClick += LoginOnClick;
        UIEventListener.Get(UI_Load.RegisterButton).onClick += RegisterOnClick;
    }

    void LoginOnClick(GameObject go)
    {
        WindowsName = "登录";
        WindowsNameLabel.text = WindowsName;
        ClearWindows();
        if (Local.GetPhoneValue() != string.Empty)
        {
            GameObject verifyUser = WindowsAnimtion.AddWindows(UIPLANE, "Prefabs/Login/VerifyTheUser");
            verifyUser.GetComponent<VerifyTheUser>()._UI.BackWindows = gameObject;
            WindowsAnimtion.AnimtionNext(verifyUser, gameObject);
            verifyUser.GetComponent<VerifyTheUser>().NextButtonOnClick();
        }
        else
        {
            OpenVerify(Verify.stateRegistered.Loading);
        }
    }

    void RegisterOnClick(GameObject go)
    {
        WindowsName = "注册";
        WindowsNameLabel.text = WindowsName;
        ClearWindows();
        OpenVerify(Verify.stateRegistered.Registered);
    }

    /// <summary>
    /// A new run starts from this panel: screens a former run left off screen (e.g. the parental
    /// question, which VerifyTheUser's Back skips) go.
    /// </summary>
    void ClearWindows()
    {
        foreach (Transform child in UIPLANE.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void OpenVerify(Verify.stateRegistered _state)
    {
        GameObject verify = WindowsAnimtion.AddWindows(UIPLANE, "Prefabs/Login/Verify");
        verify.GetComponent<Verify>()._UI.BackWindows = gameObject;
        verify.GetComponent<Verify>().Statr = _state;
        WindowsAnimtion.AnimtionNext(verify, gameObject);
    }
}
