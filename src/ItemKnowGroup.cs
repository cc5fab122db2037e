/*
 * Runs a tab bar whose buttons are named Toggle1, Toggle2 and Toggle3, each with its own window. A
 * click passes the button name to showTabsWindow(string), which ignores a repeat of the tab stored
 * in NamePath. The object named parentGroup switches windows at once, while any other object
 * switches after a 0.1 s coroutine. Opening Toggle2 on a non-parentGroup object first chains three
 * requests: statistics, education info, then usage time. Each success handler stores its JSON in
 * ShareData and registers the next request, and the last one opens the tab through
 * LoadFeedbackData. With no network, or on any failure, the bar falls back to tab 0 through
 * showTabsWindow(int).
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using LitJson;
using DataModel;
public class ItemKnowGroup : MonoBehaviour
{
    /// <summary>
    /// Name of the tab now shown; it starts as Toggle1, so clicking the first tab right away does
    /// nothing.
    /// </summary>
    private string NamePath = "Toggle1";
    public GameObject[] tabsBtn;
    public GameObject[] tabsWindow;

    public KnowledgeManager know;

    public List<UISprite> toggleSpriteList;
   

    // Use this for initialization

    void Start()
    {
     
        OnClickListener();
        
    }

    void OnClickListener()
    {

        for (int i = 0; i < tabsBtn.Length; i++)
        {
            // Each button's GameObject name picks the tab, so the names must match the strings
            // tested in showTabsWindow.
            UIEventListener.Get(tabsBtn[i]).onClick += TabsBtnOnClick;
              

        }

    }

    void TabsBtnOnClick(GameObject go)
    {

        showTabsWindow(go.name);


    }
    /**加载打开反馈界面节点数据 */

    void LoadFeedbackData()
    {

        // Only OnSuccessTime calls this, at the end of the request chain. parentGroup shows
        // tabsWindow[1] at once and sets the last page; any other object delays the switch to
        // Toggle2.
        if (gameObject.name.Equals("parentGroup"))
        {
            tabsWindow[0].SetActive(false);
            tabsWindow[1].SetActive(true);
            tabsWindow[2].SetActive(false);
            GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.XUEXIPINGGU;
        }
        else
        {
            StartCoroutine(Toggle2(0.1f));
        }

    }
    public void showTabsWindow(string _name)
    {

        if (NamePath.Equals(_name))
        {
            return;
        }

        // NamePath changes before the branches; an offline or failed Toggle2 is undone by
        // showTabsWindow(0), which writes NamePath again.
        NamePath = _name;

        if (_name.Equals("Toggle1"))
        {

            if (gameObject.name.Equals("parentGroup"))
            {
                tabsWindow[0].SetActive(true);
                tabsWindow[1].SetActive(false);
                tabsWindow[2].SetActive(false);
                GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
            }
           else
            {
                StartCoroutine(Toggle1(0.1f));
            }

        }
        else if (_name.Equals("Toggle2"))
        {

            // Offline: go back to tab 0, which also resets the toggles, and show the no-network
            // alert instead of sending requests.
            if (testThread.networkstatus == testThread.NETWORKSTATUS.NONETWORK)
            {
                showTabsWindow(0);
                GameUIManger.getInstance().showAlert(true, Config.E_NO_NETWORK, string.Empty, string.Empty);
            }
            else
            {
                if (gameObject.name.Equals("parentGroup"))
                {
                    tabsWindow[0].SetActive(false);
                    tabsWindow[1].SetActive(true);
                    tabsWindow[2].SetActive(false);
                    StartCoroutine(Toggle2(0.1f));
                    // parentGroup switches windows and also runs the Toggle2 coroutine, then
                    // returns without loading any data.
                    return;
                }
                GameUIManger.getInstance().showLoading(true, "请稍等...");
                // The handler is registered before the request is sent so that the response
                // reaches OnSuccessStatistics.
                Request.getInstance(Config.USERINFO_STATISTICS).onSuccess += OnSuccessStatistics;
                RequestPort.getInstance().RequestUesrStateInfo(KnowledgeManager.UID, KnowledgeManager.BookID);
            }

        }
        else if (_name.Equals("Toggle3"))
        {
            if (gameObject.name.Equals("parentGroup"))
            {
                tabsWindow[0].SetActive(false);
                tabsWindow[1].SetActive(false);
                tabsWindow[2].SetActive(true);
                GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.XUEXIPINGGU;
            }
            else
            {
                StartCoroutine(Toggle3(0.1f));
            }
        }
    }

    /// <summary>
    /// A _type of 1 means success: the JSON becomes ShareData.learnInfoModel and the education-info
    /// request follows. Any other type goes to the failure branch of OnSuccessTime.
    /// </summary>
    void OnSuccessStatistics(int _type, string _data)
    {
        Debug.Log(_data);

        if (_type == 1)
        {
            ShareData.getInstance().learnInfoModel = JsonMapper.ToObject<LearnStateInfo>(_data);
            Request.getInstance(Config.USEREDUINFO_INIT).onSuccess += OnSuccessEduInfo;
            RequestPort.getInstance().RequestEduInfo();
        }
        else
        {
            OnSuccessTime(_type, _data);
        }
    }
    void OnSuccessEduInfo(int _type, string _data)
    {
        if (_type == 1)
        {
            ShareData.getInstance().userEduModel = JsonMapper.ToObject<UserEduInfo>(_data);
            GameUIManger.getInstance().showLoading(false, string.Empty);

            // The guidance check sits inside an empty catch, so an exception there is ignored and
            // the chain still goes on to the usage-log request.
            try
            {
                if (JLSelectVersion.Bool_BookEnt && ShareData.getInstance().userEduModel.needGuide == 1)
                {
                    GameUIManger.getInstance().showGuidance(true);
                }

            }
            catch { }

            Request.getInstance(Config.USELOG_INDEX).onSuccess += OnSuccessTime;
            RequestPort.getInstance().UseLogIndex(KnowledgeManager.BookID);
        }
        else
        {
            OnSuccessTime(_type, _data);
        }
    }

    void OnSuccessTime(int _type, string _data)
    {
        if (_type == 1)
        {
            GameUIManger.getInstance().showLoading(false, string.Empty);
            // The JSON is parsed into ShareData.staticTime before LoadFeedbackData switches the
            // tab.
            ShareData.getInstance().staticTime = JsonMapper.ToObject<StaticTime>(_data);
            LoadFeedbackData();
        }
        else
        {
            // A failure of any of the three requests ends here.
            GameUIManger.getInstance().showLoading(false, string.Empty);
            GameUIManger.getInstance().showAlert(true, "老海狸，太忙了，请稍后重试", string.Empty, string.Empty);
            showTabsWindow(0);
        }
    }

    /// <summary>
    /// The Toggle coroutines wait the given seconds, then set only windows 0 and 1 and their toggle
    /// sprites; tabsWindow[2] is left as it is. On the object named topGroup they also set
    /// GameUIManger's last page.
    /// </summary>
    public IEnumerator Toggle1(float Time)
    {
        yield return new WaitForSeconds(Time);
        tabsWindow[0].SetActive(true);
        toggleSpriteList[0].gameObject.SetActive(true);
        tabsWindow[1].SetActive(false);
        toggleSpriteList[1].gameObject.SetActive(false);
        if (name == "topGroup")
        {
            GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
        }
    }

    public IEnumerator Toggle2(float Time)
    {
        yield return new WaitForSeconds(Time);
        tabsWindow[0].SetActive(false);
        toggleSpriteList[0].gameObject.SetActive(false);
        tabsWindow[1].SetActive(true);
        toggleSpriteList[1].gameObject.SetActive(true);
        if (name == "topGroup")
        {
            GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.XUEXIPINGGU;
        }
    }

    public IEnumerator Toggle3(float Time)
    {
        yield return new WaitForSeconds(Time);
        tabsWindow[0].SetActive(false);
        toggleSpriteList[0].gameObject.SetActive(false);
        tabsWindow[1].SetActive(false);
        toggleSpriteList[1].gameObject.SetActive(false);
        if (name == "topGroup")
        {
            GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.XUEXIPINGGU;
        }
    }
    /// <summary>
    /// For index 0–2, sets NamePath, windows 0 and 1 and their sprites directly, without touching
    /// tabsWindow[2]. It then turns on only tabsBtn[_index]'s UIToggle and turns the others off.
    /// Any other index changes no window and turns every toggle off.
    /// </summary>
    public void showTabsWindow(int _index)
    {

        if (_index == 0)
        {//我课程
            NamePath = "Toggle1";
            tabsWindow[0].SetActive(true);
            toggleSpriteList[0].gameObject.SetActive(true);
            tabsWindow[1].SetActive(false);
            toggleSpriteList[1].gameObject.SetActive(false);
        }
        else if (_index == 1)//学习评估
        {
            NamePath = "Toggle2";
            tabsWindow[0].SetActive(false);
            toggleSpriteList[0].gameObject.SetActive(false);
            tabsWindow[1].SetActive(true);
            toggleSpriteList[1].gameObject.SetActive(true);
        }
        else if (_index == 2)
        {
            NamePath = "Toggle3";
            tabsWindow[0].SetActive(false);
            toggleSpriteList[0].gameObject.SetActive(false);
            tabsWindow[1].SetActive(false);
            toggleSpriteList[1].gameObject.SetActive(false);
        }

        for (int i = 0; i < tabsBtn.Length; i++)
        {
            if (i == _index)
            {
                tabsBtn[i].GetComponent<UIToggle>().value = true;
            }
            else
            {
                tabsBtn[i].GetComponent<UIToggle>().value = false;
            }

        }
    }

}
