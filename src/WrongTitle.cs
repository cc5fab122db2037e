/*
 * Drives the wrong-question answer view: it shows whether a question was answered right, shows or
 * asks for the error reason, and opens the redo, explanation, feedback and quick-review windows
 * through GameUIManger. setWrongTopic stores model and questionID, which the explain, redo and
 * reason handlers read. Picking a reason updates the model, animates the reason badge, records the
 * mark through DataApi or RequestPort according to the shared network status and ISTONGTI, and
 * normally ends with a DataPush sync. Closing the reason panel either rebuilds the redone question
 * from showModel when Recur.isRecur is set, or closes the view and refreshes the wrong list.
 */
using System;
using LitJson;
using UnityEngine;
//错词本答题界面控制类
public class WrongTitle : MonoBehaviour
{
    //观点和原因选择控制面板
    public WrongGrounp wrong;
    /// <summary>
    /// In Yes_offline, marks go to RequestPort unless ISTONGTI is set, and closing the panel syncs;
    /// in No_network, marks go through DataApi only.
    /// </summary>
    public enum TheNetworkStatus
    {
        Yes_offline = 0,//有网络：离线状态
        No_network=1,   //无网络
    }
    //主要用来判断网络状态
    public static TheNetworkStatus The_NetworkStatus=TheNetworkStatus.No_network;

    public UIEventListener explainBtn;      //解说按钮事件
    public UIEventListener recurBtn;        //再做一题按钮事件
    public UIEventListener feedBtn;         //反馈按钮事件
    public UIEventListener quickreviewBtn;  //快速复习按钮事件
    public UISprite wrongCauseBtn;             //观点原因按钮
    public UISprite rightWrongImg;             //对错图片
    public GameObject closeLabel;           //关闭观点原因按钮事件
    public GameObject closeBtn;             //关闭观点元根选择按钮
    /// <summary>
    /// Set true when the reason button reopens the panel; ToggleBtnOnClick then sends "0" instead
    /// of "1" as the third QuestionMarkWrongQ argument, and CloseWrong clears it.
    /// </summary>
    private bool revamp = false;            //标记，是点击了关闭按钮还是点击了原因的选项
    public GameObject backGround;           //在错词本详解中已经选择了原因，那么在插进来选择原因这里遮掩原因面板
    public DataModel.ShowTopicModel model;  //显示题目的model

    private string questionID;              //题目的ID

    //重做一道题时用来设置返回键跳转的界面
    private DataModel.ShowTopicModel showModel;

    /// <summary>
    /// Set by RecurBtnOnClick and cleared on close or on a failed redo; while true in the
    /// Yes_offline state, reason marks go to DataApi instead of RequestPort.
    /// </summary>
    public bool ISTONGTI = false;           //同题再来一道的标记，控制是否实时的标记题目

    void Start()
    {
        OnClickListener();

        //解决设置反馈按钮的显示和隐藏
        if(Config.feedback==1)
        {
            // Only a Config.feedback value of 1 shows the feedback button.
            feedBtn.gameObject.SetActive(true);
        }
        else
        {
            feedBtn.gameObject.SetActive(false);
        }
    }

    //显示题目的编号
    public UILabel topicNumber;
    //所有按钮事件集合
    private void OnClickListener()
    {
        //解说按钮事件
        UIEventListener.Get(explainBtn.gameObject).onClick += ExplaninBtnOnClick;
        //重做一题按钮事件
        UIEventListener.Get(recurBtn.gameObject).onClick += RecurBtnOnClick;
        //反馈按钮事件(关闭)
        UIEventListener.Get(feedBtn.gameObject).onClick += FeedBtnOnClick;
        //快速复习按钮事件
        UIEventListener.Get(quickreviewBtn.gameObject).onClick += QuickReviewBtnOnClick;
        //观点原因选择按钮事件
        UIEventListener.Get(wrongCauseBtn.gameObject).onClick += WrongCauseBtnOnClick;
        //观点和原因的所有选项
        for (int i = 0; i < wrong.toggle.Length; i++)
        {
            // Each toggle's GameObject name must parse as an integer reason number, since
            // ToggleBtnOnClick reads it with int.Parse; 1 to 4 map to badges.
            UIEventListener.Get(wrong.toggle[i].gameObject).onClick += ToggleBtnOnClick;
        }
        //关闭选择观点和原因面板
        UIEventListener.Get(closeBtn.gameObject).onClick += CloseWrong;
        //显示图片判断对错
        UIEventListener.Get(closeBtn.gameObject).onClick += RefreshBased;

        UIEventListener.Get(closeLabel.gameObject).onClick += CloseWrong;
        //显示图片判断对错
        UIEventListener.Get(closeLabel.gameObject).onClick += RefreshBased;
    }
    //返回自做的标记
    private void RefreshBased(GameObject go)
    {
        ISTONGTI = false;
    }

    //关闭观点和原因的面板
    private void CloseWrong(GameObject go)
    {
        //如果是在线状态
        if(The_NetworkStatus==TheNetworkStatus.Yes_offline)
        {
            Debug.LogError("进行标记完成进行同步");
            // A new GameObject hosts the DataPush that runs DataUpdateApi.
            GameObject gObj = new GameObject();
            gObj.AddComponent<DataPush>();
            gObj.GetComponent<DataPush>().DataUpdateApi();
        }
        
        revamp = false;
        ISTONGTI = false;
        // Recur.isRecur means this view came from a redo; the answer window is rebuilt from
        // showModel, the model kept from before the redo, and the flag is cleared.
        if (Recur.isRecur)
        {
            GameUIManger.getInstance().DoAnswer.GetComponent<AnswerManager>().createCenter(showModel, CurrentWindow.WRONGTITLE);
            //如果是从AnswerManager界面过来的，则记录上次已经重做的一道题,Recur中的下一道题按钮不会跳转到这道题，会再跳转下一道
            Recur.isRecur = false;
        }
        else
        {
            GameUIManger.getInstance().DoAnswer.GetComponent<AnswerManager>().closeWrongTitle();

            //这里要加判断，如果不是重做，而是从错题本点进来的，这样就不需要重新刷新整个错题本了，只需要修改集合中的一题即可
            if (GameUIManger.getInstance().WrongTopic != null)
            {
                // WrongTopic may be null when the list window doesn't exist, and then the refresh
                // is skipped.
                GameUIManger.getInstance().WrongTopic.GetComponent<WrongTopicTutoring>().Refresh();
            }
        }
    }
    //解说按钮事件
    void ExplaninBtnOnClick(GameObject go)
    {
        // model stays null until setWrongTopic runs, so the explanation window stays closed until
        // then.
        if (model == null)
        {
            return;
        }
        GameUIManger.getInstance().showExplain(true);
        // Explain is shown before its component is used, then given the question's Prompt.
        GameUIManger.getInstance().Explain.GetComponent<Explain>().creatExplain(model.questModel.Prompt);
    }
    //重做一题按钮事件   
    public void RecurBtnOnClick(GameObject go)
    {
        try
        {
            // Set before the lookup so reason marks for the redone question go to DataApi.
            ISTONGTI = true;
            // int.Parse throws when questionID was never set; the catch then logs it and clears
            // ISTONGTI again.
            string str = DataApi.getInstance().GetquestionBytestid(KnowledgeManager.UID, KnowledgeManager.BookID, int.Parse(questionID));
            // The lookup result is passed straight to OnSuccessRecur with type 1, as if a request
            // had succeeded.
            OnSuccessRecur(1, str);
            Debug.Log("题ID+"+model.qid);
        }
        catch (Exception e)
        {
            ISTONGTI = false;
            Debug.LogError(e);
        }
    }
    //意见反馈按钮事件
    void FeedBtnOnClick(GameObject go)
    {
        if(testThread.networkstatus== testThread.NETWORKSTATUS.NONETWORK)
        {
            // testThread's status gates the feedback box: without network an alert with
            // Config.E_NO_NETWORK is shown instead.
            GameUIManger.getInstance().showAlert(true,Config.E_NO_NETWORK,string.Empty,string.Empty,null);
            return;
        }
        GameUIManger.getInstance().showFeedbox(true, string.Empty);
    }

    //再做一题回调
    public string notQid=string.Empty;
    /// <summary>
    /// Parses the data with LitJson as a JSON array of QUESTION and shows only the first one in the
    /// redo window; an empty array or a type other than 1 does nothing. notQid is passed by ref to
    /// Recur.getData, which may change it.
    /// </summary>
    void OnSuccessRecur(int _type, string _data)
    {
        if (_type == 1)
        {
            if (_data != null)
            {
                DataModel.QUESTION[] questions = JsonMapper.ToObject<DataModel.QUESTION[]>(_data);
                //这里判断后台是不是已经没题了
                //获取相关题目
                if(questions.Length>0)
                {
                    ShareData.getInstance().singleQuestion = questions[0];
                    //将上面获取的题目转换为科目中使用的MODEL
                    ShareData.getInstance().ConvertedToQuestModel();
                    // The Recur window is shown before its component is fetched, then filled and
                    // given the question ID.
                    GameUIManger.getInstance().showRecur(true);
                    GameUIManger.getInstance().Recur.GetComponent<Recur>().getData(ref notQid);
                    GameUIManger.getInstance().showRecurQuestion(true);
                    GameUIManger.getInstance().Recur.GetComponent<Recur>().showQid(questions[0].id);
                }
            }
            else
            {
                Debug.Log(1111111111);
            }
        }
        
    }

    //FeedBtnOnClick，上一答案按钮事件
    void UpAnswerBtnOnClick(GameObject go)
    {
        transform.parent.GetComponent<AnswerManager>().UpTopic();
    }

    //FeedBtnOnClick，下一答案按钮事件
    void DownAnswerBtnOnClick(GameObject go)
    {
        if (model == null)
        {
            return;
        }
        // A reason of 0 means none was chosen, so moving on is held back until one is picked.
        if (int.Parse(model.reason) == 0)
        {
            return;
        }
        NextAnswer();
    }

    //知识点按钮事件
    void KonwledgeBtnOnClick(GameObject go)
    {
        GameUIManger.getInstance().showWrongDetail(true, KnowledgeManager.meta);
    }

    //快速复习按钮事件
    void QuickReviewBtnOnClick(GameObject go)
    {
        //设置快速复习的元数据
        QuickReview.quickType = QuickReview.QuickType.CUOTIBEN;
        GameUIManger.getInstance().showQuickReview(true,KnowledgeManager.meta);
    }
    //手写板按钮事件
    void TopicPenBtnOnClick(GameObject go)
    {
        GameUIManger.getInstance().showWhiteBoard(true);

    }
    //观点原因选择事件
    void ToggleBtnOnClick(GameObject go)
    {
        Debug.Log("index:" + model.id);
        // The toggle's name is the reason number; 3, for example, stores reason "3" and shows
        // badge index 2, jscw_M.
        int index = int.Parse(go.name);
        // Hides the cover over the reason panel that WrongCauseBtnOnClick shows.
        backGround.SetActive(false);

        setReason(ref model, index);
        // Type 1 plays the badge animation, whose callback CallBackCause later closes the panel.
        setWrongCausePath(index - 1, 1);
        
        //无网标注原因
        if (The_NetworkStatus == TheNetworkStatus.No_network)
        {
            // A negative creakMarkID means there is no local mark record, so the method returns
            // before the sync below runs.
            if (model.creakMarkID < 0)
            {
                return;
            }
            DataApi.getInstance().MarkQuestion(KnowledgeManager.UID, model.creakMarkID, index);
        }
        else if(The_NetworkStatus==TheNetworkStatus.Yes_offline)
        {
            if(ISTONGTI)
            {
                Debug.LogError("同题在来一道");
                  DataApi.getInstance().MarkQuestion(KnowledgeManager.UID, model.creakMarkID, index);
            }
            else
            {
                Debug.LogError("进行标记");
                if(revamp==false)
                {
                    // A first-time choice sends "1"; a change made after reopening through the
                    // reason button sends "0".
                    RequestPort.getInstance().QuestionMarkWrongQ(model.id, index.ToString(),"1");
                }
                else
                {
                     RequestPort.getInstance().QuestionMarkWrongQ(model.id, index.ToString(), "0");
                }
            }
         
        }
        // Runs in every path that didn't return early, including No_network, so each mark is
        // followed by a sync.
        Debug.LogError("进行标记完成进行同步");
        GameObject gObj = new GameObject();
        gObj.AddComponent<DataPush>();
        gObj.GetComponent<DataPush>().DataUpdateApi();
      
    }
    //设置观点原因
    private void setReason(ref DataModel.ShowTopicModel _quest, int _reason)
    {
        // Stores the reason as a decimal string, for example 2 becomes "2", the form setWrongTopic
        // later parses back.
        _quest.reason = string.Empty + _reason;
    }
    //观点和原因选择打开控制事件
    void WrongCauseBtnOnClick(GameObject go)
    {
        // Set before the null check, so revamp becomes true even when no model is loaded.
        revamp = true;
        if (model == null)
        {
            return;
        }

        showWrongClose(true);
        backGround.SetActive(true);

        // The badge hides while the panel is open; a new choice shows it again through
        // setWrongCausePath.
        wrongCauseBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// 进入下一题
    /// </summary>
    private void NextAnswer()
    {
    }

    /// <summary>
    /// 错词本每brower一次修改一次题目界面显示状态
    /// </summary>
    /// <param name="_questModel"></param>
    public void setWrongTopic(DataModel.ShowTopicModel _questModel)
    {
        model = _questModel;
        // An empty qid keeps the previous questionID.
        if(_questModel.qid!=string.Empty)
        {
            questionID = _questModel.qid;
        }
        // During a redo the original showModel is kept, so CloseWrong can return to it.
        if (Recur.isRecur == false)
        {
            showModel = _questModel;
        }
        wrong.background.spriteName = "bg_top_1";
        //正确
        Debug.Log("123" + _questModel.questModel.IsTrueOrFalse == null);
        if (_questModel.questModel.IsTrueOrFalse)
        {
            rightWrongImg.spriteName = "right_icon";
        }
        else
        {
            rightWrongImg.spriteName = "wrong_icon";
        }
        // Correct answers need no reason: the badge and panel are hidden and the method stops.
        if (_questModel.questModel.IsTrueOrFalse)
        {
            wrongCauseBtn.gameObject.SetActive(false);
            showWrongClose(false);
            return;
        }
        // reason must parse as an integer; a positive value such as "4" shows badge index 3
        // (dtmh_M) with no animation and keeps the panel closed, while 0 or less opens the panel
        // for a choice.
        if (int.Parse(_questModel.reason) > 0)
        {
            setWrongCausePath(int.Parse(_questModel.reason) - 1, 0);
            showWrongClose(false);
        }
        else
        {
            wrongCauseBtn.gameObject.SetActive(false);
            showWrongClose(true);
        }
    }

    /// <summary>
    /// 设置观点和原因 sider多选框图片
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_type">0加载状态 1点击状态</param>
    private void setWrongCausePath(int _index, int _type)
    {
        if (wrongCauseBtn == null)
        {
            return;
        }
        wrongCauseBtn.gameObject.SetActive(true);
        wrongCauseBtn.spriteName = getWrongPath(_index);
        wrongCauseBtn.MakePixelPerfect();
        // Type 0 is the load path, where the badge only changes sprite and size.
        if (_type == 0)
        {
            return;
        }
        GameUIManger.startTweenScale(wrongCauseBtn.gameObject, 2, 1, 0.5f, null, string.Empty);
        // Both tweens run; only the alpha one names CallBackCause on this component as its
        // callback.
        GameUIManger.startTweenAlpha(wrongCauseBtn.gameObject, 0, 1, 1, this, @"CallBackCause");
    }

    public void CallBackCause()
    {
        // Removes both tween components from the badge after the fade, then closes the panel and
        // shows closeBtn.
        Destroy(wrongCauseBtn.GetComponent<TweenScale>());
        Destroy(wrongCauseBtn.GetComponent<TweenAlpha>());
        showWrongClose(false);
    }

    private string getWrongPath(int _index)
    {
        string result = string.Empty;
        // Indexes 0 to 3 map to reasons 1 to 4; any other index gives an empty sprite name.
        switch (_index)
        {
            case 0: result = "mzwzsd_M"; break;//名字外资私豆  7
            case 1: result = "bljty_M"; break;//病历体研 3
            case 2: result = "jscw_M"; break;//计算错误 4
            case 3: result = "dtmh_M"; break;//读题模糊 5
        }
        return result;
    }
    [Serializable]
    public class WrongGrounp
    {
        public UISprite background;
        public UnityEngine.GameObject[] toggle;
        public GameObject wrongGrounp;
    }


    //错误后选择原因和关闭
    private void showWrongClose(bool _show)
    {
        if (wrong == null || closeBtn == null)
        {
            return;
        }
        // The panel and closeBtn are set to opposite states, so showing one hides the other.
        wrong.wrongGrounp.SetActive(_show);
        closeBtn.SetActive(!_show);
    }

    public void showQid(int QID)
    {
        // Text is set only when topicNumber is assigned; QID 12 shows the prefix followed by 12.
        if( topicNumber!=null)
        {
            topicNumber.gameObject.SetActive(true);
            topicNumber.text = "题序号:" + QID;
        }
    }
}
