/*
 * Builds the finished-paper summary: one row per answered question with its number, right or wrong
 * state, a time bar and the time spent, plus the task date and total time. Awake records the tab's
 * resting height, which TheTranscript later tweens it back to. TheTranscript also hands in
 * metaTask, and Start builds nothing unless that assignment came first. Clicking a row's state bar
 * reopens that question through the index carried in the row's name.
 */
using System;
using DataModel;
using UnityEngine;

/*试卷标题*/
public class PaperTitle : MonoBehaviour {

    [System.Serializable]
    public class UIDisplay
    {
        public GameObject G_TabObject;              //PaperTitle总标题物体 

        public UIGrid G_UIGrid;                     //物体Item容器组件

        public UILabel Label_DoTaskTime;            //做题日期Label

        public UILabel Label_UseTime;               //用时Label

        public UISprite Sprite_whitePage;           //纸张背景
        
    }
    public UIDisplay _UI = new UIDisplay();

    [System.Serializable]
    public class InitData
    {
        public float Float_Init_Hight;              //初始高度
        
    }
    public InitData _Init = new InitData();
    void Init()                                      //初始化方法
    {
        // Read in Awake so the resting Y is captured before TheTranscript's Start begins the
        // tweens that slide this tab to Y 0 and back.
        _Init.Float_Init_Hight = _UI.G_TabObject.transform.localPosition.y;
    
    }
    public DataModel.MetaTaskBack metaTask;

    void Awake()
    {
        Init();
    }
	// Use this for initialization
	void Start () {
        // Without a task there is nothing to list, so no rows, page resize or labels are set.
        if (metaTask == null)
        {
            return;
        }

        for (int i = 0; i < metaTask.showQuestionModel.Length;i++ )
        {
            AddTopicItem(_UI.G_UIGrid.transform, metaTask.showQuestionModel[i] , i);
        }

        // The page size follows questionModel's count while the rows come from showQuestionModel;
        // with five or fewer the sprite keeps its size. For 7 questions the height is 1482 + 2 *
        // 120 = 1722 at a fixed width of 1756.
        if (metaTask.questionModel.Length > 5)
        {
            int _hight = 1482 + ((metaTask.questionModel.Length - 5) * 120);
            _UI.Sprite_whitePage.SetDimensions(1756, _hight);
        }

        // Asks the grid to lay out the new rows, which AddTopicItem left at the local origin.
        _UI.G_UIGrid.repositionNow = true;

        _UI.Label_DoTaskTime.text = metaTask.ctime;
        _UI.Label_DoTaskTime.MakePixelPerfect();

        // int.Parse throws a FormatException if consume is not a plain integer, which ends Start
        // before this label is set.
        _UI.Label_UseTime.text = "共" + TimeTools.SecondsToMinutesApproximate(int.Parse(metaTask.consume)) + "分钟";
        _UI.Label_UseTime.MakePixelPerfect();
    }
    //作答增加ITEM子
    void AddTopicItem(Transform _parent, ShowTopicModel _quest, int _index)
    {
        GameObject _Item = Instantiate(Resources.Load("Prefabs/TaskFinish/Item")) as GameObject;
        TaskItem CreatItem = _Item.GetComponent<TaskItem>();
        // The row's name is its index as text; OnClickTopic parses it back to find the question.
        CreatItem.name = _index + string.Empty;
        CreatItem.transform.parent = _parent;

        CreatItem.transform.localPosition = Vector3.zero;
        CreatItem.transform.localScale = Vector3.one;
        CreatItem.UI.title.text = "第" +(_index+1)+ "题";
        CreatItem.UI.title.MakePixelPerfect();

        // Only the exact string "1" counts as right; any other value, including null, takes the
        // wrong branch and shows the button.
        if (_quest.right == "1")
        {
            CreatItem.UI.topicState1.spriteName = ("right_line");
            CreatItem.UI.topicState2.spriteName = "right_icon";

            CreatItem.UI.button.SetActive(false);
        }
        else
        {
            CreatItem.UI.topicState1.spriteName = ("wrong_line");
            CreatItem.UI.topicState2.spriteName = "wrong_icon";

            CreatItem.UI.button.SetActive(true);
        }
        
        // time_pre scales the bar on top of a 300-pixel base: 0.5 gives 510 * 0.5 + 300 = 555 and
        // 1.0 gives 810; the cast drops any fraction.
        int barWidth = (int)(510.0 * _quest.time_pre) + 300;
        CreatItem.UI.topicState1.SetDimensions(barWidth,70);


        string timeText = string.Empty;

        // Under 60 seconds shows the raw string, 60 to 599 splits into minutes and seconds, and
        // 600 or more is capped: 125 gives 2分5秒.
        if(int.Parse(_quest.consume) >= 60)
        {
            if(int.Parse(_quest.consume) >= 600)
            {
                timeText = "10分钟以上";
            }
            else
            {
                timeText = (int.Parse(_quest.consume)/60) + "分" + int.Parse(_quest.consume) % 60 + "秒";
            }
            
        }
        else
        {
            timeText = _quest.consume + "秒";
            
        }
        CreatItem.UI.topicTime.text = timeText;    //消耗时间显示


        // The handler sits on topicState1's object, so OnClickTopic reads the index from that
        // object's parent, which has to be the row itself.
        UIEventListener.Get(CreatItem.UI.topicState1.gameObject).onClick += OnClickTopic;
    }

    void OnClickTopic(GameObject go)
    {
        WrongTitle.The_NetworkStatus = WrongTitle.TheNetworkStatus.No_network;
        int _index = int.Parse(go.transform.parent.name);
        Debug.Log("_index" + _index);
        GameUIManger.getInstance().showTaskFinishs(false);

        // The question comes from ShareData's metaTaskBack rather than this component's metaTask,
        // so both must list questions in the same order.
        ShowTopicModel _showTopicModel = ShareData.getInstance().metaTaskBack.showQuestionModel[_index];
        GameUIManger.getInstance().DoAnswer.GetComponent<AnswerManager>()
            .createCenter(_showTopicModel, CurrentWindow.WRONGTITLE);
    }
}
