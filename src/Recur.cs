/*
 * Runs a retry screen for a question answered wrong: it builds interactive widgets for the current
 * question model, times the attempt and routes keyboard input into fill-in blanks. getData starts
 * an attempt by resetting the timer, starting the model, clearing old widgets and building new
 * ones through createCenter and createDoAnswerWindow. Moving on through NextBtnOnClick or
 * NextTopic stops the model, closes this window, shows the stored wrong question in the answer
 * window and logs the attempt. centerTransform and topicList are filled in step, so the slot at
 * index in one matches the other.
 */
using UnityEngine;
using DataModel;
using LitJson;
using System.Collections.Generic;

public class Recur : MonoBehaviour {
	public UIEventListener closeBtn;
	public UIEventListener refreshBtn;
	public UIEventListener nextBtn;
	public UISlider slider;
    public Transform parent;

    /// <summary>
    /// Content containers, one per built question, kept in the same order as topicList.
    /// </summary>
    public List<Transform> centerTransform = new List<Transform>();
    /// <summary>
    /// Per built question, the groups of expandable input rows that OnCLickAddInput reveals.
    /// </summary>
    public List<TopicChild1> topicList = new List<TopicChild1>();

    /// <summary>
    /// Public static flag, set true when leaving for the wrong-question view and false when the
    /// window is closed.
    /// </summary>
    public static bool isRecur = false;
    [System.Serializable]
    public class TopicChild1
    {
        /// <summary>
        /// One entry per fill-in row of a B2 question.
        /// </summary>
        public List<TopicChild>  topicChild = new List<TopicChild>();
    }
    [System.Serializable]
    public class TopicChild
    {
        /// <summary>
        /// Input containers of one row, in column order.
        /// </summary>
        public List<Transform> childList = new List<Transform>();
    }
    QuestionModel questModel;
    TaskModel taskModel;
    int index = 0;

    /// <summary>
    /// Comma-separated topic ids already started, grown by getData, e.g. "12,15,".
    /// </summary>
    string notQid = string.Empty;
    /// <summary>
    /// Seconds spent on the current attempt; getData resets it and OnSuccessWrongQ reads it
    /// truncated to whole seconds.
    /// </summary>
    public float UseTime;
    public bool usetimebool = true;
    /// <summary>
    /// Accumulates frame time only while usetimebool is true, so the clock stops once the attempt
    /// is logged.
    /// </summary>
    void Update()
    {
        if (usetimebool)
        {
            UseTime = UseTime + Time.deltaTime;
        }
    }

    void Start () {
		OnClickListener ();
	}

	void OnClickListener(){
		UIEventListener.Get (closeBtn.gameObject).onClick += CloseBtnOnClick;
		UIEventListener.Get (refreshBtn.gameObject).onClick += RefreshBtnOnClick;
        UIEventListener.Get(nextBtn.gameObject).onClick += NextBtnOnClick;
	}
	
	void CloseBtnOnClick(GameObject go){
		GameUIManger.getInstance().showRecur(false);
        // Closes both keyboards together with the window, so neither stays over the next screen.
        GameUIManger.getInstance().showKyeBoard(false);
        GameUIManger.getInstance().showKeyMini(false, Vector3.zero);
        isRecur = false;
    }
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="go"></param>
    void RefreshBtnOnClick(GameObject go) {
        // Delegates the refresh to the WrongTitle component found under the sibling
        // DoAnswerWindow, reusing its retry handler.
        transform.parent.FindChild("DoAnswerWindow/WrongTitle").GetComponent<WrongTitle>().RecurBtnOnClick(go);
    }


    /// <summary>
    /// 复材
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_data"></param>
    void OnSuccessRecur(int _type, string _data) {
        // Only type 1 carries topic JSON; it replaces the shared topic, converts it to a question
        // model and starts the attempt, recording the topic id in notQid.
        if(_type == 1)
        {
            ShareData.getInstance().topic = JsonMapper.ToObject<TopicModel>(_data);
            ShareData.getInstance().ConvertedToQuestModel();
            getData(ref notQid);
        }
    }
    /// <summary>
    /// 点击键盘做的操作
    /// </summary>
    /// <param name="go"></param>
    void CallKeyBoardBtn(GameObject go) {
        // Each input carries its blank description in a UserDataModel component, and its keyType
        // picks the keyboard.
        FillBlanksRectModel fillModel = go.transform.GetComponent<UserDataModel>().fillmodel;

        // Types 1 and 2 use the full keyboard and type 3 the mini keyboard; the other keyboard is
        // hidden first so only one shows.
        if ( fillModel.keyType == 1 || fillModel.keyType == 2)
        {
            GameUIManger.getInstance().showKeyMini(false, Vector3.zero);
            GameUIManger.getInstance().showKyeBoard(true);
            GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().Set_UIInputObject(go);
        }
        else if (fillModel.keyType == 3)
        {
            GameUIManger.getInstance().showKyeBoard(false);
            float x = go.transform.FindChild("Background").transform.position.x;
            // Places the mini keyboard 0.15 world units below the input's background.
            float y = go.transform.FindChild("Background").transform.position.y - 0.15f;
            Vector3 pos = new Vector3(x, y, 0);
            GameUIManger.getInstance().showKeyMini(true, pos);
            x = GameUIManger.getInstance().KeyMini.transform.localPosition.x;
            y = GameUIManger.getInstance().KeyMini.transform.localPosition.y;
            // Clamps in local units: if the right edge (x plus 480) passes 1024 the keyboard is
            // pinned at 544, e.g. x 600 becomes 544.
            if (x + 480 > 1024)
            {
                x = 544f;
            }
            // If the bottom (y minus 660) falls below -760 the keyboard is moved up by 768, e.g. y
            // -200 becomes 568.
            if (y - 660 < -760)
            {
                y = y + 768;
            }
            pos = new Vector3(x, y, 0);
            GameUIManger.getInstance().KeyMini.transform.localPosition = pos;
            // Binds the input so typed keys go to this blank.
            GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().Set_UIInputObject(go);
        }
    }
    /// <summary>
    /// 上交答案
    /// </summary>
    /// <param name="go"></param>
    void UpAnswerBtnOnClick(GameObject go)
    {
        HideKeyBoard();
        questModel.Stop();
    }
    void NextBtnOnClick(GameObject go) {

        // Commits any text held by an open keyboard through its Enter handler and drops the
        // reference before moving on, so the last typed input is kept.
        if (GameUIManger.getInstance().KeyMini != null)
        {
            GameUIManger.getInstance().KeyMini.GetComponent<MinKeyBoardNew>().EntonClick(null);
            GameUIManger.getInstance().KeyMini = null;
        }
        if (GameUIManger.getInstance().KeyBoard != null) {
            GameUIManger.getInstance().KeyBoard.GetComponent<keyBoardNew>().EntonClick(null);
            GameUIManger.getInstance().KeyBoard = null;
        }

        HideKeyBoard();
        NextTopic();
    }

    /// <summary>
    /// 下一题
    /// </summary>
    public void NextTopic()
    {
        // Stops the question model before logging, so its result is final when read.
        questModel.Stop();

        OnSuccessWrongQ(1, string.Empty);
    }

    /// <summary>
    /// Type 1 means success; any other type does nothing.
    /// </summary>
    void OnSuccessWrongQ(int _type, string _data) {

        if (_type == 1)
        {
            // Converts the shared data into the wrong question to show, closes this window and
            // both keyboards, and builds that question in the answer window.
            ShareData.getInstance().ConvertedShowWrongQuest();
            GameUIManger.getInstance().showRecur(false);
            GameUIManger.getInstance().showKyeBoard(false);
            GameUIManger.getInstance().showKeyMini(false, Vector3.one);
            isRecur = true;
           GameUIManger.getInstance().DoAnswer.GetComponent<AnswerManager>().createCenter(ShareData.getInstance().showTopic, CurrentWindow.WRONGTITLE);
            
            // Freezes the attempt timer before its value is read below.
            usetimebool = false;
            int _muid = KnowledgeManager.UID;
            int _bookID = KnowledgeManager.BookID;
            string _type1 = questModel.BaseType;
            int _metaID = int.Parse(KnowledgeManager.meta.id);
            int _qid = int.Parse(questModel.QID);
            // Truncates elapsed time, e.g. 12.8 seconds is logged as 12.
            int _time = (int)UseTime;
            int _status = questModel.IsTrueOrFalse ? 1 : 0;
          
            string answer = ShareData.getInstance().showTopic.answer;
            string   _questionData = SaveQuestionApi.GetInstance().QuestionModelToJsonStr(ShareData.getInstance().topic.questModel);
            // The log call returns an id that is kept on the shown topic.
            ShareData.getInstance().showTopic.creakMarkID = DataApi.getInstance().AddQuestionlog(_muid, _bookID, _type1, 0, _qid, _time, _status, answer, _questionData);
        }
    }
    /// <summary>
    /// 提交Siop
    /// </summary>
    void setStopQuest()
    {
        // The request body is a JSON array holding one entry for the current question.
        SendDataModel.MetaTaskModel[] metaTaskModel = new SendDataModel.MetaTaskModel[1];
        metaTaskModel[0] = new SendDataModel.MetaTaskModel();
        string answer = string.Empty;
        // Each base type reads its answer through its own model class; an unlisted type sends an
        // empty answer.
        switch (questModel.BaseType)
        {
            case "A1":
                A1Model _a1 = (A1Model)questModel;
                answer = _a1.GetResult();
                break;
            case "A2":
                A2Model _a2 = (A2Model)questModel;
                answer = _a2.GetResult();
                break;
            case "B1":
                B1Model _b1 = (B1Model)questModel;

                answer = _b1.GetResult();
                break;
            case "B2":
                B2Model _b2 = (B2Model)questModel;

                answer = _b2.GetResult();
                break;
            case "D1":
                D1Model _d1 = (D1Model)questModel;
                answer = _d1.GetResult();
                break;
            case "E1":
                E1Model _e1 = (E1Model)questModel;
                answer = _e1.GetResult();
                break;
            case "E2":
                E2Model _e2 = (E2Model)questModel;
                answer = _e2.GetResult();
                break;
            case "F1":
                F1Model _f1 = (F1Model)questModel;
                answer = _f1.GetResult();
                break;
        }
        if (metaTaskModel[0] != null)
        {
            Debug.Log("metaTaskModel:" + metaTaskModel.Length + "   " + 0 + "    " + ShareData.getInstance().topic.id);
            metaTaskModel[0].qid = ShareData.getInstance().topic.id;
            // consume carries the model's LastTime as a string.
            metaTaskModel[0].consume = string.Empty + questModel.LastTime;
            metaTaskModel[0].answer = answer;
            metaTaskModel[0].answerData = SaveQuestionApi.GetInstance().QuestionModelToJsonStr(questModel);
            Debug.Log(metaTaskModel[0].answerData);
        }
        RequestPort.getInstance().QuestionWrongQ(JsonMapper.ToJson(metaTaskModel));
    }

    /// <summary>
    /// Resets and enables the timer, then returns before building if the shared topic has no
    /// question model, leaving earlier widgets in place.
    /// </summary>
    public void getData(ref string notQid) {
        usetimebool = true;
        UseTime = 0;
        questModel = ShareData.getInstance().topic.questModel;
        if (questModel == null)
            return;
        // The id is appended before building, so notQid lists every topic started, including this
        // one.
        notQid = notQid+ShareData.getInstance().topic.id + ",";
        Debug.Log(notQid + "          aaaaaaaaaaaaaa ");
        questModel.Start();
        // Old widgets and both lists are cleared first, so index refers to the new container.
        DestroyGameObject();
        createCenter(questModel);
        HideKeyBoard();
    }

    void createCenter(QuestionModel _quest) {
        // Adds a new container under parent at slot index and records it in both lists in the same
        // order.
        Transform topCenterBottom = Tools.AddGameObject( parent,index);
        centerTransform.Add(topCenterBottom);
        TopicChild1 child1 = new TopicChild1();
        createDoAnswerWindow(_quest, topCenterBottom, child1);
        topicList.Add(child1);
    }


    void createDoAnswerWindow(QuestionModel _model, Transform _parent, TopicChild1 _topicChild1) {
        // Each base type draws its content items as titles, then its answer widgets: B1 and B2
        // build text inputs, A1 and A2 toggles, D1 true-or-false items, E1 and E2 drag targets and
        // draggable elements.
        if (_model.BaseType.Equals("B1"))
        {
            B1Model qModelB1 = (B1Model)_model;
            for (int i = 0; i < qModelB1.Content.Length; i++)
            {
                createTitle(qModelB1.Content[i], _parent);
            }
            for (int i = 0; i < qModelB1.FillBlanksRect.Length; i++)
            {
                for (int j = 0; j < qModelB1.FillBlanksRect[i].Length; j++)
                {
                    FillBlanksRectModel fillModel = qModelB1.FillBlanksRect[i][j];
                    createInput(fillModel, _parent, null, i, j,1);
                }
            }
        }
        else if (_model.BaseType.Equals("B2"))
        {
            B2Model qModelB2 = (B2Model)_model;
            for (int i = 0; i < qModelB2.Content.Length; i++)
            {
                createTitle(qModelB2.Content[i], _parent);
            }
            for (int i = 0; i < qModelB2.FillBlanksRect.Length; i++)
            {
                // B2 inputs are grouped per row, so further inputs in a row can be revealed later.
                TopicChild topicChild = new TopicChild();

                for (int j = 0; j < qModelB2.FillBlanksRect[i].Length; j++)
                {
                    FillBlanksRectModel fillModel = qModelB2.FillBlanksRect[i][j];
                    createInput(fillModel, _parent, topicChild, i, j,2);
                }
                _topicChild1.topicChild.Add(topicChild);
            }
        } else if (_model.BaseType.Equals("A1"))
        {
            A1Model qModelA1 = (A1Model)_model;

            for (int i = 0; i < qModelA1.Content.Length; i++)
            {
                createTitle(qModelA1.Content[i], _parent);
            }
            for (int i = 0; i < qModelA1.SelectionBox.Length; i++)
            {
                for (int j = 0; j < qModelA1.SelectionBox[i].Length; j++)
                {
                    SelectionBoxModel selectModelA1 = qModelA1.SelectionBox[i][j];
                    createSelect(selectModelA1, _parent);
                }
            }

        }
        else if (_model.BaseType.Equals("A2"))
        {
            A2Model qModelA2 = (A2Model)_model;

            for (int i = 0; i < qModelA2.Content.Length; i++)
            {
                createTitle(qModelA2.Content[i], _parent);
            }
            for (int i = 0; i < qModelA2.SelectionBox.Length; i++)
            {
                for (int j = 0; j < qModelA2.SelectionBox[i].Length; j++)
                {
                    SelectionBoxModel selectModelA1 = qModelA2.SelectionBox[i][j];
                    createSelect(selectModelA1, _parent);
                }
            }
        }
        else if (_model.BaseType.Equals("D1"))
        {
            D1Model qModelD1 = (D1Model)_model;

            for (int i = 0; i < qModelD1.Content.Length; i++)
            {
                createTitle(qModelD1.Content[i], _parent);
            }
            for (int i = 0; i < qModelD1.SelectionBox.Length; i++)
            {
                for (int j = 0; j < qModelD1.SelectionBox[i].Length; j++)
                {
                    TrueOrFalseRectModel trueModel = qModelD1.SelectionBox[i][j];
                    creatTrueOrFalse(trueModel, _parent);
                }
            }
        }
        else if (_model.BaseType.Equals("E1"))
        {
            E1Model qModelE1 = (E1Model)_model;

            for (int i = 0; i < qModelE1.Content.Length; i++)
            {
                createTitle(qModelE1.Content[i], _parent);
            }
            for (int i = 0; i < qModelE1.CollectionBox.Length; i++)
            {
                CollectionBoxModel collectModel = qModelE1.CollectionBox[i];
                // Targets get numbered textures, e.g. the first gets "circle_01".
                creatCollection(collectModel, _parent, "circle_0"+(i+1).ToString());
            }
            for (int i = 0; i < qModelE1.Element.Length; i++)
            {
                ElementModel elementModel = qModelE1.Element[i];

                Transform tempTrans = creatElement(elementModel, _parent, "block_bg_0");
                // The draggable item is created under the element's UIGrid child, and the
                // element's content items go inside it.
                GameObject parentI = Tools.AddDragItem(tempTrans.FindChild("UIGrid"), elementModel, true);
                for (int j = 0; j < qModelE1.Element[i].contentModel.Length; j++)
                {
                    creatDragItem(qModelE1.Element[i].contentModel[j], parentI.transform);
                }
            }
        }
        else if (_model.BaseType.Equals("E2"))
        {
            E2Model qModelE2 = (E2Model)_model;

            for (int i = 0; i < qModelE2.Content.Length; i++)
            {
                createTitle(qModelE2.Content[i], _parent);
            }
            for (int i = 0; i < qModelE2.CollectionBox.Length; i++)
            {
                CollectionBoxModel collectModel = qModelE2.CollectionBox[i];
                // Every E2 target is built with the first element.
                creatCollection1(collectModel, _parent, qModelE2.Element[0]);
            }
            for (int i = 0; i < qModelE2.Element.Length; i++)
            {
                ElementModel elementModel = qModelE2.Element[i];

                Transform tempTrans = creatElement(elementModel, _parent, "block_bg_0");
                GameObject parentI = Tools.AddDragItem(tempTrans.FindChild("UIGrid"), elementModel, true);
                for (int j = 0; j < qModelE2.Element[i].contentModel.Length; j++)
                {
                    creatDragItem(qModelE2.Element[i].contentModel[j], parentI.transform);
                }
            }
        }
    }
    void creatCollection(CollectionBoxModel _collection, Transform _parent) {
        Tools.AddDragTexture(_parent,_collection);
    }
    void creatCollection(CollectionBoxModel _collection, Transform _parent,string textureName)
    {
        Tools.AddDragTexture(_parent, _collection,textureName);
    }
    void creatCollection1(CollectionBoxModel _collection, Transform _parent)
    {
        Tools.AddDragTexture1(_parent, _collection,null, "line_bottom");
    }
    Transform creatCollection1(CollectionBoxModel _collection, Transform _parent,ElementModel _elemet)
    {
        return Tools.AddDragTexture1(_parent, _collection,_elemet, "line_bottom");
    }
    Transform creatElement(ElementModel _element, Transform _parent) {
       return Tools.AddDragTexture(_parent, _element);
    }
    Transform creatElement(ElementModel _element, Transform _parent,string textureName)
    {
        return Tools.AddDragTexture(_parent, _element, textureName);
    }
    /// <summary>
    /// Content type 1 is a label, type 2 a texture that receives this component, type 9 a line
    /// texture; other types are skipped.
    /// </summary>
    void creatDragItem(ContentModel _contenModel, Transform _parent){
        if (_contenModel.type == 1)
        {
            Tools.AddLabel(_parent, _contenModel, "question", 50, 0);
        }
        else if (_contenModel.type == 2)
        {
            Tools.AddTexture(_parent, _contenModel,this);
        }
        else if (_contenModel.type == 9)
        {
            Tools.AddTexture(_parent, _contenModel, "line", 10, 0);

        }
    }
    void createTitle(ContentModel _content, Transform _parent)
    {

        // Type 1 is a label, type 3 a texture named by its value, type 12 an underline texture;
        // other types add nothing.
        if (_content.type == 1)
        {
            Tools.AddLabel(_parent, _content, "question", 50, 0);
        }
        else if (_content.type == 3)
        {
            Tools.AddTexture(_parent, _content, _content.value, 5, 2);
        }
        else if (_content.type == 12) {
            Tools.AddTexture(_parent, _content, "line_bottom", 5,0);
        }
    }
    /// <summary>
    /// _type 1 builds a plain blank; _type 2 builds an expandable row where _indexI is the row and
    /// _indexJ the column.
    /// </summary>
    void createInput(FillBlanksRectModel _model, Transform _parent, TopicChild _topicChild,int _indexI,int _indexJ,byte _type) {
        UILabel input = Tools.AddInput(_parent, _model);
        Transform trans = input.transform.parent;
        // All inputs share UIToggle group 11, so selecting one blank deselects the others.
        trans.GetComponent<UIToggle>().group = 11;
        UIEventListener.Get(trans.gameObject).onClick += CallKeyBoardBtn;
        if (_type == 2) {
            if (_topicChild != null) {
                _topicChild.childList.Add(trans);
            }
            // Only the first input of a row is visible at the start.
            if (_indexJ > 0)
            {
                input.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                input.transform.parent.gameObject.SetActive(true);
            }
            // The add button is created once per row, together with the second input, and it gets
            // the row index that OnCLickAddInput parses from its name.
            if (_indexJ == 1) {
                GameObject go = Tools.AddButton(_parent, _model, _indexI);
                UIEventListener.Get(go).onClick += OnCLickAddInput;
            }
        }


    
    }
    void OnCLickAddInput(GameObject go)
    {
        // Reveals the first hidden input of the row named by the button and moves the button onto
        // the next input, or hides it when the row is full; e.g. with three inputs, the first
        // click shows input 1 and moves the button to input 2, and the second shows input 2 and
        // hides the button.
        int _index = int.Parse(go.name);
        for (int i = 0; i < topicList[index].topicChild[_index].childList.Count; i++)
        {
            if (!topicList[index].topicChild[_index].childList[i].gameObject.activeSelf)
            {
                topicList[index].topicChild[_index].childList[i].gameObject.SetActive(true);
                if (i + 1 < topicList[index].topicChild[_index].childList.Count)
                {
                    go.transform.localPosition = topicList[index].topicChild[_index].childList[i + 1].localPosition;
                }
                else {
                    go.SetActive(false);
                }
                return;
            }
        }

    
    }
    void createSelect(SelectionBoxModel _model, Transform _parent) {
        Transform trans = Tools.AddUIToggle(_parent, _model).transform;
        UIEventListener.Get(trans.gameObject).onClick += OnClickToggle;

    }

    void OnClickToggle(GameObject go) {
        // A1 allows one choice, so all its results are cleared to false before the clicked
        // toggle's state is stored; other types update only the clicked toggle.
        if (questModel.BaseType.Equals("A1"))
        {
            A1Model qModel = (A1Model)questModel;

            for (int i = 0; i < qModel.SelectionBox.Length; i++)
            {
                for (int j = 0; j < qModel.SelectionBox[i].Length; j++)
                {
                    qModel.SelectionBox[i][j].result.SetResult("false");
                }
            }
        }
        bool value = go.GetComponent<UIToggle>().value;
        go.GetComponent<UserDataModel>().selectModel.result.SetResult(string.Empty + (value ? "true" : "false"));
    }
    void creatTrueOrFalse(TrueOrFalseRectModel _model, Transform _parent) {
        Tools.AddQuest(_parent, _model);
    }
    /// <summary>
    /// Shows only the container at _index and hides the rest; it does nothing when there are no
    /// containers.
    /// </summary>
    void showCenter(int _index) {
        if (centerTransform == null || centerTransform.Count == 0)
            return;
        for (int i = 0; i < centerTransform.Count; i++) {
            if (i == _index)
            {
                centerTransform[i].gameObject.SetActive(true);
            }
            else {
                centerTransform[i].gameObject.SetActive(false);
            }
        }
    }
    void DestroyGameObject() {
       
        // Destroy is deferred to the end of the frame, so childCount stays constant during the
        // loop.
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            Destroy(go);
        }
        topicList.Clear();
        centerTransform.Clear ();
    }

    void HideKeyBoard() {
        // Hides the mini keyboard only if it exists and is shown; the full keyboard is left as is.
        if (GameUIManger.getInstance().KeyMini != null && GameUIManger.getInstance().KeyMini.activeSelf) {
            GameUIManger.getInstance().showKeyMini(false,Vector3.zero);
        }
    }
    public UILabel topicNumber;
    /// <summary>
    /// Shows the question-number label with the given id, only when the label is assigned.
    /// </summary>
    public void showQid(int QID) {
        if (topicNumber != null) {
            topicNumber.gameObject.SetActive(true);
            topicNumber.text = "题序号:" + QID;
        }
    
    }
}
