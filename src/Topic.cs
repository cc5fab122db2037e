/*
 * Shows one error-record entry: a bar whose width grows with the share of time used, colored and
 * badged by whether the answer was right and by its error type. Start applies the serialized
 * Property to the UI. Both buttons set WrongTitle's network flag, reopen the question from mode in
 * the answer window and hide the wrong-list window.
 */
using UnityEngine;
using System;
using DataModel;

/// <summary>
/// 错误记录列表按钮项
/// </summary>
public class Topic : MonoBehaviour {
    //查看解析按钮
   public GameObject Analyze_Button;
    //再钝志按钮
    public GameObject TopicCheck_Button;
    //花费时间文本
    public UILabel TimeLabel;
    //问题类型级别图标
    public UISprite LabelSprite;
    //背景框
    public UISprite UISlicedSprite;
    //添加的数据服务类
    public DataModel.ShowTopicModel mode;
    /// <summary>
    /// Serializable so the inspector can hold it; Type "1" means correct, and TypePro "1" to "4"
    /// picks the error badge.
    /// </summary>
    [Serializable]
    public class TopicProperty
    {
        //问题类型 1对 2错
        public string Type;
        //问题类型级别
        public string TypePro;
        //使用时间
        public string Time;
        //使用时间根据时间的比例
        public double time_pre;
        //题目ID
        public string ID;
    }
    //类型错误颜色                                         
    public Color Color_error;
    //类型正确颜色
    public Color Color_correct;
    //题目属性类引用
    public TopicProperty Property;
    void Start () 
    {
        GetData(Property);
        // Assignment rather than += replaces any handler already on these objects; both buttons
        // share one handler.
        UIEventListener.Get(Analyze_Button).onClick = TopicCheckButtonClick;
        UIEventListener.Get(TopicCheck_Button).onClick = TopicCheckButtonClick;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_Property"></param>
    public void GetData(TopicProperty _Property)
    {
        Property = _Property;
        ShowProperty(Property);
    }

    /// <summary>
    /// 跟据属性设置UI
    /// </summary>
    /// <param name="_Property"></param>
    public void ShowProperty(TopicProperty _Property)
    {
        TimeLabel.text = Property.Time;
        // Width runs from 300 at time_pre 0 to 810 at 1; for example 0.5 gives 300 + 255 = 555,
        // and the cast truncates toward zero.
        int length = 300 + (int)(510 * Property.time_pre);
        UISlicedSprite.SetDimensions(length, 70);
        if (Property.Type == "1")
        {
            LabelSprite.gameObject.SetActive(false);
            UISlicedSprite.color = new Color(1, 1, 1, 1);
            UISlicedSprite.color = Color_correct;
            Analyze_Button.SetActive(false);
        }
        else
        {
            Analyze_Button.SetActive(true);
            LabelSprite.gameObject.SetActive(true);
            // Wrong answers get the error color at 30% alpha; only the unknown-type branch below
            // restores the full error color.
            UISlicedSprite.color=new Color(Color_error.r,Color_error.g,Color_error.b,0.3f);
            // TypePro picks the badge sprite; each known type also hides the analysis button, so
            // it stays visible only for an unrecognised type.
            if (Property.TypePro == "3")
            {
                Analyze_Button.SetActive(false);
                LabelSprite.spriteName = "jscw_M";
            }
            else if (Property.TypePro == "4")
            {
                Analyze_Button.SetActive(false);
                LabelSprite.spriteName = "dtmh_M";
            }
            
            else if(Property.TypePro=="2")
            {
                Analyze_Button.SetActive(false);
                LabelSprite.spriteName = "bljty_M";
            }
            else if(Property.TypePro=="1")
            {
                //名字外资私读
                Analyze_Button.SetActive(false);
                LabelSprite.spriteName = "mzwzsd_M";
            }
            else
            {
                UISlicedSprite.color = Color_error;

                LabelSprite.gameObject.SetActive(false);
                Debug.Log("未分析");
            }
        }
    }

    //ToTheRealTestBtn按钮的事件处理
    private void TopicCheckButtonClick(GameObject go)
    {
        // Sets the shared status to Yes_offline, which WrongTitle checks when a reason is chosen
        // or its panel closes.
        WrongTitle.The_NetworkStatus = WrongTitle.TheNetworkStatus.Yes_offline;
        Debug.Log(mode.qid);
        GameUIManger.getInstance().DoAnswer.GetComponent<AnswerManager>().createCenter(mode, CurrentWindow.WRONGTITLE);
        GameUIManger.getInstance().ShowWrongListWindow(false, null);
    }
    //解葙按钮的事件处理
    void AbalyzeButtonClick(GameObject go)
    {
    }
}
