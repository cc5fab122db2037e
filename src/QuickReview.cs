using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The quick review panel of a knowledge point (GameUIManger.showQuickReview). It draws the
/// point's review from the book database (DataModel.QuickReviewData): Icon and TreeInfo as they
/// are, and one toggle per OffshootTree branch whose details open on a tap; the last branch is the
/// close node. Opened by a student (XUESHEN, from the map) the point counts as reviewed, which
/// frees its Challenge button, and the panel offers the challenge; from the wrong-question book
/// (CUOTIBEN, in DoAnswer) it is only read.
/// </summary>
public class QuickReview : MonoBehaviour {
    public enum QuickType
    {
        XUESHEN,    //学生复习
        CUOTIBEN    //错题本
    }
    public static QuickType quickType = QuickType.XUESHEN;
    /// <summary>
    /// Hosts the picture loads of Tools.AddTexture.
    /// </summary>
    public static QuickReview Instance;
    public GameObject closeBtn;
    public UILabel titleLabel;
    public Transform content;
    DataModel.Meta meta;
    List<GameObject> details = new List<GameObject>();          //每个分支的内容
    List<bool> seen = new List<bool>();
    List<KnowledgePointLine> lines = new List<KnowledgePointLine>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(closeBtn).onClick += CloseOnClick;
    }

    public void setData(DataModel.Meta _meta)
    {
        meta = _meta;
        titleLabel.text = meta.title;
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
        details.Clear();
        seen.Clear();
        lines.Clear();
        string data = DataApi.getInstance().QuickReview(KnowledgeManager.UID, KnowledgeManager.BookID, int.Parse(meta.id));
        if (data != string.Empty)
        {
            DataModel.QuickReviewData review = JsonMapper.ToObject<DataModel.QuickReviewData>(data);
            foreach (ContentModel model in review.Icon)
            {
                Draw(content, model);
            }
            foreach (ContentModel model in review.TreeInfo)
            {
                Draw(content, model);
            }
            for (int i = 0; i < review.OffshootTree.Length; i++)
            {
                NodeModel node = new NodeModel();
                node.contentModel = review.OffshootTree[i];
                UIToggle toggle = Tools.AddQuickItem(content, node, i, review.OffshootTree.Length, true);
                toggle.gameObject.AddComponent<UserDataModel>().nodeModel = node;
                Transform detail = Tools.AddGameObject(toggle.transform, i, node);
                foreach (ContentModel model in node.contentModel)
                {
                    if (model.type == 6)
                    {
                        toggle.transform.FindChild("Sprite/Label").GetComponent<UILabel>().text = model.text;
                    }
                    else if (model.type != 5 && model.type != 7)
                    {
                        Draw(detail, model);
                    }
                }
                detail.gameObject.SetActive(false);
                details.Add(detail.gameObject);
                seen.Add(false);
                UIEventListener.Get(toggle.gameObject).onClick += BranchOnClick;
            }
        }
        if (quickType == QuickType.XUESHEN)
        {
            if (meta.isReview < 1)
            {
                meta.isReview = 1;
                DataApi.getInstance().ChangeMeta(KnowledgeManager.UID, int.Parse(meta.id), new string[] { "is_review" }, new string[] { "1" });
            }
            GameObject button = Tools.AddGameObject(content);
            button.transform.FindChild("Label").GetComponent<UILabel>().text = "开始挑战";
            UIEventListener.Get(button).onClick += ChallengeOnClick;
        }
    }

    /// <summary>
    /// type 1 文字, 6 标题, 2 书中的图片, 3 网络图片, 9 连线; mp3 加一个声音按钮
    /// </summary>
    void Draw(Transform _parent, ContentModel _model)
    {
        if (_model.type == 1 || _model.type == 6)
        {
            Tools.AddLabel(_parent, _model);
        }
        else if (_model.type == 2)
        {
            Tools.AddTexture(_parent, _model, _model.value, 5, 2);
        }
        else if (_model.type == 3)
        {
            Tools.AddTexturURL(_parent, _model, Config.ImageAssestPath, null, this);
        }
        else if (_model.type == 9)
        {
            KnowledgePointLine line = Tools.AddKnowledgePointLine(_parent, _model);
            line.SetGreyLine();
            lines.Add(line);
        }
        if (!string.IsNullOrEmpty(_model.mp3))
        {
            Tools.AddButtonAudio(_parent, _model).InitAudio();
        }
    }

    /// <summary>
    /// A branch shows its details and hides the others; line i is blue while branch i is open,
    /// green once it was read.
    /// </summary>
    void BranchOnClick(GameObject go)
    {
        int index = int.Parse(go.name);
        if (index == details.Count - 1)
        {
            CloseOnClick(go);
            return;
        }
        for (int i = 0; i < details.Count; i++)
        {
            details[i].SetActive(i == index && !details[i].activeSelf);
            seen[i] = seen[i] || i == index;
            if (i < lines.Count)
            {
                if (details[i].activeSelf)
                    lines[i].SetBlueLine();
                else if (seen[i])
                    lines[i].SetGreenLine();
            }
        }
    }

    void ChallengeOnClick(GameObject go)
    {
        KnowledgeManager.meta = meta;
        AnswerManager.curr = CurrentWindow.DOANSWER;
        GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
        Application.LoadLevel("DoAnswer");
    }

    void CloseOnClick(GameObject go)
    {
        GameUIManger.getInstance().showQuickReview(false, meta);
    }
}
