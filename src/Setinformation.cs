/*
 * Collects a real name, a nickname and an avatar picture for a phone number given through
 * SetPhone. Start wires each child of the avatar grid to ChildOnClic, which sets the avatar from
 * the child's name and closes the grid. Next requires both texts. It copies them into the shared
 * login model when one exists and opens SetSonpassword in Registered mode with these values, the
 * phone and an empty verification code.
 */
using UnityEngine;

public class Setinformation : MonoBehaviour {
    public UI _UI;
    public string avatar;                                           //用户头像
    public string PhoneNum;                                         //手机号
	void Start () {
        // Default avatar, kept if the user never picks one.
        avatar = "t01";
        foreach (Transform child in _UI.HeadList.transform)
        {                  
            UIEventListener.Get(child.gameObject).onClick += ChildOnClic;
        }
        UIEventListener.Get(_UI.BackButton).onClick += CloseButtonOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
        UIEventListener.Get(_UI.HeadPortraitButton).onClick += HeadPortraitOnClick;
	}
    /// <summary>
    /// 点击头像图表的回调
    /// </summary>
    /// <param name="go"></param>
    void ChildOnClic(GameObject go)
    {
        avatar = go.name;
        // The child's name, minus its first character, is read as a 1-based index. For example,
        // "t03" gives "03", which is 3, so texture index 2. Children must be named a letter
        // followed by digits, in the same order as HeadTextureList.
        string number = go.name.Substring(1, go.name.Length - 1);
        _UI.HeadTexture.mainTexture = _UI.HeadTextureList[int.Parse(number) - 1];
        _UI.HeadWindowsList.SetActive(false);
        // The overlay is destroyed, and Unity's destroyed-object comparison then makes Backgroud
        // equal to null, so HeadPortraitOnClick builds a new one next time.
        Destroy(_UI.Backgroud.gameObject);
    }
    /// <summary>
    /// 点击头像的回调
    /// </summary>
    /// <param name="go"></param>
    void HeadPortraitOnClick(GameObject go)
    {
        _UI.HeadWindowsList.SetActive(true);
        if (_UI.Backgroud == null)
        {
            // The background overlay is added under the ancestor four transform levels up, only
            // when none exists.
            _UI.Backgroud = WindowsAnimtion.AddWindowZero(transform.parent.parent.parent.parent.gameObject, "Prefabs/Login/background");
            _UI.Backgroud.SetActive(true);
        }
    }
    /// <summary>
    /// 跳转下一步
    /// </summary>
    /// <param name="go"></param>
    void NextOnClick(GameObject go)
    {
        // Name and nickname are required. avatar stays "t01" if no picture was picked.
        if (_UI.TheName.value == string.Empty || _UI.Nickname.value == string.Empty)
        {
            GameUIManger.getInstance().showAlert(true, "请输入真实姓名和昵称", "", "", null);
            return;
        }
        // Without a login model, the values still reach SetSonpassword through SetInfo below.
        if (ShareData.getInstance().UesrInfoLoginModel != null)
        {
            ShareData.getInstance().UesrInfoLoginModel.uinfo.realname = _UI.TheName.value;
            ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname = _UI.Nickname.value;
            ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar = avatar;
        }
        // SetSonpassword is built only once. Later clicks do not update its name, nickname or
        // avatar.
        if (_UI.NextWindows == null)
        {
            _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetSonpassword");
            _UI.NextWindows.GetComponent<SetSonpassword>()._UI.BackWindows = gameObject;
            _UI.NextWindows.GetComponent<SetSonpassword>().Statr = SetSonpassword.stateRegistered.Registered;
            _UI.NextWindows.GetComponent<SetSonpassword>().SetInfo(_UI.TheName.value, _UI.Nickname.value, avatar, PhoneNum,"");
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
        }
    }
    /// <summary>
    /// 初始化手机号码
    /// </summary>
    /// <param name="_phone"></param>
    public void SetPhone(string _phone)
    {
        PhoneNum = _phone;
    }
    /// <summary>
    /// 返回的回调
    /// </summary>
    /// <param name="go"></param>
    void BackOnClick(GameObject go)
    {
        // Uses the forward animation toward BackWindows, not AnimtionBack.
        WindowsAnimtion.AnimtionNext(_UI.BackWindows, gameObject);
    }
    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    /// <param name="go"></param>
    void CloseButtonOnClick(GameObject go)
    {
        WindowsAnimtion.AnimationClose(gameObject);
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
        public GameObject HeadPortraitButton;
        public GameObject HeadWindowsList;                          //头像列表
        public GameObject HeadList;                                 //头像列表GRID
        public UIInput TheName;
        public UIInput Nickname;
        public UITexture HeadTexture;
        public Texture[] HeadTextureList;     
        public GameObject Backgroud;                               //点击头像列表的背景

    }
}
