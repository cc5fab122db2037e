/*
 * Sets a student password made of three pictures picked on a RotaryTable, entered twice, then
 * sends a forgot-password or register request chosen by Statr. Update polls the picker. Each time
 * its ID reaches 3, it stores the three picks as the first or second entry, and Passwordclose
 * resets the picker one second later. TheNumberOf tracks progress: 0 is the first entry, 1 the
 * second, and 2 means both are done, after which it is set to 3 while NextOnClick runs a second
 * later. A success reply stores the login model and cookie and asks LOGIN_GETTOVERDUE, whose reply
 * opens PromptWindow with the phone and password.
 */
using UnityEngine;
using System;
using DataModel;
public class SetSonpassword : MonoBehaviour {
	public UI _UI;
    /// <summary>
    /// Chooses the back-button style in Start, the label source in Update and the request in
    /// NextOnClick. It needs to be set before Start runs.
    /// </summary>
    public stateRegistered Statr;
    public string _name;                        //真实姓名
    public string _nickname;                    //昵称
    public string _verifycode;                  //验证码
    public string _phonenum;                    //手机号码
    public string _Password;                    //设置密码
    public string _avatar;                      //头像
    public string FristLabe;                   //第一次输入的密码
    public string EndLabe;                     //第二次输入的密码
    /// <summary>
    /// Goes 0 → 1 → 2 as entries are read. Update then sets it to 3, which stops it from reading or
    /// submitting again. A mismatch or a rejected reply puts it back to 0.
    /// </summary>
    public int TheNumberOf = 0;                //第几次输入
    /// <summary>
    /// While true, closing the picker shows the "enter again" prompt. It is cleared after both
    /// entries and on each reply, and set again when a reply rejects the password.
    /// </summary>
    bool BoolTheSecond = true;                 //第二次相同密码提示判断
    /// <summary>
    /// Blocks Update from reading the picker again until Passwordclose runs. Without it, ID 3 would
    /// be read on every frame.
    /// </summary>
    bool canReadPick = true;
    private void CloseMessage()
    {
        _UI.KeybodyMessage.text = "";
    }
    /// <summary>
    /// 初始化
    /// </summary>
	void Start () {
        // Registered shows a back arrow that animates back to BackWindows. ForgotPassword shows a
        // 35×35 close icon that closes this window.
        if (Statr == stateRegistered.Registered)
        {
            _UI.BackButton.GetComponent<UISprite>().spriteName = "back_icon";
            UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        }
        else if (Statr == stateRegistered.ForgotPassword)
        {
            _UI.BackButton.GetComponent<UISprite>().spriteName = "close_btn";
            _UI.BackButton.GetComponent<UISprite>().width = 35;
            _UI.BackButton.GetComponent<UISprite>().height = 35;
            UIEventListener.Get(_UI.BackButton).onClick += CloseOnClick;
        }      
	}
    /// <summary>
    /// Runs one second after an entry is read. It shows the "enter again" prompt if BoolTheSecond
    /// allows it. It closes the picker only while TheNumberOf is under 3, so after the second entry
    /// the picker stays as it is for the submit. Then it re-enables reading.
    /// </summary>
    void Passwordclose()
    {
        TheSecond();
        if (TheNumberOf < 3)
        {
            _UI.PasswordWindows.close();
        }
        canReadPick = true;
    }
    void TheSecond()
    {
        if(BoolTheSecond)
        {
            _UI.AccordingToLabel.text = "[646464]请再输入一次[-]";
            _UI.lengtolabel.text = "两次输入必须一致";
            // Moves the text panel 2048 units to the right, then tweens it back to the origin over
            // half a second, so the new prompt slides in.
            _UI.content.transform.localPosition = new Vector3(2048, 0, 0);
            TweenPosition.Begin(_UI.content, 0.5f, Vector3.zero);       
        }
    }
	void Update () {
        if (canReadPick && _UI.PasswordWindows.ID == 3)
        {            
			canReadPick = false;                   
            if (TheNumberOf == 0)
            {
                 // First entry, made from the three picked values.
                 FristLabe =  _UI.PasswordWindows.password[0] + _UI.PasswordWindows.password[1] + _UI.PasswordWindows.password[2];
             }
            if (TheNumberOf == 1)
            {
                // Second entry, compared with the first in NextOnClick.
                EndLabe =  _UI.PasswordWindows.password[0] + _UI.PasswordWindows.password[1] + _UI.PasswordWindows.password[2];
            }
            // The picker closes one second later. canReadPick stays false until then, so the same ID 3 is
            // not read again.
            Invoke("Passwordclose", 1);
            TheNumberOf ++;          
		}
        // Runs in the same frame the second entry is read. BoolTheSecond is cleared so the pending
        // Passwordclose does not show the prompt again. Setting TheNumberOf to 3 makes sure
        // NextOnClick is scheduled only once.
        if (TheNumberOf == 2)
        {                     
			BoolTheSecond = false;         
            Invoke("NextOnClick", 1);
            TheNumberOf = 3;
        }
        if (Statr == stateRegistered.Registered)
        {
            if (TheNumberOf == 0)
            {                
                _UI.AccordingToLabel.text = "[646464]和" + _name + "一起设置[-][3197fa]学生密码[-]";
                _UI.lengtolabel.text = "任选3个生肖图案组成学生密码，即生肖密码";
            }
        }
        else if (Statr == stateRegistered.ForgotPassword)
        {
            
            // In forgot mode this runs every frame. It takes the name from the shared login model
            // when one exists. It also reads the phone and code from BackWindows, which must carry
            // a SetParePassword, as it does when that window opens this one.
            if (ShareData.getInstance().UesrInfoLoginModel != null)
            {
                _name = ShareData.getInstance().UesrInfoLoginModel.uinfo.realname;
            }           
            _verifycode = _UI.BackWindows.GetComponent<SetParePassword>().Verificationcode;
            _phonenum = _UI.BackWindows.GetComponent<SetParePassword>().Phone;
            // The heading is rewritten every frame while on the first entry. After that, the
            // "enter again" prompt from TheSecond stays.
            if (TheNumberOf == 0)
            {
                _UI.AccordingToLabel.text = "[646464]和" + _name + "一起设置[-][3197fa]学生密码[-]";
                _UI.lengtolabel.text = "任选3个生肖图案组成学生密码，即生肖密码";
            }
        }
	}
    /// <summary>
    /// 设置所有连接所用到的信息
    /// </summary>
    /// <param name="_Name"></param>
    /// <param name="_Nickname"></param>
    /// <param name="_Avatar"></param>
    /// <param name="_Phone"></param>
    /// <param name="_Verificationcode"></param>
    public void SetInfo(string _Name,string _Nickname,string _Avatar,string _Phone,string _Verificationcode)
    {
        _name = _Name;
        _nickname = _Nickname;
        _verifycode = _Verificationcode;
        _phonenum = _Phone;
        _avatar = _Avatar;
    }
    /// <summary>
    /// 下一步
    /// </summary>
    public void NextOnClick()
    {       
        // On a mismatch, all state goes back to the start: the entries, the counter, the picker ID
        // and the prompt flag. The picker is closed and an alert shown, so both entries have to be
        // picked again.
        if (FristLabe != EndLabe)
        {
            BoolTheSecond = true;
            TheNumberOf = 0;
            _UI.PasswordWindows.ID = 0;
            _UI.PasswordWindows.close();
            _Password = "";
            FristLabe = "";
            EndLabe = "";
            GameUIManger.getInstance().showAlert(true, "两次密码输入不一致", "", "", null);
            return;
        }
        _Password = FristLabe;
        // Shows "验证中" on the keypad message while the request is in flight. Both reply handlers
        // clear it first.
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("验证中", true);

        if (Statr == stateRegistered.ForgotPassword)
        {
            
            Request.getInstance(Config.LOGIN_CFORGETPWD).onSuccess = LOGIN_FORGETPWD;
            RequestPort.getInstance().LOGINCFORGETPWD(_phonenum, _Password, _verifycode); 
        }
        else if (Statr == stateRegistered.Registered)
        {
            Request.getInstance(Config.LOGIN_CREGISTER).onSuccess = LOGIN_CREGISTER;
			// Registration also sends the name, nickname and avatar given through SetInfo or
			// SetALL.
			RequestPort.getInstance().login_cregister(_phonenum, _Password, _verifycode,_name,_nickname,_avatar);
        }

    }
    /// <summary>
    /// 返回忘记密码验证返回
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_data"></param>
    void LOGIN_FORGETPWD(int _type, string _data)
    {
        // Cleared first so a pending Passwordclose does not show the prompt again. The failure
        // branches set it back to true.
        BoolTheSecond = false;
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("", false);
        GameUIManger.getInstance().showLoading(false, "");
        //【成功】（code）1：获取成功     
        if (_type == 1)
        {
            _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("验证成功", false);
            // The reply body is parsed as UesrInfoLogin. Its cookie goes into Config.COOK, and its
            // uid is sent with the phone in the follow-up request.
            ShareData.getInstance().UesrInfoLoginModel = LitJson.JsonMapper.ToObject<UesrInfoLogin>(_data);
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;
            RequestPort.getInstance().LOGIN_GETTOVERDUE(_phonenum, ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGIN_GETTOVERDUE;           
        }
        //【输入错误】（code）2
        else if (_type == 2)
        {
            BoolTheSecond = true;
            _Password = "";
            FristLabe = "";
            EndLabe = "";
            // Code 2 shakes the keypad, clears both entries and the picks and restarts at entry 0.
            // Passwordclose then shows the prompt again because BoolTheSecond is true.
            _UI.keybodyAnimation.GetComponent<Animation>().Play();
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
            Invoke("Passwordclose", 1);
        }
        //其他异常错误
        else if (_type == 0)
        {
            // An unexpected error resets things the same way as code 2, but shows Config.E_APP
            // instead of shaking the keypad.
            BoolTheSecond = true;
            _Password = "";
            FristLabe = "";
            EndLabe = "";
            GameUIManger.getInstance().showAlert(true, Config.E_APP, "", "", null);
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
            Invoke("Passwordclose", 1);
        }
    }
    /// <summary>
    /// 返回注册验证返回
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_data"></param>
    void LOGIN_CREGISTER(int _type, string _data)
    {
        // Same handling as LOGIN_FORGETPWD, except that failures here do not schedule
        // Passwordclose, so the "enter again" prompt is not shown again after a rejection.
        BoolTheSecond = false;
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("", false);
        GameUIManger.getInstance().showLoading(false, "");
        //【成功】（code）1：获取成功     
        if (_type == 1)
        {           
            // Sets TheNumberOf to 3 again so Update keeps ignoring the picker while the follow-up
            // request runs.
            TheNumberOf = 3;
            ShareData.getInstance().UesrInfoLoginModel = LitJson.JsonMapper.ToObject<UesrInfoLogin>(_data);
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;            
            RequestPort.getInstance().LOGIN_GETTOVERDUE(_phonenum, ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGIN_GETTOVERDUE; 
        }
        //【输入错误】（code）2
        else if (_type == 2)
        {
            BoolTheSecond = true;
            _Password = "";
			FristLabe = "";
			EndLabe = "";
			_UI.keybodyAnimation.GetComponent<Animation>().Play();
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
        }
        //其他异常错误
        else if (_type == 0)
        {
            BoolTheSecond = true;
			_Password = "";
			FristLabe = "";
			EndLabe = "";
			GameUIManger.getInstance().showAlert(true, Config.E_APP, "", "", null);
            TheNumberOf = 0;
            _UI.PasswordWindows.close();
        }
    }
    /// <summary>
    /// Reads "ocode" into Config.Ocode only on code 1. The PromptWindow still opens on any code,
    /// once, as long as no next window exists yet.
    /// </summary>
    void LOGIN_GETTOVERDUE(int _type, string _data)
    {
        _UI.KeybodyMessage.GetComponent<LoadingAnima>().SetLabel("", false);
        if (_type == 1)
        {
            
            LitJson.JsonData result = LitJson.JsonMapper.ToObject(_data);
            Config.Ocode = result["ocode"].ToString();
            Debug.Log("Ocode" + Config.Ocode);
        }
        if (_UI.NextWindows == null)
        {
            _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/PromptWindow");
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
            // PromptWindow receives the phone and the password that was just set.
            _UI.NextWindows.GetComponent<PromptWindow>().SetIPHONEPOSSWARD(_phonenum,_Password);           
        }
    }
    /// <summary>
    /// 点击事件返回
    /// </summary>
    /// <param name="go"></param>
    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }
    void CloseOnClick(GameObject go)
    {
        WindowsAnimtion.AnimationClose(gameObject);
    }
    /// <summary>
    /// 设置仅仅忘记密码的相关信息
    /// </summary>
    /// <param name="_PhoneNum"></param>
    /// <param name="_VerifyCode"></param>
    public void SetPhoneVerfincationcode(string _PhoneNum,string _VerifyCode)
    {
        // Used by SetParePassword in forgot mode. In that mode Update also reads these two values
        // from BackWindows every frame.
        _verifycode = _VerifyCode;
        _phonenum = _PhoneNum;
    }
    /// <summary>
    /// 设置注册时候的信息
    /// </summary>
    /// <param name="_PhoneNum"></param>
    /// <param name="_VerifyCode"></param>
    /// <param name="_Name"></param>
    /// <param name="_Nickname"></param>
    /// <param name="_Avatar"></param>
    public void SetALL(string _PhoneNum, string _VerifyCode, string _Name, string _Nickname, string _Avatar)
    {
        // Sets everything the register request sends. SetInfo does the same with its arguments in
        // a different order.
        _verifycode = _VerifyCode;
        _phonenum = _PhoneNum;
        _name = _Name;
        _nickname = _Nickname;
        _avatar = _Avatar;
    }
    /// <summary>
    /// UI接口
    /// </summary>
    [System.Serializable]
	public class UI{
		public GameObject BackButton;                   //返回button
        public GameObject BackWindows;                  //返回的父级窗口，是哪个窗口出来的，返回到那个窗口
        /// <summary>
        /// The picker that Update polls. Its ID reaching 3 marks a complete entry, and
        /// password[0..2] holds the picks.
        /// </summary>
        public RotaryTable PasswordWindows;             //密码窗口的控制器
        public UILabel AccordingToLabel;                //根据谁进行设置密码
        public UILabel lengtolabel;                     //密码数
        public UILabel KeybodyMessage;                  //键盘提示信息，当输入完成后，验证时候的提示信息
        public GameObject NextWindows;                  //下一步Windows
        public GameObject keybodyAnimation;             //键盘信息抖动动画
        public GameObject content;                      //信息窗口
	}
    [System.Serializable]
    public enum stateRegistered
    {
        Registered,
        ForgotPassword,
    }
}
