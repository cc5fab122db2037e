/*
 * Lists a knowledge point's wrong answers. Refresh shows a loading panel, asks the server for the
 * question logs of the current book and point, and hooks OnSuccessWrongList to that reply. The
 * handler clears the grid, then adds one Topic row per log whose right is 0. Each row's time bar
 * is its consume scaled against the longest consume of all logs. setData fills the header on its
 * own.
 */
using UnityEngine;
using LitJson;
using DataModel;

/// <summary>
/// 错题辅导: the wrong answers of the tapped knowledge point, one Topic row each. The rows come
/// from the server, which holds the question logs once they are pushed; a row's id is the
/// server's log id that QuestionMarkWrongQ marks.
/// </summary>
public class WrongTopicTutoring : MonoBehaviour
{
    public UIGrid grid;
    public UIEventListener closeBtn;
    public UITexture icoTexture, medalTexture;
    public UILabel errorLabel;

    void Start()
    {
        UIEventListener.Get(closeBtn.gameObject).onClick += CloseBtnOnClick;
        Refresh();
    }

    void CloseBtnOnClick(GameObject go)
    {
        Application.LoadLevel("StartPage");
    }

    /// <summary>The header: the point's icon, medal and wrong-question count, as the coach's guide showed them.</summary>
    public void setData(Wrong_Topic_Guide_Tips.WrongContent content)
    {
        icoTexture.mainTexture = content._ICO;
        medalTexture.mainTexture = content._Medal;
        errorLabel.text = content._Error;
    }

    //重新读取错题列表
    public void Refresh()
    {
        GameUIManger.getInstance().showLoading(true, "加载中.....");
        RequestPort.getInstance().QuestionWrongList(KnowledgeManager.BookID, KnowledgeManager.meta.id);
        Request.getInstance(Config.QUESTION_WRONGLIST).onSuccess += OnSuccessWrongList;
    }

    void OnSuccessWrongList(int _type, string _data)
    {
        GameUIManger.getInstance().showLoading(false, string.Empty);
        if (_type != 1)
        {
            // Type 2 shows the server's own message; any other failing type shows Config.E_APP.
            GameUIManger.getInstance().showAlert(true, _type == 2 ? _data : Config.E_APP, string.Empty, string.Empty, null);
            return;
        }
        // Removes the rows of an earlier load, so a refresh does not stack a second copy of the
        // list.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        DataPushALL.USERQUESTIONLOG[] logs = JsonMapper.ToObject<DataPushALL.USERQUESTIONLOG[]>(_data);
        // Starts at 1 so the division below never divides by zero, even when every consume is 0 or
        // the list is empty. Logs answered right also count toward the longest time.
        int maxTime = 1;
        foreach (DataPushALL.USERQUESTIONLOG log in logs)
        {
            maxTime = Mathf.Max(maxTime, log.consume);
        }
        foreach (DataPushALL.USERQUESTIONLOG log in logs)
        {
            if (log.right != 0)
            {
                continue;
            }
            ShowTopicModel mode = new ShowTopicModel();
            mode.id = log.id.ToString();
            mode.qid = log.qid.ToString();
            mode.consume = log.consume.ToString();
            mode.right = "0";
            mode.answer = log.answer;
            mode.answerData = log.answerData;
            mode.reason = log.reason.ToString();
            // With consumes of 20 and 40, the rows get 0.5 and 1.0.
            mode.time_pre = (double)log.consume / maxTime;
            // Gives null when the log's type is not one of the known question types.
            mode.questModel = SaveQuestionApi.GetInstance().JsonStrToQuestionModel(log.answerData, log.type);

            GameObject go = Instantiate(Resources.Load("Prefabs/WrongTopic/Topic")) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Topic topic = go.GetComponent<Topic>();
            topic.mode = mode;
            // Topic.Start draws the row from Property.
            topic.Property = new Topic.TopicProperty();
            topic.Property.Type = "2";
            topic.Property.TypePro = mode.reason;
            topic.Property.Time = mode.consume + "秒";
            topic.Property.time_pre = mode.time_pre;
            topic.Property.ID = mode.qid;
        }
        // Lays out the newly added rows.
        grid.repositionNow = true;
    }
}
