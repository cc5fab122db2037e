/*
 * Runs the end-of-task results screen and records the outcome. Start slides the book in, hands the
 * shared task from ShareData to PaperTitle and PaperAward, grades it into a finish level and
 * reward status, writes the task and each question log through DataApi, and stores the task back
 * in ShareData. The next button is wired 0.5 seconds later by status: unfinished results close at
 * once, while complete or great results show the award page on one click and close on the next.
 * Closing slides the pages down, writes the level again, starts a data push and loads StartPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using UnityEngine;

/*知识本总体物体*/
public class TheTranscript : MonoBehaviour
{
    /// <summary>
    /// _UnitTesting is first, so it is the enum's default; code in this class never selects it, so
    /// it appears only if the field already held it.
    /// </summary>
    public enum RewardStatus                                //记录奖状的几种状态
    {
        _UnitTesting,
        _Complete,
        _UnComplete,
        _Great,
        
    }
    /// <summary>
    /// Public and serialized, so it starts from the inspector value; PopUP_BookBox overwrites it
    /// except when all answers are right and the finish level ends up outside "2" to "4".
    /// </summary>
    public RewardStatus _RawarDstatus;

    [System.Serializable]
    public class UIDisplay
    {
        public PaperTitle UI_PaperTitle;                    //试卷标题自定义脚本
        public PaperAward UI_PaperAward;                    //奖状自定义脚本

        [System.Serializable]
        public class Class_BookBox                          //书本
        {
            public GameObject G_BookBox;                    //书本物体
            public GameObject NextButton;                   //下一步按钮
            public GameObject NextButtonBackground;         //下一步按钮背景框
        }
        public Class_BookBox BOOKBOX = new Class_BookBox(); //创建书本类实例
    }
    public UIDisplay UI = new UIDisplay();                  //创建UIDispaly类实例

    [System.Serializable]
    public class InitData
    {
        public float Float_Init_Hight;                      //初始高度
    }
    public InitData _Init = new InitData();                 //创建InitData类实例
    void Init()                                             //初始化方法
    {
        // Records the book box's resting Y before PopUP_BookBox snaps it down and tweens it back
        // to this value.
        _Init.Float_Init_Hight = UI.BOOKBOX.G_BookBox.transform.localPosition.y;
        UI.UI_PaperAward._TheTranscript = this;
    }
    //初始化事件列表
    private void OnEventList()
    {


    }
    void NextButtonOnClick(GameObject go)
    {
        // PageNum is only counted; PopUP_Page chooses what to show from the reward status, not the
        // page number.
        PageNum += 1;
        PopUP_Page(PageNum);
    }
    public IEnumerator Delay_PlayAudio(float _time,AudioClip _Audio)
    {
        yield return new WaitForSeconds(_time);
        PlayAudio(_Audio);
    }

    void PlayAudio(AudioClip _Audio)
    {
        MusicManager.getInstance().PlayAudion(_Audio, false);
    }
    void CloseButtonOnClick(GameObject go)
    {
        PopDown_AllPage();
    }
    void CloseButtonLoadScenesOnClick(GameObject go)
    {
        PopDown_AllPage();
        // Waits as long as the 0.5-second slide-down started by PopDown_AllPage before saving and
        // changing scene.
        StartCoroutine(this.Delay_LoadScenes(0.5f));
        

    }
    IEnumerator Delay_LoadScenes(float _time)
    {
        yield return new WaitForSeconds(_time);
        // Writes the final level and, unless the task failed, its time, then pushes data, before
        // leaving for the start page.
        DataApi.getInstance().ChangeMeta(KnowledgeManager.UID, int.Parse(KnowledgeManager.meta.id), _RawarDstatus == RewardStatus._UnComplete ? new string[] { "level" } : new string[] { "level", "last_great_time" }, _RawarDstatus == RewardStatus._UnComplete ? new string[] { metaTask.finsh_level } : new string[] { metaTask.finsh_level, metaTask.ctime });
        GameObject _dataPushGameobj = new GameObject();
        _dataPushGameobj.AddComponent<DataPush>().DataUpdateApi();//数据推送

        LoadStartPata();
    }
    void LoadStartPata()
    {
        Application.LoadLevel("StartPage");
    }

    void Awake()
    {

    }
	// Use this for initialization
	void Start () {
        Init();
        OnEventList();

        PopUP_BookBox();
	}
    void Set_Hight(GameObject _object, float _time,float _hight)
    {
        // Tweens to (0, height, 0), so X and Z are also driven to 0; with a duration of 0 the
        // object is placed at once.
        TweenPosition.Begin(_object, _time, new Vector3(0, _hight, 0));
    }
    void Set_RewardStatus( RewardStatus _RawarDstatus)
    {
        this._RawarDstatus = _RawarDstatus;
    }
    public DataModel.MetaTaskBack metaTask;
    void PopUP_BookBox()
    {
        // Fades the next button out at once and drops any NextButtonOnClick handler before the new
        // result is wired.
        Set_Sprite_NextButton("Hidden", 0, 0);
        // Snaps the book box to Y -1500, then tweens it up to its recorded resting Y over 0.5
        // seconds.
        Set_Hight(UI.BOOKBOX.G_BookBox, 0, -1500);
        Set_Hight(UI.BOOKBOX.G_BookBox, 0.5f, _Init.Float_Init_Hight);

        // After 0.3 seconds the paper title tab slides to Y 0; PopDown_AllPage later returns it to
        // the height PaperTitle recorded in Awake.
        StartCoroutine(Delay_Hight(0.3f, UI.UI_PaperTitle._UI.G_TabObject));

        metaTask = ShareData.getInstance().metaTaskBack;
        // PaperTitle and PaperAward read the task from these fields, so they see it only once
        // these assignments have run.
        this.UI.UI_PaperTitle.metaTask = this.metaTask;
        this.UI.UI_PaperAward.metaTask = this.metaTask;

        // A task with no questions stays allRight and is graded as fully correct.
        bool allRight = true;
        for (int i = 0; i < metaTask.questionModel.Length; i++)
        {
            if (!metaTask.questionModel[i].questModel.IsTrueOrFalse)
            {
                allRight = false;

                break;
            }
        }
        if (allRight)
        {
            // All right at level 1 gives "3" and _Complete, at level 3 gives "4" and _Great; at
            // any other level finsh_level keeps its incoming value and the status changes only if
            // that value is "2", "3" or "4".
            if (KnowledgeManager.meta.level == 0 || KnowledgeManager.meta.level == 1 || KnowledgeManager.meta.level == 2)
            {
                metaTask.finsh_level = "3";     //金奖
            }
            else if (KnowledgeManager.meta.level == 3)
            {
                metaTask.finsh_level = "4";     //玻璃奖
            }
            if (metaTask.finsh_level == "2")
            {
                Set_RewardStatus(RewardStatus._UnComplete);        //奖状状态为 未完成状态
            }

            else if (metaTask.finsh_level == "3")
            {
                
                Set_RewardStatus(RewardStatus._Complete);        //奖状状态为 完成状态
            }
            else if (metaTask.finsh_level == "4")
            {
                
                Set_RewardStatus(RewardStatus._Great);        //奖状状态为 优秀状态
            }
            
        }
        else
        {
            // With any wrong answer, levels 0 to 2 drop to "2" while other levels keep their
            // incoming finsh_level; the status is _UnComplete either way.
            if (KnowledgeManager.meta.level == 0 || KnowledgeManager.meta.level == 1 || KnowledgeManager.meta.level == 2)
            {
                metaTask.finsh_level = "2";     //没有奖状
            }
            Set_RewardStatus(RewardStatus._UnComplete);        //奖状状态为 未完成状态
             
        }

        // The status handlers only start coroutines, so the button becomes clickable 0.5 seconds
        // later, after the writes below have run in this same call.
        UpdateRewardStatic();
        //写入数据库

        int _creakMarkID = 0;
        // The start level is the point's level before this task; the returned id links each
        // question log below.
        _creakMarkID = DataApi.getInstance().AddMetaTask(KnowledgeManager.UID,
                                               KnowledgeManager.BookID,
                                               int.Parse(KnowledgeManager.meta.id),
                                               KnowledgeManager.meta.level,
                                               int.Parse(metaTask.finsh_level),
                                               int.Parse(metaTask.consume));
        // The parses in the AddMetaTask call above sit outside any try, so a non-numeric level or
        // consume throws out of Start before any question is logged.
        for (int i = 0; i< metaTask.questionModel.Length; i++)
        {
            // Each question is written on its own; a parse failure or a missing showQuestionModel
            // entry is logged and the loop moves to the next question.
            try
            {
                int UID = KnowledgeManager.UID;
                int BookID = KnowledgeManager.BookID;

                string BaseType = metaTask.questionModel[i].questModel.BaseType;
                int QID = int.Parse(metaTask.questionModel[i].questModel.QID);
                int consume = int.Parse(metaTask.showQuestionModel[i].consume);
                int right = metaTask.questionModel[i].questModel.IsTrueOrFalse ? 1 : 0;
                string answer = metaTask.showQuestionModel[i].answer;
                string answerData = metaTask.showQuestionModel[i].answerData;
                // The id returned for each log is kept on that question's show model.
                metaTask.showQuestionModel[i].creakMarkID = DataApi.getInstance().AddQuestionlog(UID, BookID, BaseType, _creakMarkID, QID, consume, right, answer, answerData);

                // A failed task keeps the last great time.
                DataApi.getInstance().ChangeMeta(KnowledgeManager.UID, int.Parse(KnowledgeManager.meta.id), allRight ? new string[] { "level", "last_great_time" } : new string[] { "level" }, allRight ? new string[] { metaTask.finsh_level, metaTask.ctime } : new string[] { metaTask.finsh_level });
            }
            catch(System.Exception _e)
            {
                Debug.LogError(_e);
            }
            
        }

        // Puts the graded task, with its finish level and log ids, back in the shared slot that
        // PaperTitle.OnClickTopic reads.
        ShareData.getInstance().metaTaskBack = metaTask;
    }
    void UpdateRewardStatic()       //更新奖状
    {
        // _UnComplete and _UnitTesting show only the paper title with a close button; _Complete
        // and _Great also show the award and get a next button.
        switch (_RawarDstatus)
        {

            case RewardStatus._UnComplete:        //未完成状态
                UI_UnComplete();
                break;

            case RewardStatus._Complete:          //完成状态
                UI_Complete();
                break;

            case RewardStatus._Great:             //优秀状态
                UI_Great();
                break;
            case RewardStatus._UnitTesting:       //单元测试状态
                UI_UnitTesting();
                break;
        }
    }

    //未完成状态
    void UI_UnComplete()       
    {
        this.UI.UI_PaperTitle.gameObject.SetActive(true);
        this.UI.UI_PaperAward.gameObject.SetActive(false);
        StartCoroutine(Delay_NextButton(0.5f, "close_btn"));
        // Delay_Event_onClick replaces the whole onClick delegate, so any handler added earlier is
        // dropped.
        StartCoroutine(Delay_Event_onClick(this.UI.BOOKBOX.NextButton, 0.5f, CloseButtonLoadScenesOnClick));

    }

    //完成状态
    void UI_Complete()       
    {
        this.UI.UI_PaperTitle.gameObject.SetActive(true);
        this.UI.UI_PaperAward.gameObject.SetActive(true);
        StartCoroutine(Delay_NextButton(0.5f, "btn_ok_next"));
        StartCoroutine(Delay_Event_onClick(this.UI.BOOKBOX.NextButton, 0.5f, NextButtonOnClick));
    }


    //优秀状态
    void UI_Great()         
    {
        this.UI.UI_PaperTitle.gameObject.SetActive(true);
        this.UI.UI_PaperAward.gameObject.SetActive(true);
        StartCoroutine(Delay_NextButton(0.5f, "btn_ok_next"));
        StartCoroutine(Delay_Event_onClick(this.UI.BOOKBOX.NextButton, 0.5f, NextButtonOnClick)); 
    }

    //单元测试状态
    void UI_UnitTesting()   
    {
        this.UI.UI_PaperTitle.gameObject.SetActive(true);
        this.UI.UI_PaperAward.gameObject.SetActive(false);
        StartCoroutine(Delay_NextButton(0.5f, "close_btn"));
        StartCoroutine(Delay_Event_onClick(this.UI.BOOKBOX.NextButton, 0.5f, CloseButtonLoadScenesOnClick));
    }

    
     

    IEnumerator Delay_Event_onClick(GameObject _button, float _time, UIEventListener.VoidDelegate _OnClick)
    {
        yield return new WaitForSeconds(_time);
        // Assigns rather than adds, so after the delay the button has exactly this one handler.
        UIEventListener.Get(_button).onClick = _OnClick;
    }
    IEnumerator Delay_Hight(float _time,GameObject _object)
    {
        yield return new WaitForSeconds(_time);
        Set_Hight(_object, 0.5f, 0);

    }
    IEnumerator Delay_NextButton(float _time, string _BtnSprite)
    {
        yield return new WaitForSeconds(_time);
        // Sets the background sprite and fades the button in over 0.5 seconds; for "Hidden" a
        // second fade toward 0 is started at once.
        Set_Sprite_NextButton(_BtnSprite, 0.5f, 1.0f);

        if (_BtnSprite == "Hidden")
        {
            Set_Sprite_NextButton(_BtnSprite, 0.5f, 0);
        }
    }
        

    void Set_Sprite_NextButton(string _name, float _Time, float _Alpha)
    {
        if (_name == "Hidden")
        {
            TweenAlpha.Begin(UI.BOOKBOX.NextButton.gameObject, _Time, _Alpha);
            // Removing NextButtonOnClick here is what stops a second click from advancing the page
            // again once PopUP_Page has begun.
            UIEventListener.Get(UI.BOOKBOX.NextButton.gameObject).onClick -= NextButtonOnClick;
            // The "Hidden" branch keeps the current background sprite.
            return;
        }
        TweenAlpha.Begin(UI.BOOKBOX.NextButton.gameObject, _Time, _Alpha);
        UI.BOOKBOX.NextButtonBackground.GetComponent<UISprite>().spriteName = _name;


    }
    public int PageNum = 0;                                 //页码    
     public AudioClip Audio;
    void PopUP_Page(int _ID)
    {
        Set_Sprite_NextButton("Hidden", 0.5f, 0);
        
        // Both tabs slide back to their recorded heights before the award tab rises 0.5 seconds
        // later.
        PopDown_AllPage();
        switch (_RawarDstatus)
        {
            
            // Results wired to close never call NextButtonOnClick, so these two statuses do
            // nothing here.
            case RewardStatus._UnComplete:        //未完成状态
                break;

            case RewardStatus._Complete:          //完成状态
                UI.UI_PaperAward.Set_Crad_Action(true);
                UI.UI_PaperAward.Set_Award_Acton(false);
                StartCoroutine(Delay_Hight(0.5f, UI.UI_PaperAward._UI.G_TabObject));
                // This branch deactivates the next button object; the _Great branch leaves it
                // active.
                UI.BOOKBOX.NextButton.SetActive(false);
                StartCoroutine(Delay_NextButton(0.5f, "close_btn"));
                StartCoroutine(UI.UI_PaperAward.Delay_PlayCardAnimation(0.5f));     //延迟播放卡片动画
                // Added with +=; NextButtonOnClick was already removed by the "Hidden" call at the
                // top, so the next click only closes.
                UIEventListener.Get(UI.BOOKBOX.NextButton.gameObject).onClick += CloseButtonLoadScenesOnClick;
                break;
            
            case RewardStatus._Great:             //优秀状态
                UI.UI_PaperAward.Set_Crad_Action(false);
                UI.UI_PaperAward.Set_Award_Acton(true);
                StartCoroutine(Delay_Hight(0.5f, UI.UI_PaperAward._UI.G_TabObject));
                StartCoroutine(Delay_NextButton(0.5f, "close_btn"));
                StartCoroutine(UI.UI_PaperAward.Delay_AwardAnimation(0.5f));
                // Only the great result also starts the leaves effect and plays Audio after 0.5
                // seconds.
                StartCoroutine(UI.UI_PaperAward.Delay_LeavesPS(0.5f));
                StartCoroutine(Delay_PlayAudio(0.5f,Audio));
                UIEventListener.Get(UI.BOOKBOX.NextButton.gameObject).onClick += CloseButtonLoadScenesOnClick;
                break;

            case RewardStatus._UnitTesting:       //单元测试状态
                break;
        }

    }
    void PopDown_AllPage()
    {
        // Each tab returns over 0.5 seconds to the Y held in its own component's _Init.
        Set_Hight(UI.UI_PaperTitle._UI.G_TabObject, 0.5f, UI.UI_PaperTitle._Init.Float_Init_Hight);
        Set_Hight(UI.UI_PaperAward._UI.G_TabObject, 0.5f, UI.UI_PaperAward._Init.Float_Init_Hight);
       
    }
    
}
