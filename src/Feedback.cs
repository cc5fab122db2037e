/*
 * Fills the feedback input with a message naming the current question's ID when an answer window
 * is open, and sends the text on commit. An empty text only closes the box; otherwise RequestPort
 * sends it and the success callback shows a prompt box for type 1, then hides the feedback box in
 * every case.
 */
using UnityEngine;
//意见反馈类
public class Feedback : MonoBehaviour {
    //反馈内容输入框
    public UIInput inputObj;
    public GameObject commitBtn;
    public GameObject closeBtn;
    public string _pid = string.Empty;
    //反馈成功是弹出提示的界面
    public GameObject FeedBoxMange;
    void Start()
    {
        //如果树状的父节点（答题界面）不为空的话
        if (GameObject.Find("DoAnswerWindow/Label") != null)
        {
            //获取题的ID则思维题的名称p：5725
            string questionTitle = (GameObject.Find("DoAnswerWindow").gameObject.transform.FindChild("Label")).GetComponent<UILabel>().text; 
            //将：截取出来只要ID
            _pid = questionTitle.Split(':')[1];
        }
        onlistener();
        // Without a question ID the input keeps the text it already had.
        if (_pid != string.Empty)
        {
            //显示反馈的内容
            inputObj.value = "我认为这道题有点问题（题号" + _pid + "），请尽快验证，谢谢。我是" + Local.GetPhoneValue() + "。";
        }
    }
    //按钮监听的事件
    public void onlistener()
    {
        //关闭按钮
        UIEventListener.Get(closeBtn).onClick += closeBtnClick;
        //确认按钮
        UIEventListener.Get(commitBtn).onClick += commitBtnClick;
    }
    //关闭按钮的事件处理
    public void closeBtnClick(GameObject go)
    {
        GameUIManger.getInstance().showFeedbox(false, string.Empty);
    }
    //确定按钮的事件处理
    public void commitBtnClick(GameObject go)
    {
        Debug.Log(inputObj.value);
        Sendmessage();
    }

    //意见反馈按钮事件
    private void Sendmessage()
    {
            // An empty message closes the box and is not sent.
            if (inputObj.value == string.Empty)
            {
                GameUIManger.getInstance().showFeedbox(false, string.Empty);
                return;
            }
            RequestPort.getInstance().Feedbackmessage(_pid, inputObj.value);
            Request.getInstance(Config.LOGIN_LOGIN).onSuccess = Feedmessage;
    }

    //在线时意见反馈请求回调
    private void Feedmessage(int _type, string _data)
    { 
        if (_type == 1)
        {
            Debug.Log("成功");
            // The prompt tells of a feedback the server took.
            GameUIManger.getInstance().showFeedboxMange(true);
        }
        else
        {
            Debug.Log("失败"+_data);
        }
        // Runs for both outcomes, so the feedback box closes whether the send succeeded or failed.
        GameUIManger.getInstance().showFeedbox(false, string.Empty);
    }
}
