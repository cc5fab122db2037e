/*
 * Runs the settings panel, whose sub-screens in setScene are switched by showScene, and covers
 * avatar picking, version and phone display, a cache flag, exit to login and saving. Start loads
 * the current avatar and nickname from ShareData and wires the button handlers. Picking an avatar
 * only changes headPath and the preview; nothing is sent until the close button calls
 * SaveSetOnClickListener. Its response handler updates ShareData and the KnowledgeManager on
 * success, then destroys the panel whatever the result.
 */
using UnityEngine;
using CleanRam;
using LitJson;
using DataModel;

public class Setting : MonoBehaviour
{
    public GameObject[] setScene;
    public GameObject backButton;
    public UILabel backLabel;
    public GameObject aboutButton;
    public GameObject headButton;
    public GameObject privayButton;
    public GameObject cacheButton;
    public UITexture headImage;//头像；
    public GameObject finishHead;//完成头像选择的按钮
    public GameObject exitButton;//退出
    public UILabel playerName; //玩家姓名
    public GameObject closeSet;//关闭设置界面
    public UIToggle[] selectHead; //改变头像
    public UILabel PhoneText;//当前电话

    public UILabel version;

    private int headId = 0;
    private string headPath = string.Empty;
    public Texture[] HeadList;

    KnowledgeManager knowledgeManager;
    void Start()
    {

        setHeadPath(ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar);

        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + " script start!");
        OnCLickListener();

        // A sibling named KnowledgeWindow under the same parent supplies the KnowledgeManager that
        // gets refreshed after a save.
        GameObject KnowledgeWindow = transform.parent.FindChild("KnowledgeWindow").gameObject;
        if (KnowledgeWindow != null) {
            knowledgeManager = KnowledgeWindow.GetComponent<KnowledgeManager>();
        }

       
        refreshSetWindow();

        PhoneText.text = Local.GetPhoneValue();

        // Config.test 0 shows "v" plus the version and 1 adds the internal-test label; any other
        // value leaves the label unchanged.
        if (Config.test == 0)
        {
            version.text = "v" + Config.version;
        }
        if (Config.test == 1)
        {
            version.text = "内测版 v" + Config.version;
        }

    }

    void OnCLickListener()
    {

        // UIEventListener delegates are multicast, so closeSet runs the save handler and then
        // hiddenAllKeyboard, in the order they were added.
        UIEventListener.Get(closeSet).onClick += SaveSetOnClickListener;//保存关闭按钮
        UIEventListener.Get(cacheButton).onClick += cacheOnClickListenrt;//打开缓存
        UIEventListener.Get(closeSet).onClick += hiddenAllKeyboard;//隐藏

        UIEventListener.Get(headButton).onClick += HeadOnClickListener;//点击头像按钮
        UIEventListener.Get(headButton).onClick += hiddenAllKeyboard;//隐藏


        //注册头像
        for (int i = 0; i < selectHead.Length; i++)
        {
            UIEventListener.Get(selectHead[i].gameObject).onClick += SelectHeadOnClickListener;
        }

        UIEventListener.Get(aboutButton).onClick += AboutOnClickListenr;
        UIEventListener.Get(privayButton).onClick += PrivacyOnClickListener;//隐私政策
        // aboutButton also runs CleanDataOnClick after switching to the about screen.
        UIEventListener.Get(aboutButton).onClick += CleanDataOnClick;
        UIEventListener.Get(exitButton).onClick += ExitOnClickListener;
        UIEventListener.Get(backButton).onClick += AboutBackOnClickListener;


    }

    void cacheOnClickListenrt(GameObject go)
    {
        // Only stores the cache flag "1" locally, and the alert says it applies after a restart.
        Local.SetCache("1");
        GameUIManger.getInstance().showAlert(true, "重启后生效", string.Empty, string.Empty);

    }

    /**保存设置*/
    void SaveSetOnClickListener(GameObject go)
    {
        GameUIManger.getInstance().showLoading(true, "保存中");
        // Assigns with = rather than +=, replacing any success handler already on this request.
        Request.getInstance(Config.USERINFO_UPDATE).onSuccess = this.RequestSuccess;
        RequestPort.getInstance().RequestUpdateUserInfo(headPath,playerName.text,string.Empty);
    }

    private void RequestSuccess(int _type, string _data)
    {
        Debug.Log(_data);
        if (_type == 1)
        {
            GameUIManger.getInstance().showLoading(true, "保存成功");
            GameUIManger.getInstance().showLoading(false, string.Empty);

            // The response JSON replaces uinfo only on type 1; on type 2 ShareData keeps its old
            // values.
            ShareData.getInstance().UesrInfoLoginModel.uinfo = JsonMapper.ToObject<UesrInfoLogin.UserInfo>(_data);
            if (knowledgeManager != null) {
                knowledgeManager.refreshUserInfo(ShareData.getInstance().UesrInfoLoginModel);
            }
        }

        if (_type == 2)
        {
            GameUIManger.getInstance().showLoading(false, string.Empty);
            Debug.Log("保存失败");
        }

        // Every response type reaches this point, so the panel closes and is destroyed even when
        // the save fails.
        gameObject.SetActive(false);
        ThreadCleanRam.CleanRamAll();
        Destroy(gameObject);
    }

    void HeadOnClickListener(GameObject go)
    {
        showScene(2);
    }
    void FinishHeadOnClickListener(GameObject go)
    {
        showScene(0);
    }

    void SelectHeadOnClickListener(GameObject go)
    {
        
        showScene(0);
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " click!" + go.name);

        // The clicked toggle's GameObject name becomes the avatar path, so each avatar toggle must
        // be named in the form setHeadPath parses.
        setHeadPath(go.name);
    }

    void AboutOnClickListenr(GameObject go)
    {
        showScene(1);
    }

    void PrivacyOnClickListener(GameObject go)
    {
        showScene(3);
    }

    void ExitOnClickListener(GameObject go)
    {
        Statistical.UeseExit();
        Local.SetPhoneValue(string.Empty);
        Local.SetPasswordValue(string.Empty);
        Config.COOK = string.Empty;
        Local.SetAutoLogin(false);
        Application.LoadLevel("LoginPage");
    }



    void AboutBackOnClickListener(GameObject go)
    {
        showScene(0);
    }



    /// <summary>
    /// Shows setScene[_index] and hides the rest. Index 0 hides the back button, 1 and 3 set their
    /// own titles, and any other index in range takes the avatar-selection title. An index outside
    /// the array hides every screen and leaves the title as it was.
    /// </summary>
    void showScene(int _index)
    {
        for (int i = 0; i < setScene.Length; i++)
        {
            if (i == _index)
            {
                setScene[i].SetActive(true);

                if (_index == 0)
                {

                    backButton.SetActive(false);
                    backLabel.text = "设置";
                }
                else if (_index == 1)
                {
                    backButton.SetActive(true);
                    backLabel.text = "关于";
                }
                else if (_index == 3) {

                    backButton.SetActive(true);
                    backLabel.text = "隐私政策";

                }
                else
                {
                    backButton.SetActive(true);
                    backLabel.text = "选取头像";
                }

                backLabel.MakePixelPerfect();
            }
            else
            {
                setScene[i].SetActive(false);
            }
        }


    }

    void setHeadId(string _name)
    {
        // Turns on only the selectHead toggle whose name equals _name and turns all the others
        // off.
        for (int i = 0; i < selectHead.Length; i++)
        {
            if (_name.Equals(selectHead[i].name))
            {
                selectHead[i].value = true;
            }
            else
            {
                selectHead[i].value = false;
            }
        }

    }

    public void setHeadPath(string _path)
    {

        headPath = _path;
        if (headImage != null)
        {

            // Drops the first character and parses the rest as a 1-based index into HeadList, so
            // "x3" gives HeadList[2]. headPath is stored before this, so it keeps the new value
            // even if the parse or the index fails.
            headImage.mainTexture = HeadList[int.Parse(_path.Substring(1, _path.Length - 1)) - 1];
        }

    }

    public void refreshSetWindow()
    {
        Debug.Log("avatar" + ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar);
        Debug.Log("name" + ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname);
        Debug.Log("sex" + ShareData.getInstance().UesrInfoLoginModel.uinfo.sex);

    
        if (headImage != null)
        {
         
        }
    
        if (playerName != null)
        {
            // Only the nickname is copied here; the avatar preview is set by setHeadPath in Start.
            playerName.text = ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname;
        }

    }

    private void hiddenAllKeyboard(GameObject go = null)
    {
    }
    void CleanDataOnClick(GameObject go)
    {
    }
}
