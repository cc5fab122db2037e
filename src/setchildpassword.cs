/*
 * Runs the screen where a three-symbol password is chosen twice on the RotaryTable and then
 * registered. SetUserInfor supplies the phone number and account names beforehand. Update watches
 * PasswordWindows.ID. Each time it reaches 3, the three picks are joined into FristLabe in the
 * first round and EndLabe in the second, and after the second round NextOnClick compares them. A
 * match sends the register request, whose reply handlers store the login data and open
 * PromptWindow. A mismatch or failed reply resets to round 0.
 */
using UnityEngine;
using DataModel;
using LitJson;
using System;
using System.Security.Cryptography;

public class setchildpassword : MonoBehaviour
{
    public UI _UI; // 组件UI
    public string _name;
    public string _nickname;
    public string _verifycode;
    public string _phonenum;
    public string _Password;
    public string _avatar;
    public string FristLabe;
    public string EndLabe;
    /// <summary>
    /// Counts finished rounds. At 0 and 1 the first and second entries are awaited, 2 schedules
    /// NextOnClick, and 3 stops both the submit and the wheel closing.
    /// </summary>
    public int TheNumberOf=0;
    /// <summary>
    /// While true, Passwordclose shows the second-round prompt. It turns false once both rounds are
    /// in.
    /// </summary>
    bool BoolTheSecond=true;
    bool canReadPick = true;
    [System.Serializable]
    public class UI
    {
        /// <summary>
        /// 返回按钮
        /// </summary>
        public GameObject BackButton;
        /// <summary>
        /// 返回窗口
        /// </summary>
        public GameObject BackWindows;
        /// <summary>
        /// 下一页窗口
        /// </summary>
        public GameObject NextWindows;
        /// <summary>
        /// 旋转器 加载条 文字
        /// </summary>
        public UILabel KeybodyMessage;
        /// <summary>
        /// 旋转器
        /// </summary>
        public RotaryTable PasswordWindows;
        /// <summary>
        /// 键盘动画
        /// </summary>
        public GameObject keybody;
        //提醒按照 输入密码的内容进行提示
        public UILabel AccordingToLabel;
        public UILabel lengtolabel;
        public GameObject content;
    }
    void CloseMessage()
    {
        this._UI.KeybodyMessage.text=string.Empty;
    }
    // 介绍:实现初始化操作
    void Start()
    {
        UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
    }
    void TheSecond()
    {
        if (BoolTheSecond)
        {
            this._UI.AccordingToLabel.text = "[646464]请再输入一次[-]";
            this._UI.lengtolabel.text = "两次输入必须一致";
            // The content restarts at x 2048 and slides to 0 over 0.5 s to mark the second round.
            _UI.content.transform.localPosition = new Vector3(2048, 0, 0);
            TweenPosition.Begin(_UI.content, 0.5f, Vector3.zero);
        }
    }
    void Passwordclose()
    {
        TheSecond();
        // After the second entry the count is already 3, so the wheel is not closed here.
        if (TheNumberOf < 3)
        {
            _UI.PasswordWindows.close();
        }
        canReadPick = true;
    }
    // 介绍:实时监听(调试)
    void Update()
    {
        if (canReadPick&&_UI.PasswordWindows.ID == 3)
        {
            canReadPick = false;
            if (TheNumberOf == 0)
            {
                // Example: picks "a", "b" and "c" give "abc", so the order of picks matters in the
                // later comparison.
                FristLabe = _UI.PasswordWindows.password[0] + _UI.PasswordWindows.password[1] + _UI.PasswordWindows.password[2];
            }
            if (TheNumberOf == 1)
            {
                EndLabe = _UI.PasswordWindows.password[0] + _UI.PasswordWindows.password[1] + _UI.PasswordWindows.password[2];
            }
            // Passwordclose runs 1 s later, and only then is canReadPick reset. An ID still at 3 in the
            // meantime is not read again.
            Invoke("Passwordclose",1);
           
           TheNumberOf++;
        }
       
        // Reached in the same frame as the second read. Setting the count to 3 keeps this block
        // from scheduling NextOnClick again.
        if (TheNumberOf == 2)
        {
            this.BoolTheSecond = false;
            Invoke("NextOnClick", 1);
            TheNumberOf = 3;
        }


        // _name is re-read from the shared login model every frame, and the round-0 prompt below
        // is rewritten every frame as well.
        if (ShareData.getInstance().UesrInfoLoginModel != null)
        {
            _name = ShareData.getInstance().UesrInfoLoginModel.uinfo.realname;
        }
        if (TheNumberOf == 0)
        {
            this._UI.AccordingToLabel.text = "[646464]和" + _name+"一起设置[-][3197fa]学生密码[-]";
            this._UI.lengtolabel.text = "任选3个生肖图案组成学生密码，即生肖密码";
        }
    }
    /// <summary>
    /// 下一页 
    /// </summary>
    public void NextOnClick()
    {
        // A mismatch clears both entries and the password, and sets ID to 0 so Update does not
        // re-read the old picks. It then returns to round 0 and shows an alert.
        if (FristLabe != EndLabe)
        {
            BoolTheSecond = true;
            TheNumberOf=0;
            _UI.PasswordWindows.ID = 0;
            _UI.PasswordWindows.close();
            _Password = string.Empty;
            FristLabe = string.Empty;
            EndLabe = string.Empty;
            GameUIManger.getInstance().showAlert(true, "两次密码输入不一致", string.Empty, string.Empty, null);

            return;
        }

        _Password = FristLabe;
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("验证中", true);
        Debug.Log("_name" + _name);
        Debug.Log("_nickname" + _nickname);
        Debug.Log("_avatar" + _avatar);
        // The handler is set before the request goes out, so the reply reaches LOGINCREGISTER.
        Request.getInstance(Config.LOGIN_CREGISTER).onSuccess = LOGINCREGISTER;
        RequestPort.getInstance().login_cregister(_phonenum, this._Password,
        string.Empty, _name,
        _nickname,
        _avatar);
        Debug.Log(_phonenum +
        string.Empty + _name +
        _nickname +
        _avatar);
    }
    public void SetUserInfor(string _Phone, string _PasswordS)
    {
        // NextOnClick replaces the password stored here with FristLabe on a match. Names and
        // avatar are copied only when a login model already exists.
        this._phonenum = _Phone;
        this._Password = _PasswordS;

        if (ShareData.getInstance().UesrInfoLoginModel != null)
        {
            _name = ShareData.getInstance().UesrInfoLoginModel.uinfo.realname;
            _nickname = ShareData.getInstance().UesrInfoLoginModel.uinfo.nickname;
            _avatar = ShareData.getInstance().UesrInfoLoginModel.uinfo.avatar;
        }
    }



    private void LOGINCREGISTER(int _type, string _data)
    {
        Debug.Log(_type);
        BoolTheSecond = false;
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel(string.Empty, false);
        GameUIManger.getInstance().showLoading(false, string.Empty);
        // _type 1 is success. A 2 plays the keyboard's Animation, and a 0 shows Config.E_APP; both
        // failures return to round 0 with empty entries.
        if (_type == 1)
        {
            TheNumberOf = 3;
            ShareData.getInstance().UesrInfoLoginModel = JsonMapper.ToObject<UesrInfoLogin>(_data);
            // The reply's cookie goes into Config.COOK, and the uid is sent with the phone number
            // in the overdue request.
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;
            RequestPort.getInstance().LOGIN_GETTOVERDUE(_phonenum, ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGINGETTOVERDUE;
        }
        else if (_type == 2)
        {
            BoolTheSecond = true;
            FristLabe = string.Empty;
            EndLabe = string.Empty;
            _UI.keybody.GetComponent<Animation>().Play();
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
        }
        else if (_type == 0)
        {
            BoolTheSecond = true;
            FristLabe = string.Empty;
            EndLabe = string.Empty;
            GameUIManger.getInstance().showAlert(true, Config.E_APP, string.Empty, string.Empty, null);
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
        }
    }
    private void LOGINGETTOVERDUE(int _type, string _data)
    {
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel(string.Empty, false);
        if (_type == 1)
        {

            JsonData _jsondate = JsonMapper.ToObject(_data);
            // ocode is stored only on a type 1 reply, but the prompt window below opens for any
            // reply type, once, with the phone number and chosen password.
            Config.Ocode = _jsondate["ocode"].ToString();
            Debug.Log("Ocode" + Config.Ocode);

        }
        if (_UI.NextWindows == null)
        {
            _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/PromptWindow");
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, this.gameObject);
            _UI.NextWindows.GetComponent<PromptWindow>().SetIPHONEPOSSWARD(_phonenum, _Password);
        }
    }
    /// <summary>
    /// 单击 返回 按钮
    /// </summary>
    private void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, this.gameObject);
    }
}
