/*
 * Drives one screen of answering questions, chosen by the static mode `curr`: it builds one panel
 * per question under `parent`, moves between panels, and collects answers into a result for the
 * finish screen. `Start` picks the flow, and `InitData` fetches questions into ShareData.
 * `CreateWindow` then builds the panels through `createCenter` and `createDoAnswerWindow`, and
 * `InitPage` starts the task and shows question `index`. `centerTransform` and `topicList` hold
 * one entry per question in the same order as `qModelArr`, and navigation reads them by `index`.
 * When `NextTopic` moves past the last question, it stops the task and fills a `MetaTaskBack` for
 * `showTaskFinishs`.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class AnswerManager : MonoBehaviour 
{
    //上一题
    public UIEventListener upAnswerBtn = null;
    //关闭
	public UIEventListener closeBtn = null;
	//下一题
	public UIEventListener nextBtn = null;
    //题序号
	public Transform showGrid = null;
	//父物体
	public Transform parent = null;
    //错题提示
	public GameObject wrongTitle = null;
    //白版
	public GameObject WhiteBoardWindow;
	//拆开题目
	public GameObject topicOpen;
	//限时
	public GameObject unitTime;
    //显示限时
    public UILabel unitTimeShow;
    //未作答
	public GameObject notAnswer;
    //显示题号
	public UILabel topicNumber;
	
	/// <summary>
	/// Static fields such as `taskModel`, `curr`, `wrongContent`, `browseQuestionid` and `unitMeta`
	/// belong to the class, not to the component. Other screens can set them before this one
	/// starts, and they keep their values when this object is destroyed.
	/// </summary>
	public static QuestionModel[] questArr;
	/// <summary>
	/// Set by `InitPage` from `TaskApi` Start or StartUnitTest, and handed back to `TaskApi.Stop`
	/// when the last question is passed.
	/// </summary>
	public static TaskModel taskModel;
	//某一题
    public QuestionModel questModel;
    //全部题
    public QuestionModel[] qModelArr;
	//保存题号 
	private int index;
    /// <summary>
    /// Passed to `ShowWrongListWindow` when `Start` runs in the WRONGTITLELIST mode.
    /// </summary>
    public static Wrong_Topic_Guide_Tips.WrongContent wrongContent;
    //设置全局变量 查看题目
    public static CurrentWindow curr;
	/// <summary>
	/// `true` after the multi-question `createCenter` builds panels, `false` after the
	/// single-question overload.
	/// </summary>
	public static bool lastCurr;		//是否返回之前界面
    public UILabel quesTypeLabel;                       //题型
    public TextAsset questionText;                      //题型标
    public float UseThetime;                            //单元计时

    
    //单例类
    public static AnswerManager Instance;
    /// <summary>
    /// Id of the single question loaded by `InitData` in QUESTIONBROWSEONE mode.
    /// </summary>
    public static int browseQuestionid;
    public ShowAnswerButton showAnswerButton;
    public FillBlanksRectModel fillmodel;

    /// <summary>
    /// Metadata passed to `TaskApi.StartUnitTest` when `InitPage` runs in UNITTEST mode.
    /// </summary>
    public static DataModel.UnitMetaAll unitMeta = null;    
	/// <summary>
	/// Question-number buttons built by `InitPage` in CHECK mode. `setPageNumber` restyles them,
	/// and `DestroyTopicObject` empties the list.
	/// </summary>
	private List<UnityEngine.GameObject> topicNum = new List<GameObject>();                            //题号list
	/// <summary>
	/// One root transform per question panel, indexed like `qModelArr`. `showCenter` turns on only
	/// the entry at the current index.
	/// </summary>
	private List<Transform> centerTransform = new List<Transform>();                                   //面板list
    /// <summary>
    /// One entry per panel. Only B2 questions fill its rows, with the input transforms that
    /// `OnCLickAddInput` reveals one at a time.
    /// </summary>
    private List<TopicChild1> topicList = new List<TopicChild1>();                                              //装填题list
	private static Dictionary<string , int> ea;
	private static Dictionary<string , int> eb;
	
	/// <summary>
	/// Countdown shown by `showUnitTime` in UNITTEST mode, as minutes (`timeFen`) and seconds
	/// (`timeMiao`). Starting seconds at 60 makes the first tick display 59:59.
	/// </summary>
	private int timeFen = 59;
	private int timeMiao = 60;
    /// <summary>
    /// When cleared, `Update` stops adding to `UseThetime`. `NextTopic` clears it once the last
    /// question is passed.
    /// </summary>
    public bool TimerSwitch = true;
    /// <summary>
    /// Drawing depths for drag items in E1/E2 questions. Textures take odd depths starting at 9 and
    /// labels take even depths starting at 10, and each item adds 2, so the items stack as 9, 11,
    /// 13… with their labels just above.
    /// </summary>
    private int dragItemTexturedeep=9;
    private int dragItemLabeldeep = 10;

    /// <summary>
    /// Holds the rows of a B2 question. Each `TopicChild` is one row, and its `childList` holds the
    /// empty inputs of that row in column order.
    /// </summary>
    [Serializable]
    public class TopicChild1
    {
        public List<TopicChild> topicChild = new List<TopicChild>();
    }
    [Serializable]
    public class TopicChild
    {
        public List<Transform> childList = new List<Transform>();
    }
        
    /// <summary>
    /// The first instance to wake becomes `Instance`, and later instances leave it unchanged.
    /// Waking also plays the start-challenge sound once, not looped.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        MusicManager.getInstance().PlayAudion(AudioConfig.Play_AudioClip(AudioConfig.BeganToChallengeAudioPath), false);
    }
	//初始化
	void Start () 
	{
        
        // TASKFINISH and WRONGTITLELIST hand off to other windows without loading questions. Every
        // other mode shows the next button and loads questions through `InitData`.
        if (curr == CurrentWindow.TASKFINISH)
        {
            GameUIManger.getInstance().showTaskFinishs(true);//测评 课后练习任务
        }
        else if (curr == CurrentWindow.WRONGTITLELIST)
        {
            //错题练习
            GameUIManger.getInstance().ShowWrongListWindow(true, wrongContent);

        }
        else
        {
            nextBtn.gameObject.SetActive(true);
            InitData();
        }
        // Handlers are attached in every mode, so the buttons must be assigned even when no
        // questions are loaded.
        OnClickListener();
        
        // The show-answer button appears only when `Config.test` is 1, and it is left alone when
        // not assigned.
        if (showAnswerButton != null)
        {
            if (Config.test == 1)
            {
                showAnswerButton.gameObject.SetActive(true);
            }
            else
            {
                showAnswerButton.gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Counts the whole unit time in seconds while `TimerSwitch` is on. For example, 83.7 s later
    /// becomes `consume` "83" through the int cast in `NextTopic`.
    /// </summary>
    void Update()
    {
        if (TimerSwitch)
        {
            UseThetime += Time.deltaTime;
        }
    }
    //按钮触发
    private void OnClickListener()
    {
        // Subscribes with `+=`, so each further call would add the handlers again. `Start` calls
        // it once.
        UIEventListener.Get(upAnswerBtn.gameObject).onClick += UpAnswerBtnOnClick;
   	   	UIEventListener.Get(nextBtn.gameObject).onClick += NextBtnOnClick;
        UIEventListener.Get(closeBtn.gameObject).onClick += CloseBtnOnClick;
        UIEventListener.Get(topicOpen).onClick += TopicPenBtnOnClick;       //白版
        UIEventListener.Get(unitTime).onClick += UnittimeOnClick;           //暂停计时功能
    }
	/// <summary>
	/// Passes the current countdown text to the pause window.
	/// </summary>
	void UnittimeOnClick(GameObject go)
	{
		GameUIManger.getInstance().StopWindowsUI(unitTimeShow.text);
	}
    //白版
    private void TopicPenBtnOnClick(GameObject go)
	{
		// Any open mini keyboard or full keyboard is first committed through `EntonClick(null)`,
		// then its reference is cleared so later checks see it as closed. The same sequence opens
		// `NextBtnOnClick`, `UpTopic` and `CallKeyBoardBtn`.
		if (GameUIManger.getInstance().KeyMini != null)
		{
			GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyMini = null;
		}
		if (GameUIManger.getInstance().KeyBoard != null)
		{
			GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyBoard = null;
		}
        GameUIManger.getInstance().showWhiteBoard(true);
        // Keeps the board so the previous and next handlers can clear it with `cleanScreen` when
        // the question changes.
        WhiteBoardWindow = GameUIManger.getInstance().WhiteBoard;
    }
    //关闭
    private void CloseBtnOnClick(GameObject go)
	{	
        // Only WRONGTITLE and TASKFINISH react. WRONGTITLE goes back to the StartPage scene, and
        // TASKFINISH closes the wrong-answer panel. Other modes do nothing.
        if(curr==CurrentWindow.WRONGTITLE)
        {
            //返回到主界面 按钮
            Application.LoadLevel("StartPage");
        }
        else if(curr==CurrentWindow.TASKFINISH)
        {
            this.closeWrongTitle();
        }
	}
    /// <summary>
    /// Runs when a fill-in box is clicked. It closes any open keyboard, reads the blank's
    /// `FillBlanksRectModel` from the box's `UserDataModel`, and opens the keyboard type that the
    /// blank asks for.
    /// </summary>
    private void CallKeyBoardBtn(GameObject go)
	{	
		if (GameUIManger.getInstance().KeyMini != null)
		{
			GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyMini = null;
		}
		if (GameUIManger.getInstance().KeyBoard != null)
		{
			GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyBoard = null;
		}
        fillmodel = go.transform.GetComponent<UserDataModel>().fillmodel;
        // `keyType` 1 or 2 opens the full keyboard and 3 opens the mini keyboard. Any other value
        // closes both keyboards and opens neither.
        if (fillmodel.keyType == 1 || fillmodel.keyType == 2)//非分式方式
		{
			GameUIManger.getInstance().showKeyMini(false, Vector3.zero);
			GameUIManger.getInstance().showKyeBoard(true);
			GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().Set_UIInputObject(go);
		}
        else if (fillmodel.keyType == 3)//分式方式
		{
			// The mini keyboard is first placed 0.15 world units below the box's Background child,
			// and then its local position is clamped.
			float x = go.transform.FindChild("Background").position.x;
			float y = go.transform.FindChild("Background").position.y - 0.15f;
			Vector3 pos = new Vector3(x, y, 0);
			GameUIManger.getInstance().showKeyMini(true, pos);
			x = GameUIManger.getInstance().KeyMini.transform.localPosition.x;
			y = GameUIManger.getInstance().KeyMini.transform.localPosition.y;
			// Keeps the keyboard inside a 1024 width: any x above 544 becomes 544. For example, x
			// 600 gives 600+480 = 1080 > 1024, so x becomes 544.
			if (x + 220 + 260 > 1024)
			{
				x = 1024 - 220 - 260;
			}
			// The test is the same as y < -100. When it holds, the keyboard moves up by 768, so y
			// -150 becomes 618.
			if (y - 330 - 330 < -(1024 - 132 - 132))
			{
				y += 768;
			}
			pos = new Vector3(x, y, 0);
            GameUIManger.getInstance().KeyMini.transform.localPosition = pos;
            GameUIManger.getInstance().showKyeBoard(false);
			GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().Set_UIInputObject(go);
		}
    }
    //上一题
    private void UpAnswerBtnOnClick(GameObject go)
	{
        // Going back always resets the next button to the normal sprite, since it may be showing
        // the finish state from the last question.
        nextBtn.GetComponent<UISprite>().spriteName = "btn_main";
        try
        {
            if(WhiteBoardWindow)
            {
                WhiteBoardWindow.GetComponent<OnSereenFuntion>().cleanScreen();
            }
            HideKeyBoard();
            // In timed modes the question being left has its timer stopped, and `setPageNumber`
            // starts the timer of the one being shown.
            if (curr == CurrentWindow.CHECK || curr == CurrentWindow.UNITTEST)
            {
                qModelArr[index].Stop();
            }
            index--;
            if (index >= 0)
            {
                setPageNumber(index);
                Debug.Log(ShareData.getInstance().question[index].id);
                // The negative offset here and the positive one in `NextTopic` make panels slide
                // in from opposite sides.
                GameUIManger.startTweenPositionX(centerTransform[index].gameObject, -1024 * 2, 0.0f, 0.3f);
            }
            else
            {
                // Going back from the first question stays on it and restarts its timer.
                index = 0;
                setPageNumber(index);
            }
            // Hides the unanswered warning for the question now shown.
            isUpAnswerIsFull();  
        }
        catch
        {}
       
	}

    /// <summary>
    /// For B1/B2 questions it walks every blank and leaves `fillmodel` set to the last blank's
    /// model, or null if that last blank is empty. It then hides the unanswered warning. When
    /// `index` has run past the last question, it returns before doing either.
    /// </summary>
    void isUpAnswerIsFull()
    {
        try
        {
            // `NextTopic` calls this after incrementing, so `index` can equal `qModelArr.Length`
            // here.
            if (this.index >= qModelArr.Length)
            {
                return;
            }
            
                
            if (this.qModelArr[this.index].BaseType.Equals("B1"))
            {
                B1Model model = (B1Model)this.qModelArr[this.index];
                for (int i = 0; i < model.FillBlanksRect.Length; i++)
                {
                    for (int j = 0; j < model.FillBlanksRect[i].Length; j++)
                    {
                        if (string.IsNullOrEmpty(model.FillBlanksRect[i][j].result.GetResultStr()))
                        {
                            fillmodel = null;
                        }
                        else
                        {
                            fillmodel = model.FillBlanksRect[i][j];
                        }
                    }
                }
            }
            else if (this.qModelArr[this.index].BaseType.Equals("B2"))
            {
                B2Model model = (B2Model)this.qModelArr[this.index];
                for (int i = 0; i < model.FillBlanksRect.Length; i++)
                {
                    for (int j = 0; j < model.FillBlanksRect[i].Length; j++)
                    {
                        if (string.IsNullOrEmpty(model.FillBlanksRect[i][j].result.GetResultStr()))
                        {
                            fillmodel = null;
                        }
                        else
                        {
                            fillmodel = model.FillBlanksRect[i][j];
                        }
                    }
                }
            }
            // Runs for every question type, including ones with no blanks.
            notAnswer.SetActive(false);
            
        }
        catch
        { }
    }
    //下一题
    private void NextBtnOnClick(GameObject go)
	{
		if(WhiteBoardWindow)
        {
            WhiteBoardWindow.GetComponent<OnSereenFuntion>().cleanScreen();
        }
		if (GameUIManger.getInstance().KeyMini != null)
		{
			GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyMini = null;
		}
		if (GameUIManger.getInstance().KeyBoard != null)
		{
			GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyBoard = null;
		}
		// The second argument is `true` here and `false` in `Awake`.
		MusicManager.getInstance().PlayAudion(AudioConfig.Play_AudioClip(AudioConfig.NewTicAuioPath), true);
        HideKeyBoard();
        NextTopic();
	}
	/// <summary>
	/// Moves back one question without stopping timers or clearing the white board. From the first
	/// question it stays at index 0 and does not redraw the page.
	/// </summary>
	public void UpTopic()
	{
		if (GameUIManger.getInstance().KeyMini != null)
		{
			GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyMini = null;
		}
		if (GameUIManger.getInstance().KeyBoard != null)
		{
			GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().EntonClick(null);
			GameUIManger.getInstance().KeyBoard = null;
		}
        index--;
        if (index >= 0)
        {
            setPageNumber(index);
            GameUIManger.startTweenPositionX(centerTransform[index].gameObject, -1024 * 2, 0.0f, 0.3f);
        }
        else
        {
            index = 0;
        }
	}
	/// <summary>
	/// Advances to the next question, or finishes the task once the last one is passed. In CHECK
	/// and UNITTEST, the first press on a B1 question with an empty blank only shows the unanswered
	/// warning and returns. A second press, with the warning already visible, skips the check and
	/// advances.
	/// </summary>
	public void NextTopic()
	{
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.UNITTEST)
		{   
            if (!notAnswer.activeSelf)
            {
                
                try
                {
                    if (this.qModelArr[this.index].BaseType.Equals("B1"))
                    {
                        // Checks the `UserDataModel` of every blank on the current panel, which is
                        // child `index` of `parent`. One missing or empty answer is enough to
                        // stop.
                        UserDataModel[] models = this.parent.transform.GetChild(index).GetComponentsInChildren<UserDataModel>();
                        Debug.Log(parent.name);
                        foreach (UserDataModel model in models)
                        {
                            if (model.fillmodel == null)
                            {
                                notAnswer.SetActive(true);
                                return;
                            }
                            if (string.IsNullOrEmpty(model.fillmodel.result.GetResultStr()))
                            {
                                notAnswer.SetActive(true);
                                return;
                            }
                        }
                    }
                }
                catch
                { }
            }
            // Stops the timer of the question being left, so its `LastTime` is final before the
            // results are read.
            if (index < qModelArr.Length)
            {
                qModelArr[index].Stop();    
            }
        }
        index++;
        isUpAnswerIsFull();
        // The index checks and the `centerTransform` lookup rely on panels being built in the same
        // order as `qModelArr`.
        if (index < qModelArr.Length)//未到最后一道题
		{   
            try
            {
                setPageNumber(index);
                Debug.Log(ShareData.getInstance().question[index].id);
                GameUIManger.startTweenPositionX(centerTransform[index].gameObject, 1024*2, 0.0f, 0.3f);    
            }
            catch
            { }
		}
		else
		{
            //到达最后一题后封装答题数据，显示完成界面
            if (quesTypeLabel != null)
            {
                //清空题型，以免在答题结束界面显示
                quesTypeLabel.text = string.Empty;
            }
            TimerSwitch = false;  

            // `Stop` returns the finished task, whose `questionModel` array drives the result
            // loops below. The panels are destroyed right after it.
            TaskModel finishTaskModel = TaskApi.GetInstance().Stop(AnswerManager.taskModel);
                DestroyGameObject();
                //封装数据 提交页面
                DataModel.MetaTaskBack metaTaskBack = new DataModel.MetaTaskBack();
                //总用时
                metaTaskBack.consume = ((int)UseThetime).ToString();
                metaTaskBack.ctime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                metaTaskBack.finsh_level = KnowledgeManager.meta.level.ToString();
                metaTaskBack.questionModel = new DataModel.TopicModel[finishTaskModel.questionModel.Length];
                metaTaskBack.showQuestionModel = new DataModel.ShowTopicModel[finishTaskModel.questionModel.Length];
                float maxTime = 0;
                //取本次任务最长用时时间
                List<float> lastTimeList = new List<float>();
                // Any recorded time of zero or less becomes 1 before sorting. This keeps `maxTime`
                // at least 1, so the ratio later never divides by zero.
                for (int i = 0; i < finishTaskModel.questionModel.Length; i++)
                {
                    if (finishTaskModel.questionModel[i].LastTime <= 0)
                    {
                        finishTaskModel.questionModel[i].LastTime = 1;
                    }
                    lastTimeList.Add(finishTaskModel.questionModel[i].LastTime);
                }
                lastTimeList.Sort();
                for (int i = 0; i < finishTaskModel.questionModel.Length; i++)
                {
                    Debug.Log(finishTaskModel.questionModel[i].LastTime);
                }
                // After an ascending sort the last entry is the longest time. Times of 5, 30 and
                // 12 give a `maxTime` of 30.
                maxTime = lastTimeList[lastTimeList.Count-1];
                
                lastTimeList = null;
                for (int i = 0; i < metaTaskBack.questionModel.Length; i++)
                {
                    metaTaskBack.questionModel[i] = new DataModel.TopicModel();

                    

                    //将单个题目数据进行封装
                    QuestionModel quest = finishTaskModel.questionModel[i];
                    metaTaskBack.questionModel[i].questModel = quest;
                    metaTaskBack.questionModel[i].id = finishTaskModel.questionModel[i].QID;
                    metaTaskBack.questionModel[i].typecode = finishTaskModel.questionModel[i].BaseType;
                    // Uses `ShareData.question[i]` together with
                    // `finishTaskModel.questionModel[i]`, so the two arrays must list questions in
                    // the same order.
                    metaTaskBack.questionModel[i].content = JsonMapper.ToJson(ShareData.getInstance().question[i]);
                    metaTaskBack.showQuestionModel[i] = new DataModel.ShowTopicModel();
                    
                    metaTaskBack.showQuestionModel[i].questionModel = metaTaskBack.questionModel[i];
                    metaTaskBack.showQuestionModel[i].questModel = metaTaskBack.questionModel[i].questModel;

                    metaTaskBack.showQuestionModel[i].questionModel.questModel = quest;
                    metaTaskBack.showQuestionModel[i].qid = quest.QID;

                    // Each question's own time is clamped to the range 1 to 999999 before it is
                    // turned into text.
                    metaTaskBack.showQuestionModel[i].consume = 
                        Mathf.Clamp(quest.LastTime, 1, 999999).ToString();
                    metaTaskBack.showQuestionModel[i].right = quest.IsTrueOrFalse ? "1" : "0";
                    string strData = SaveQuestionApi.GetInstance().
                        QuestionModelToJsonStr(metaTaskBack.showQuestionModel[i].questionModel.questModel);
                    // The base type picks which model's `GetResult` supplies the answer text. F1
                    // and unknown types fall to the default case, which leaves `answer` and
                    // `answerData` unchanged.
                    switch (metaTaskBack.questionModel[i].questModel.BaseType)
                    {
                        case "A1":
                            metaTaskBack.showQuestionModel[i].answer += ((A1Model)metaTaskBack.questionModel[i].questModel).GetResult();//回答的结果
                            metaTaskBack.showQuestionModel[i].answerData += strData;//回答的所有数据
                            break;
                        case "A2":
                            metaTaskBack.showQuestionModel[i].answer += ((A2Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        case "B1":
                            metaTaskBack.showQuestionModel[i].answer += ((B1Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        case "B2":
                            metaTaskBack.showQuestionModel[i].answer += ((B2Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        case "D1":
                            metaTaskBack.showQuestionModel[i].answer += ((D1Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        case "E1":
                            metaTaskBack.showQuestionModel[i].answer += ((E1Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        case "E2":
                            metaTaskBack.showQuestionModel[i].answer += ((E2Model)metaTaskBack.questionModel[i].questModel).GetResult();
                            metaTaskBack.showQuestionModel[i].answerData += strData;
                            break;
                        default:
                            Debug.Log("Error Index!");
                            break;
                    }
                    metaTaskBack.showQuestionModel[i].reason = "0";
                    Debug.Log(maxTime);
                    // Each time is divided by the longest time of the task. For example, 30 s
                    // against a maximum of 120 s gives 0.25, and the slowest question always gets
                    // 1.
                    metaTaskBack.showQuestionModel[i].time_pre = (double)finishTaskModel.questionModel[i].LastTime / (double)maxTime;
                    Debug.Log(metaTaskBack.showQuestionModel[i].time_pre);
                }
                // All three icons come from three calls to `Getaward` with the same arguments.
                metaTaskBack.awardIcon = new string[3];
                for (int i = 0; i < metaTaskBack.awardIcon.Length; i++)
                {
                    metaTaskBack.awardIcon[i] = DataApi.getInstance().Getaward(KnowledgeManager.UID, KnowledgeManager.BookID, int.Parse(KnowledgeManager.meta.id));
                }
                // Shares the result through ShareData for the finish window opened on the next
                // line.
                ShareData.getInstance().metaTaskBack = metaTaskBack;
                GameUIManger.getInstance().showTaskFinishs(true);
		}
        // Clears the blank reference and the warning after every move, whether it went forward or
        // finished.
        fillmodel = null;
        notAnswer.SetActive(false);
    }
    /// <summary>
    /// Moves forward one question without answer checks, timers or finishing. Past the last
    /// question it stays on the last one without redrawing.
    /// </summary>
    public void NextTopics()
    {
        index++;
        if (index < qModelArr.Length)//未到最后一道题
        {
            setPageNumber(index);
            GameUIManger.startTweenPositionX(centerTransform[index].gameObject, 1024 * 2, 0.0f, 0.3f);
        }
        else
        {
            index = qModelArr.Length - 1;
        }
    }
	
	//初始化页面数据
	private void InitData()
	{
        //在初始化数据时 显示loading 界面
        GameUIManger.getInstance().showLoading(true, "加载中.....");
        // CHECK passes the fetched task JSON straight to `OnSuccessMetaBegin` with type 1. The
        // browse modes build the question list themselves. Other modes load nothing here.
        if (curr == CurrentWindow.CHECK)
        {
            string str = DataApi.getInstance().Taskquestion(KnowledgeManager.UID, KnowledgeManager.BookID, int.Parse(KnowledgeManager.meta.id));
            OnSuccessMetaBegin(1, str);
        }
        
        else if (curr == CurrentWindow.QUESTIONBROWSEALL)
        {
            string str= DataApi.getInstance().Taskquestion_test(KnowledgeManager.UID, KnowledgeManager.BookID, int.Parse(KnowledgeManager.meta.id));
            // The task returns a comma-separated list of question ids. Each id is fetched on its
            // own, and only the first question of each reply is kept.
            string[] qids = str.Split(',');
            List<DataModel.QUESTION> questionlist = new List<DataModel.QUESTION>();
            for (int i = 0; i < qids.Length; i++)
            {
                DataModel.QUESTION[] q = JsonMapper.ToObject<DataModel.QUESTION[]>(DataApi.getInstance().Questiobyid(int.Parse(qids[i]), KnowledgeManager.BookID, int.Parse(KnowledgeManager.meta.id)));
                if (q.Length > 0)
                {
                    questionlist.Add(q[0]);
                }
            }
            OnSuccessMetaBaginBrowse(questionlist);
        }
        //看题界面
        else if (curr == CurrentWindow.QUESTIONBROWSEONE)
        {
            List<DataModel.QUESTION> questionlist = new List<DataModel.QUESTION>();
            // Loads the one question chosen by `browseQuestionid`. The third argument is fixed at
            // 1 here, while the browse-all case passes the meta id.
            DataModel.QUESTION[] q = JsonMapper.ToObject<DataModel.QUESTION[]>(DataApi.getInstance().Questiobyid(browseQuestionid,KnowledgeManager.BookID, 1));
            if (q.Length > 0)
            {
                questionlist.Add(q[0]);
            }
            OnSuccessMetaBaginBrowse(questionlist);
        }
	}

    //加载浏览的题目
    private void OnSuccessMetaBaginBrowse(List<DataModel.QUESTION> questionList)
    {
        // An empty list returns at once, so no panels are built.
        if (questionList.Count <= 0)
        {
            return;
        }
        //获取数据成功 赋值给关卡
        GameUIManger.getInstance().showLoading(false, string.Empty);
        // Copies the list into `ShareData.question`. `ConvertedIntoQuestion` then fills
        // `ShareData.questModel`, which `CreateWindow` reads.
        ShareData.getInstance().question = new DataModel.QUESTION[questionList.Count];
        for (int i = 0; i < questionList.Count; i++)
        {
            ShareData.getInstance().question[i] = questionList[i];
        }
        ShareData.getInstance().ConvertedIntoQuestion();
        CreateWindow();
    }

	//开始之后加载题目
	private void OnSuccessMetaBegin(int _type, string _data)
	{
        // The result code chooses the path: 1 parses questions and builds the window, 2 shows the
        // message and loads StartPage, 0 shows the app error and loads StartPage with a delay.
        GameUIManger.getInstance().showLoading(false, string.Empty);
        if (_type == 1)
        {
            ShareData.getInstance().question = JsonMapper.ToObject<DataModel.QUESTION[]>(_data);
            ShareData.getInstance().ConvertedIntoQuestion();
            CreateWindow();//生成题目窗口
        }
		if (_type == 2)//用户可用次数用完或可用时间到
		{
			GameUIManger.getInstance().showLoading(true, _data);
			GameUIManger.getInstance().LastUnit = false;
			Application.LoadLevel("StartPage");
		}
		if (_type == 0)//数据请求未成功
		{
			GameUIManger.getInstance().showLoading(true, Config.E_APP);
            RequestPort.getInstance().lazyLoadPage("StartPage", 2);
		}
	}

    //创建启动游戏窗口
	private void CreateWindow()
	{
        //创建页面前 先销毁预设物体
        DestroyGameObject();
        // All listed modes read the converted question models from ShareData. Any mode not listed
        // keeps the current `qModelArr`.
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.QUESTIONBROWSEALL || curr == CurrentWindow.QUESTIONBROWSEONE)
		{
            qModelArr = ShareData.getInstance().questModel;
            
		}
		//错题 码题 界面
		else if (curr == CurrentWindow.WRONGTITLE || curr == CurrentWindow.UNITTEST)
		{
            qModelArr = ShareData.getInstance().questModel;
		}
        // Panels must exist before `InitPage`, because `setPageNumber` reads `centerTransform` to
        // show the first one.
        createCenter(qModelArr, curr);
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.UNITTEST)
        {//隐藏错题提示框
            // Hides the wrong-answer panel and shows the previous button. The `setPageNumber` call
            // made by `InitPage` then hides the previous button again on question 0 in CHECK mode.
            showWrongTitle(false, null);
        }
        else if (curr == CurrentWindow.WRONGTITLE)
        {
         
        }
		InitPage();
		// Assumes `ShareData.question` has an entry at the current index.
		Debug.Log(ShareData.getInstance().question[index].id);
        //如果是码题
		if (curr == CurrentWindow.UNITTEST)
		{
		 // Starts the countdown at once and then ticks it every second by method name.
		 unitTime.SetActive(true);
		 InvokeRepeating("showUnitTime", 0, 1.0f);
		}
        else
        {
            unitTime.SetActive(false);
        }
	}

    //显示倒计时
	private void showUnitTime()
	{
        // Each call shows the time as MM:SS and takes one second off. Minutes drop when seconds
        // fall below zero: from 58 min 0 s the display becomes 57:59. The count stops once it
        // reaches 0:00.
        if (unitTimeShow == null)
            {
                //未找到控件
                return;
            }
            if (timeFen == 0 && timeMiao == 0)
            {
                return;
            }
            // Both strings start from the values before the decrement. The branches below replace
            // them with the new values.
            string timeMiaoStr = string.Empty + timeMiao;
            string timeFenStr = (timeFen < 10 ? "0" : string.Empty) + timeFen;
            timeMiao--;
            if (timeMiao > 9)
            {
                timeMiaoStr = string.Empty + timeMiao;
            }
            else if (timeMiao < 10 && timeMiao >= 0)
            {
                timeMiaoStr = "0" + timeMiao;
            }
            else
            {
                timeFen--;
                if (timeFen > 9)
                {
                    timeFenStr = string.Empty + timeFen;
                }
                else if (timeFen < 10 && timeFen >= 0)
                {
                    timeFenStr = "0" + timeFen;
                }
                timeMiao = 59;
                timeMiaoStr = string.Empty + timeMiao;
            }
            // For example, the first tick from 59 min and 60 s shows 59:59.
            unitTimeShow.text = timeFenStr + ":" + timeMiaoStr;

	}

	//创建面板

	public void createCenter(QuestionModel[] _quest, CurrentWindow _curr)
	{
        // Builds one panel per question under `parent`, named by its index, and records it in
        // `centerTransform` and `topicList` at the same position. A null array builds nothing and
        // leaves `curr` unchanged.
        if (null == _quest)
        {return;}
        curr = _curr;
        lastCurr = true;
        for (int i = 0; i < _quest.Length; i++)
        {
            Transform _transform = Tools.AddGameObject(parent, i);
            //保存面板
            centerTransform.Add(_transform);
          
            TopicChild1 topicChild1 = new TopicChild1();
            //创建题目内容
            createDoAnswerWindow(_quest[i], _transform, topicChild1);
            topicList.Add(topicChild1);
        }
	}

    //创建单独的一道题
	public void createCenter(DataModel.ShowTopicModel _quest, CurrentWindow _curr)
	{
        Debug.Log("创建单独的一道题"+_quest);
        DestroyGameObject();
        curr = _curr;
        lastCurr = false;
		questModel = _quest.questModel;
        Transform _transform = Tools.AddGameObject(parent,0);
        centerTransform.Add(_transform);
        TopicChild1 topicChild1 = new TopicChild1();
        //创建题目内容
        createDoAnswerWindow(_quest.questModel, _transform, topicChild1);
        topicList.Add(topicChild1);
        showWrongTitle(true, _quest);//显示错题原因等级
		// `showWrongTitle` above turns the close button on, and this line turns it off again, so
		// the close button ends up hidden.
		closeBtn.gameObject.SetActive(false);
        //如果只显示单题 则将计时器隐藏掉
        unitTime.SetActive(false);
        Debug.Log("创建单独的一道题完成");
        // Reviewing a single wrong question hides the next button. Other modes keep it.
        if(_curr==CurrentWindow.WRONGTITLE)
        {
            nextBtn.gameObject.SetActive(false);
        }
	}

    //根据某类题型，分类生成
	private void createDoAnswerWindow(QuestionModel _model, Transform _parent, TopicChild1 _topicChild1)
	{
		if (null == _model)
		{
			return;
		}
		if (_model.BaseType.Equals("B1"))
		{
			B1Model model = (B1Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.FillBlanksRect.Length; i++)
			{
				for (int j = 0; j < model.FillBlanksRect[i].Length; j++)
				{
					FillBlanksRectModel m = model.FillBlanksRect[i][j];
					// B1 and F1 blanks pass no row holder and type 1, so all their blanks stay
					// visible and get no "+" button.
					createInput(m, _parent, null, i, j, 1);
				}
			}
		}
		else if (_model.BaseType.Equals("B2"))
		{
			B2Model model = (B2Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.FillBlanksRect.Length; i++)
			{
				// Each B2 row gets its own holder. `createInput` fills it with the row's empty
				// blanks, in the order `OnCLickAddInput` reveals them.
				TopicChild topicChild = new TopicChild();
				for (int j = 0; j < model.FillBlanksRect[i].Length; j++)
				{
					FillBlanksRectModel m = model.FillBlanksRect[i][j];
					createInput(m, _parent, topicChild, i, j, 2);
				}
				_topicChild1.topicChild.Add(topicChild);
            }
		}
		else if (_model.BaseType.Equals("A1"))
		{
			A1Model model = (A1Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.SelectionBox.Length; i++)
			{
				for (int j = 0; j < model.SelectionBox[i].Length; j++)
				{
					SelectionBoxModel m = model.SelectionBox[i][j];
					createSelect(m, _parent);
				}
			}
		}
		else if (_model.BaseType.Equals("A2"))
		{
			A2Model model = (A2Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.SelectionBox.Length; i++)
			{
				for (int j = 0; j < model.SelectionBox[i].Length; j++)
				{
					SelectionBoxModel m = model.SelectionBox[i][j];
					createSelect(m, _parent);
				}
			}
		}
		else if (_model.BaseType.Equals("D1"))
		{
			D1Model model = (D1Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.SelectionBox.Length; i++)
			{
				for (int j = 0; j < model.SelectionBox[i].Length; j++)
				{
					TrueOrFalseRectModel m = model.SelectionBox[i][j];
					creatTrueOrFalse(m, _parent);
				}
			}
		}
		else if (_model.BaseType.Equals("E1"))
		{
            //当题型改变时，重置texture层深和label层深
            dragItemTexturedeep = 9;
            dragItemLabeldeep = 10;
            // The E1 tip overlay appears only when `CheckGuide` returns 0 for this user and type.
            if (DataApi.getInstance().CheckGuide(KnowledgeManager.UID, _model.BaseType) == 0)
            {
                GameUIManger.getInstance().ShowE1Tips(true, _parent.transform);
            }
			E1Model model = (E1Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}

			for (int j = 0; j < model.CollectionBox.Length; j++)
			{
				var collection = model.CollectionBox[j];
                // Collection boxes are numbered from 1: j = 0 uses the texture name "circle_01".
                Transform grid = creatCollection(collection, _parent, "circle_0" + (j + 1).ToString());
				// Items already sorted into a box are rebuilt inside its UIGrid1 child. The stored
				// location in the result sets the element's x, y, w and h first.
				if (collection.result.GetResultArr().Count > 0)
				{
					for (int k = 0; k < collection.result.GetResultArr().Count; k++)
					{
						string resultStr = collection.result.GetResultArr()[k];
                        int[] location = collection.result.GetLocation(resultStr);
						ElementModel em = model.SerialNumToElement(collection.result.GetResultArr()[k]);
                        em.x = location[0];
                        em.y = location[1];
                        em.w = location[2];
                        em.h = location[3];
                        GameObject go = Tools.AddDragItem(grid.FindChild("UIGrid1"), em, true);
                        if (go.GetComponent<UISprite>())
                        {
                            go.GetComponent<UISprite>().depth = dragItemTexturedeep;
                            dragItemTexturedeep += 2;
                        }
                        // When reviewing a wrong question, the drag colliders are turned off, so
                        // the restored answers can't be moved.
                        if (curr == CurrentWindow.WRONGTITLE)
                        {
                            go.GetComponent<BoxCollider>().enabled = false;
                        }
                        for (int l = 0; l < em.contentModel.Length; l++)
                        {
                            creatDragItem(em.contentModel[l], go.transform);
                        }
						dragItemLabeldeep += 2;
					}
				}
			}
			for (int j = 0; j < model.Element.Length; j++)
			{
				var element = model.Element[j];
				// Only elements for which `IsElementDraw` is true get a draggable item, each
				// placed in its own block box.
				if (model.IsElementDraw(element))
				{
                    Transform grid = creatElement(element, _parent, "block_bg_0");
                    GameObject go = Tools.AddDragItem(grid.FindChild("UIGrid"), element, true);
                    if (go.GetComponent<UISprite>())
                    {
                        go.GetComponent<UISprite>().depth = dragItemTexturedeep;
                        dragItemTexturedeep += 2;
                    }
                    if (curr == CurrentWindow.WRONGTITLE)
                    {
                        go.GetComponent<BoxCollider>().enabled = false;
                    }
					for (int k = 0; k < element.contentModel.Length; k++)
					{
						creatDragItem(element.contentModel[k], go.transform);
					}
					dragItemLabeldeep += 2;
				}
			}
		}
		else if (_model.BaseType.Equals("E2"))
		{
            dragItemTexturedeep = 9;
            dragItemLabeldeep = 10;
            if (DataApi.getInstance().CheckGuide(KnowledgeManager.UID, _model.BaseType) == 0)
            {
                GameUIManger.getInstance().ShowE2Tips(true,_parent.transform);
            }
			E2Model model = (E2Model)_model;
            Debug.Log(model.Content);
			for (int i = 0; i < model.Content.Length; i++)
			{
				createElement(model.Content[i], _parent);
			}
            for (int j = 0; j < model.CollectionBox.Length; j++)
            {
                var collection = model.CollectionBox[j];
                // Every E2 slot is drawn using the first element, so E2 questions need at least
                // one element.
                Transform grid = creatCollection1(collection, _parent,model.Element[0]);
                // A slot that already holds an answer gets that element rebuilt in it. These items
                // get no new sprite depth and do not change the depth counters.
                if (!string.IsNullOrEmpty(collection.result.GetResultStr()))
                {
                    ElementModel em = model.SerialNumToElement(collection.result.GetResultStr());
                    GameObject go = Tools.AddDragItem(grid.FindChild("UIGrid"), em, true);
                    if (curr == CurrentWindow.WRONGTITLE)
                    {
                        go.GetComponent<BoxCollider>().enabled = false;
                    }
                    for (int k = 0; k < em.contentModel.Length; k++)
                    {
                        creatDragItem(em.contentModel[k], go.transform);
                    }
                }
            }

			for (int j = 0; j < model.Element.Length; j++)
			{
				var element = model.Element[j];
				if (model.IsElementDraw(element))
				{
                    Transform grid = creatElement(element, _parent, "block_bg_0");
                    GameObject go = Tools.AddDragItem(grid.FindChild("UIGrid"), element, true);
                    go.GetComponent<UISprite>().depth = dragItemTexturedeep;
                    dragItemTexturedeep += 2;
                    if (curr == CurrentWindow.WRONGTITLE)
                    {
                        go.GetComponent<BoxCollider>().enabled = false;
                    }
					for (int k = 0; k < model.Element[j].contentModel.Length; k++)
					{
						creatDragItem(model.Element[j].contentModel[k], go.transform);
					}
                }
                // The label depth goes up for every element, whether it was drawn or not.
                dragItemLabeldeep += 2;
            }
		}
		else if (_model.BaseType.Equals("F1"))
		{
			F1Model model = (F1Model)_model;
			for (int i = 0; i < model.Content.Length; i++)
			{
                createElement(model.Content[i], _parent);
			}
			for (int i = 0; i < model.FillBlanksRect.Length; i++)
			{
				for (int j = 0; j < model.FillBlanksRect[i].Length; j++)
				{
					FillBlanksRectModel m = model.FillBlanksRect[i][j];
					createInput(m, _parent, null, i, j, 1);
				}
			}
		}

	}

    #region///题型

    //创建题型位置
    private Transform creatCollection(CollectionBoxModel _collection, Transform _parent)
    {
        // These overloads hand building to `Tools`. Collections use a "circle" texture name or a
        // "line_bottom" line, and elements use the texture name they are given.
        return Tools.AddDragTexture(_parent, _collection);
    }
    //创建题型位置
    private Transform creatCollection(CollectionBoxModel _collection, Transform _parent,string textureName)
    {
        return Tools.AddDragTexture(_parent, _collection, textureName);
    }
    //创建题型位置
    private Transform creatCollection1(CollectionBoxModel _collection, Transform _parent)
    {
        return Tools.AddDragTexture1(_parent, _collection, null, "line_bottom");
    }
    //创建题型位置
    private Transform creatCollection1(CollectionBoxModel _collection, Transform _parent, ElementModel _elemet)
    {
        return Tools.AddDragTexture1(_parent, _collection, _elemet, "line_bottom");
    }
    //创建具有拖动特效的位置(两个变化大小位置一致)
    private Transform creatElement(ElementModel _element, Transform _parent)
    {
        return Tools.AddDragTexture(_parent, _element);
    }
    //创建具有拖动特效的位置(两个变化大小位置一致)
    private Transform creatElement(ElementModel _element, Transform _parent,string textureName)
    {
        return Tools.AddDragTexture(_parent, _element, textureName);
    }
    //创建拖动类题型中，拖动框内的文本或图片
    private void creatDragItem(ContentModel _contenModel, Transform _parent)
    {
        if (_contenModel.type == 1)
        {
			Tools.AddLabel(_parent, _contenModel, "question",50,dragItemLabeldeep);
        }
        else if (_contenModel.type == 3)
        {
			Tools.AddTexture(_parent, _contenModel, _contenModel.value, 9, 2);
        }
        else if (_contenModel.type == 9)
        {
            Tools.AddTexture(_parent, _contenModel, "line_black", dragItemTexturedeep - 1, 2);
        }
    }
    //创建非拖动类中的图片和文字
    private void createElement(ContentModel _content, Transform _parent)
    {
        if (_content.type == 1)
        {
			Tools.AddLabel(_parent, _content, "question",50,0);
        }
        else if (_content.type == 3)
        {
			Tools.AddTexture(_parent, _content, _content.value,5,2);
        }
        else if (_content.type == 9)
        {
            Tools.AddTexture(_parent, _content, "line_black", 10, 2);
        }
        else if (_content.type == 12)//分割线
        {
            Tools.AddTexture(_parent, _content, "line_bottom",5,0);
        }
    }
	//创建键盘文字输入
	private void createInput(FillBlanksRectModel _model, Transform _parent, TopicChild _topicChild, int _indexI, int _indexJ, byte _type)
	{
		//获取注册对象并注册键盘事件
		UILabel u_label = Tools.AddInput(_parent, _model);//某个答题 格子区域
		// `AddInput` returns the label, and the clickable box is the label's parent, which carries
		// the toggle, collider and click handler.
		Transform t = u_label.transform.parent;
		//将Toggle画在UILable上
		t.GetComponent<UIToggle>().group = 11;
		UIEventListener.Get(t.gameObject).onClick += CallKeyBoardBtn;
        //如果原题型为错题 则进行小键盘 答案还原 功能实现
        if (curr == CurrentWindow.WRONGTITLE)
        {//还原错题原始答案
            string resultStr = _model.result.GetResultStr();
            if (!string.IsNullOrEmpty(resultStr))
            {
                // When reviewing a wrong question, a stored answer containing "|", or both "#" and
                // "/", is split at those markers into three parts for `RestFraction`. Without "|"
                // the first part is "0". Any other answer goes straight into the label.
                if(resultStr.Contains("|"))
                {
                    string zs = resultStr.Substring(resultStr.IndexOf("#") + 1, resultStr.IndexOf("|") - 1);
                    string fz = resultStr.Substring(resultStr.IndexOf("|") + 1, resultStr.IndexOf("/") - resultStr.IndexOf("|") - 1);
                    string fm = resultStr.Substring(resultStr.IndexOf("/") + 1, resultStr.Length - resultStr.IndexOf("/") - 2);
                    RestFraction(t, zs, fz, fm);
                }
                else if (resultStr.Contains("#") && resultStr.Contains("/"))
                {
                    string zs = "0";
                    string fz = resultStr.Substring(resultStr.IndexOf("#") + 1, resultStr.IndexOf("/") - 1);
                    string fm = resultStr.Substring(resultStr.IndexOf("/") + 1, resultStr.Length - resultStr.IndexOf("/") - 2);
                    RestFraction(t, zs, fz, fm);
                    Debug.Log("ZS:" + zs + "   FZ:" + fz + "   FM:" + fm);
                }
                else
                {
                    u_label.text = _model.result.GetResultStr();
                }
            }
            // Blanks under review are made read-only by turning off their collider.
            t.GetComponent<BoxCollider>().enabled = false;
        }

		// Only empty B2 blanks are tracked for adding. The first blank of a row stays shown, the
		// others start hidden, and a "+" button is made when column 1 is reached. Blanks that
		// already hold answers stay visible and are not tracked.
		if (_type == 2 && string.IsNullOrEmpty(_model.result.GetResultStr()))
        {
            if (_topicChild != null)
            {
                _topicChild.childList.Add(t);
            }
			if (_indexJ > 0)
			{
				t.gameObject.SetActive(false);
			}
			else
            {
                t.gameObject.SetActive(true);
			}
			if (_indexJ == 1)
			{
				GameObject goBtn = Tools.AddButton(_parent, _model, _indexI);//"T_input空间右侧的 “+”
				UIEventListener.Get(goBtn).onClick += OnCLickAddInput;
			}
        }
	}

	//增加一个输入框
	private void OnCLickAddInput(GameObject go)
	{
		int i = int.Parse(go.name);
        // Shows the first hidden blank of the row and moves the "+" button to the position of the
        // next tracked blank. When none is left, it hides the button. For example, in a row of 3
        // tracked blanks, two clicks reveal blanks 1 and 2, and the second click hides the button.
        for (int j = 0; j < topicList[index].topicChild[i].childList.Count; j++)
		{
            if (!topicList[index].topicChild[i].childList[j].gameObject.activeSelf)
			{
                topicList[index].topicChild[i].childList[j].gameObject.SetActive(true);
				if (j + 1 < topicList[index].topicChild[i].childList.Count)
				{
                    go.transform.localPosition = topicList[index].topicChild[i].childList[j + 1].localPosition;
				}
				else
				{
					go.SetActive(false);
				}
				return;
			}
		}
	}

	//创建单选 多选按钮
	private void createSelect(SelectionBoxModel _model, Transform _parent)
	{
        // When reviewing a wrong question, each toggle is set from its stored "true" or "false"
        // result, and its collider is turned off.
        UIToggle toggle = Tools.AddUIToggle(_parent, _model);
        UIEventListener.Get(toggle.gameObject).onClick += OnClickToggle;
        if (curr == CurrentWindow.WRONGTITLE)
        {
            //打勾操作
            if (_model.result.GetResultStr().Equals("true"))
            {
                toggle.value = true;
            }
            else
            {
                toggle.value = false;
            }
            toggle.GetComponent<BoxCollider>().enabled = false;
        }
	}

	/// <summary>
	/// For A1, every choice of the current question is reset to "false" before the clicked one is
	/// written, so at most one choice is saved. For other types only the clicked choice changes.
	/// </summary>
	private void OnClickToggle(GameObject go)
	{
		if (this.qModelArr[this.index].BaseType.Equals("A1"))
		{
			A1Model model = (A1Model)this.qModelArr[this.index];
				for (int i = 0; i < model.SelectionBox.Length; i++)
				{
					for (int j = 0; j < model.SelectionBox[i].Length; j++)
					{
						model.SelectionBox[i][j].result.SetResult("false");
					}
				}
		}
		go.GetComponent<UserDataModel>().selectModel.result.SetResult(go.GetComponent<UIToggle>().value ? "true" : "false");
	}
		
	
	//创建判断
	private void creatTrueOrFalse(TrueOrFalseRectModel _model, Transform _parent)
	{
       GameObject toggle1 =  Tools.AddQuest(_parent, _model);
       if (curr == CurrentWindow.WRONGTITLE)
       {
           Panduan p = toggle1.GetComponent<Panduan>();
           if (_model.result.GetResultStr().Equals("true"))
           {
               p.slider.value = 0;
               p.thumb1.SetActive(false);
           }
           else if (_model.result.GetResultStr().Equals("false"))
           {
               p.slider.value = 1;
               p.thumb1.SetActive(false);
           }
           p.thumb.GetComponent<BoxCollider>().enabled = false;
       }
	}

    //显示当前题面板
	private void showCenter(int _index)
	{
        // Turns on only the panel at `_index` and hides the others. The question-type label
        // follows that question's type code. No panels means no change.
        if (null == centerTransform || centerTransform.Count == 0)
        {
            return;
        }
        for (int i = 0; i < centerTransform.Count; i++ )
        {
            if (i == _index)
            {
                centerTransform[i].gameObject.SetActive(true);
                ShowQuestionType(ShareData.getInstance().question[i].typecode);
            }
            else
            {
                centerTransform[i].gameObject.SetActive(false);
            }   
        }
        Debug.LogError("######################");
	}
    //显示题型
    private void ShowQuestionType(string typeCode)
    {
        if (quesTypeLabel == null)
        {
            return;
        }
        // A code with no case here, such as F1, leaves the label's previous text.
        switch (typeCode)
        {
            case "A1"://单选
                quesTypeLabel.text = "单选题:";
                break;
            case "A2"://多选
                quesTypeLabel.text = "多选题:";
                break;
            case "B1"://填空
                quesTypeLabel.text = "填空题:";
                break;
            case "B2"://列举
                quesTypeLabel.text = "列举题:";
                break;
            case "D1"://判断题
                quesTypeLabel.text = "判断题:";
                break;
            case "E1"://分类题
                quesTypeLabel.text = "分类题:";
                break;
            case "E2"://排序题
                quesTypeLabel.text = "排序题:";
                break;
            default:
                Debug.Log("Error Index!");
                break;
        }
        quesTypeLabel.MakePixelPerfect();
    }

	//销毁游戏物体
	private void DestroyGameObject()
	{
		// Unity's Destroy takes effect at the end of the frame, so `childCount` stays the same
		// during this loop and every child is visited. The lists are cleared right away, so index
		// lookups are empty until panels are built again.
		for (int i = 0; i < parent.childCount; i++)
		{
			//获取游戏物体
			GameObject go = parent.GetChild(i).gameObject;
			Destroy(go);
		}
        topicList.Clear();
        centerTransform.Clear();

        //销毁题号列表
        DestroyTopicObject();
	}

    //销毁题号
    private void DestroyTopicObject()
    {
        for (int i = 0; i < topicNum.Count; i++)
        {
            //获取游戏物体
            Destroy(topicNum[i].gameObject);
        }
        topicNum.Clear();
    }

    //设置题号
	public void setPageNumber(int _id)
	{
        // In CHECK and the browse modes, the previous button hides on question 0, and the next
        // button turns into the finish button on the last question.
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.QUESTIONBROWSEALL || curr == CurrentWindow.QUESTIONBROWSEONE)
        {
            if (_id == 0)
            {
                upAnswerBtn.gameObject.SetActive(false);
            }
            else
            {
                upAnswerBtn.gameObject.SetActive(true);
            }

            if (_id == qModelArr.Length - 1)
            {
                nextBtn.GetComponent<UISprite>().spriteName = "完成";
                nextBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "完成";
            }
            else
            {
                nextBtn.GetComponent<UISprite>().spriteName = "btn_main";
                nextBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "下一题";
            }
        }
		showCenter(_id);
		if (curr == CurrentWindow.UNITTEST)
		{
			// In UNITTEST the slider shows progress. Showing index 2 of 5 questions displays "3 /
			// 5" with a slider value of 0.6.
			float _cur = (_id + 1);
			showGrid.FindChild("Slider/Label").GetComponent<UILabel>().text = _cur + " / " + qModelArr.Length;
			showGrid.FindChild("Slider").GetComponent<UISlider>().value = _cur / qModelArr.Length;
		}
		else
		{
			for (int i = 0; i < topicNum.Count; i++)
			{
				UISprite sp = topicNum[i].transform.FindChild("Background").GetComponent<UISprite>();
				UILabel lb = topicNum[i].transform.FindChild("Label").GetComponent<UILabel>();
				lb.text = "" + (i + 1);
				//已做过的问题
				if (i < _id)
				{
					sp.spriteName = "progress_bar_1";
					lb.color = new Color(8 / 255.0f, 161 / 255.0f, 191 / 255.0f);
				}
				else
                {
                    sp.spriteName = "progress_bar_3";
                    lb.color = new Color(71 / 255.0f, 197 / 255.0f, 222 / 255.0f);
                    //当前问题
					if (i == _id)
					{
						sp.spriteName = "progress_bar_2";
						lb.text = "[b]" + (i + 1) + "[/b]";
						lb.color = new Color(0,0,0);
					}
				}
				sp.MakePixelPerfect();
				lb.MakePixelPerfect();
                
			}
		}
        // `_id` must be a valid index into `qModelArr`. In timed modes this also starts the timer
        // of the question now shown.
        showQid(qModelArr[_id]);
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.UNITTEST)
		{
			if (qModelArr[_id] != null)
			{
				qModelArr[_id].Start();
			}
		}
	}

    //初始化页面
	public void InitPage()
	{
		
		// Starts the task record for the mode, builds the number row in CHECK mode, and shows the
		// question at `index`. No question models means nothing happens.
		if (null == qModelArr)
		{
			return;
		}
        if (curr == CurrentWindow.CHECK || curr == CurrentWindow.QUESTIONBROWSEALL || curr == CurrentWindow.QUESTIONBROWSEONE)
        {
            taskModel = TaskApi.GetInstance().Start(KnowledgeManager.meta, qModelArr);
        }
        else if(curr==CurrentWindow.UNITTEST)
        {
            taskModel = TaskApi.GetInstance().StartUnitTest(unitMeta, qModelArr);
        }
		int len = qModelArr.Length;
		//如果是测评则需要添加题号
		if (curr == CurrentWindow.CHECK)
		{
			for (int k = 0; k < len; k++)
			{
				GameObject go = Tools.AddTopicNum(showGrid, k + 1);
				topicNum.Add(go);
			}
            showGrid.GetComponent<UIGrid>().repositionNow = true;
			// Moves the grid left by half of `len * 30` using integer division: 5 questions give
			// -75, and 3 give -45.
			int x = len * 30 / -2;
			showGrid.localPosition = new Vector3(x, 0, 0);
		}
		else if (curr == CurrentWindow.UNITTEST)
		{
			showGrid.FindChild("Slider").gameObject.SetActive(true);
		}
		// `index` is 0 on a new component, so the first question is shown.
		setPageNumber(index);
	}

    //隐藏小键盘
    private void HideKeyBoard()
	{
		// Only the mini keyboard is closed here. Any full keyboard stays open.
		if (GameUIManger.getInstance().KeyMini != null && GameUIManger.getInstance().KeyMini.activeSelf)
		{
			GameUIManger.getInstance().showKeyMini(false, Vector3.zero);
		}
	}

	//显示错题原因
	private void showWrongTitle(bool _show, DataModel.ShowTopicModel _questModel)
	{
        if (parent == null)
        {
            return;
        }
        int _count = parent.childCount;
        // Showing needs a model. It opens the wrong-answer panel and its details, and hides the
        // previous button. Any other call hides the panel and shows the previous button. In
        // WRONGTITLE mode that call also destroys all panels.
        if (_show && _questModel != null)
        {
            upAnswerBtn.gameObject.SetActive(false);
            closeBtn.gameObject.SetActive(true);
            wrongTitle.SetActive(true);
            showWrongState(_questModel, _count);
            showQid(_questModel.questModel);
        }
        else
        {
            upAnswerBtn.gameObject.SetActive(true);
            closeBtn.gameObject.SetActive(false);
            wrongTitle.SetActive(false);
            if (curr == CurrentWindow.WRONGTITLE)
            {
                DestroyGameObject();
            }
        }
	}
    //显示错题状态
    private void showWrongState(DataModel.ShowTopicModel _quest, int _count)
	{
		if (wrongTitle != null)
		{
			wrongTitle.GetComponent<WrongTitle>().setWrongTopic(_quest);
		}
	}

    //关闭错题面板
    public void closeWrongTitle()
	{
		showWrongTitle(false, null);
		// Resets the panel background sprite before the window closes.
		wrongTitle.GetComponent<WrongTitle>().wrong.background.spriteName = "bg_top";
        //是在做对未参加错题练习
        GameUIManger.getInstance().showDoAnswer(false);
        // When a wrong-answer topic exists, control goes back to the wrong-answer list. Otherwise
        // it goes to the task finish window.
        if (GameUIManger.getInstance().WrongTopic != null)
        {//是错题练习
            GameUIManger.getInstance().ShowWrongListWindow(true, null);
        }
        else
        {//不是错题练习
            GameUIManger.getInstance().showTaskFinishs(true);
        }
	}

    //填空题输入框分式
    public void RestFraction(Transform _blank, string zs, string fz, string fm)
    { 
        // The three strings choose one of the Item prefabs under KeyBoard/Script. The prefab is
        // placed inside the blank, and zs, fz and fm fill its zhenshu, fenzi and fenmu inputs. A
        // layout of -1 adds nothing.
        int layout = getShowFration(zs,fz,fm);
        if (layout < 0)
            return;
        GameObject targetGo = null;
        Debug.Log("getShowFration:" + layout);
        targetGo = Instantiate(Resources.Load("KeyBoard/Script/Item" + layout)) as GameObject;
        targetGo.transform.parent = _blank;
        targetGo.name = "Item" + 0;
        targetGo.transform.localPosition = new Vector3(90, -50);
        targetGo.transform.localScale = Vector3.one;

                    UIInput input = targetGo.transform.FindChild("fenmu").GetComponent<UIInput>();
               if (input != null)
           {
               input.value = fm;
           }
                    UIInput input1 = targetGo.transform.FindChild("fenzi").GetComponent<UIInput>();
                    if (input1 != null)
                    {
                        input1.value = fz;
                    }
                    Transform zhenshu = targetGo.transform.FindChild("zhenshu");
                    if (zhenshu != null)
                    {
                        UIInput input2 = zhenshu.GetComponent<UIInput>();
                        input2.value = zs;
                        // Only a numeric zs moves the prefab: above 0 shifts it to x 95, and above
                        // 9 to x 115. For example, "12" ends at 115.
                        if (input2.value != "." && input2.value != "%" && input2.value != string.Empty)
                        {
                            if (int.Parse(input2.value) > 0)
                            {
                                targetGo.transform.localPosition = new Vector3(95, -50);
                            }
                            if (int.Parse(input2.value) > 9)
                            {
                                targetGo.transform.localPosition = new Vector3(115, -50);
                            }
                        }
                    }
    }

    /// <summary>
    /// Picks a layout from the lengths of the three strings. zs "0" gives 1 when fz and fm each
    /// have at most 2 characters, else 0. A 1-character zs gives 2, or 4 for longer parts. A
    /// 2-character zs gives 3, or 4. Any other zs length gives -1. For example, "0", "3", "4" gives
    /// 1, and "12", "3", "100" gives 4.
    /// </summary>
    int getShowFration(string zs,string fz,string fm)
    {
        if (zs.Equals("0"))
        {
            if (fm.Length <= 2 && fz.Length <= 2)
                return 1;
            else
                return 0;
        }
        else if (zs.Length == 1)
        {
            if (fm.Length <= 2 && fz.Length <= 2)
                return 2;
            else
                return 4;
        }
        else if (zs.Length == 2)
        {
            if (fm.Length <= 2 && fz.Length <= 2)
                return 3;
            else
                return 4;
        }
        return -1;
    }
    //显示题序号
    public void showQid(QuestionModel _model)
    {
        // The label is shown even for a null model, which keeps its previous text.
        topicNumber.gameObject.SetActive(true);
        if (_model != null)
        {
            topicNumber.text = "题序号:" + _model.QID;
        }
    }

    /// <summary>
    /// 显示讲解
    /// </summary>
    public void ShowAnswer()
    {
        // Opens the explanation window with the `Prompt` of the current question from
        // `ShareData.questModel`, using the same `index` as the panels.
        GameUIManger.getInstance().showExplain(true);
        GameUIManger.getInstance().Explain.GetComponent<Explain>().creatExplain(ShareData.getInstance().questModel[index].Prompt);
    }
    #endregion
}
