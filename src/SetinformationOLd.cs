/*
 * Collects a real name, nickname and avatar for the logged-in user and then opens the
 * child-password window. The window that opens this one calls GetUesrInfo to pass the phone and
 * password and to prefill the nickname and avatar from ShareData. Picking an avatar stores that
 * child's name in avatar and shows the matching texture. NextOnClick writes the three values into
 * the shared login model.
 */
using UnityEngine;
public class SetinformationOLd : MonoBehaviour
{
    /// <summary>
    /// Inspector references. HeadTextureList is indexed by the number in an avatar name minus one.
    /// </summary>
    [System.Serializable]
    public class UI
    {
        public GameObject BackButton;
        public GameObject BackWindows;
        public GameObject NextButton;
        public GameObject NextWindows;
        public GameObject HeadPortraitButton;
        public GameObject HeadWindowsList;
        public GameObject HeadList;
        public UIInput TheName;
        public UIInput Nickname;
         public UITexture HeadTexture;
         public Texture[] HeadTextureList;
         public GameObject Backgroud;

    }

    public UI _UI;
    public string phonenum;
    public string Password;
    public string avatar = "t01";
	// Use this for initialization
	void Start () {
        avatar = "t01";
	// Every direct child of HeadList becomes an avatar choice, and the child's GameObject name is
	// used as the avatar key.
	foreach (Transform child in _UI.HeadList.transform)
	{
        UIEventListener.Get(child.gameObject).onClick += ChildOnClic;          

        
	}
     UIEventListener.Get(_UI.BackButton).onClick += CloseOnClick;
     UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
     UIEventListener.Get(_UI.HeadPortraitButton).onClick += HeadPortraitOnClick;

       
	}

    void NextOnClick(GameObject go)
    {
        if (_UI.TheName.value == string.Empty || _UI.Nickname.value == string.Empty)
        {
            GameUIManger.getInstance().showAlert(true, "请输入真实姓名和昵称", string.Empty, string.Empty, null);
            return;
        }
        if (ShareData.getInstance().UesrInfoLoginModel!=null )
        {
            ShareData.getInstance().UesrInfoLoginModel.uinfo.realname = _UI.TheName.value;
            ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname = _UI.Nickname.value;
            ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar = avatar;
            Debug.Log("avatar" + ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar);
            
        }
      
      
       // The next window is created only once. Clicking again still saves the fields but opens
       // nothing.
       if (_UI.NextWindows == null)
       {
        


        _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/SetSonpasswordOLD");
        _UI.NextWindows.GetComponent<setchildpassword>()._UI.BackWindows = gameObject;
        WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
        _UI.NextWindows.GetComponent<setchildpassword>().SetUserInfor(phonenum, Password);
     }
    }

    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    void CloseOnClick(GameObject go)
    {
        WindowsAnimtion.AnimationClose(gameObject);
    }
    void ChildOnClic(GameObject go)
    {
        Debug.Log("头像");
        avatar = go.name;
        // Drops the leading letter and parses the rest. For example, t03 gives 03, which parses to
        // 3 and selects texture index 2. A name with no numeric tail makes int.Parse throw.
        string  number = go.name.Substring(1, go.name.Length - 1);
        _UI.HeadTexture.mainTexture = _UI.HeadTextureList[int.Parse(number) - 1];
        _UI.HeadWindowsList.SetActive(false);
        // Removes the overlay that HeadPortraitOnClick created. Unity then reports the field as
        // null, so the next open builds a fresh overlay.
        Destroy(_UI.Backgroud.gameObject);
    }
    void HeadPortraitOnClick(GameObject go)
    {
        _UI.HeadWindowsList.SetActive(true);
           // The overlay is added under this window's fourth ancestor, and only when none exists.
           if (_UI.Backgroud == null)
           {
               _UI.Backgroud = WindowsAnimtion.AddWindowZero(transform.parent.parent.parent.parent.gameObject, "Prefabs/Login/background");
               _UI.Backgroud.SetActive(true);
           }

    }
    public void GetUesrInfo(string _phonenum, string _password)
    {
        phonenum = _phonenum;
        Password = _password;
        if (ShareData.getInstance().UesrInfoLoginModel != null)
        {
            _UI.Nickname.value = ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname;
            avatar = ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar;
            // Uses the same parsing as ChildOnClic, so the stored avatar must be a letter followed
            // by a number within HeadTextureList's length.
            string number = avatar.Substring(1, avatar.Length - 1);
            _UI.HeadTexture.mainTexture = _UI.HeadTextureList[int.Parse(number) - 1];
        }   
    }
}
