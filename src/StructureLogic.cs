/*
 * Shows the course map: each unit button in treeArr opens its panel in unitArr, and panel children
 * whose names contain a dash are knowledge points. Start resets every sprite and panel and wires
 * the clicks. When another scene has set the static unitID and knowID, Start highlights that point
 * once and clears them. Unit test buttons start the unit's tasks, and the close button returns to
 * StartPage.
 */
using UnityEngine;

public class StructureLogic : MonoBehaviour {

    public GameObject closeBtn;
    public GameObject[] treeArr;
    public GameObject[] unitArr;
    public GameObject[] unitTestArr;

    private GameObject currentTree;
    private GameObject currentUnit;
    private HomeModel homeModel;

    /// <summary>
    /// Read and cleared by Start, so a target set before the scene loads is shown only once.
    /// </summary>
    public static string unitID;
    public static string knowID;

    void Start() {
        InitTree();
        // 初始化监听
        initListen();
		if(unitID != null && knowID != null) {
			locate(unitID, knowID);
			unitID = null;
			knowID = null;
		}
    }

    public void InitTree()
    {
        // 初始化树
        for (int i = 0; i < treeArr.Length; i++)
        {
            UISprite bg = treeArr[i].transform.Find("bg").GetComponent<UISprite>();
            bg.spriteName = "unit";
        }

        // 初始化树枝节点
        for (int i = 0; i < unitArr.Length; i++)
        {
            Common.setActive(unitArr[i], false);
            foreach (Transform t in unitArr[i].transform)
            {
                // Each knowledge point gets a 520 by 100 collider centred 210 units right of its
                // pivot, which widens the click area to the right.
                if (t.name.IndexOf('-') != -1)
                {
                    UISprite bg = t.transform.Find("bg").GetComponent<UISprite>();
                    bg.spriteName = "k-point";
                    
                    BoxCollider col = t.gameObject.AddComponent<BoxCollider>();
                    col.center = new Vector3(210, 0, 0);
                    col.size = new Vector3(520, 100, 0);
                }
                Common.setActive(unitArr[i].transform.Find("arrow").gameObject, false);
            }
        }
    }

    void initListen()
    {
        for (int i = 0; i < treeArr.Length; i++)
        {
            UIEventListener.Get(treeArr[i]).onClick += unitButton;
        }

        for (int i = 0; i < unitArr.Length; i++)
        {
            foreach (Transform t in unitArr[i].transform)
            {
                if (t.name.IndexOf('-') != -1)
                {
                    UIEventListener.Get(t.gameObject).onClick += itemPointClick;
                }
            }
        }

        foreach (GameObject go in unitTestArr)
        {
            UIEventListener.Get(go).onClick += unitTestClick;
        }

        UIEventListener.Get(closeBtn).onClick += CloseBtnOnCLick;
    }

    void unitButton(GameObject go) { 
        unitButtonClick(go);
    }

    /// <summary>
    /// The tree object's name must be its unit number: "3" opens unitArr[2] and closes the previous
    /// tree's panel. A non-empty item such as "3-2" highlights that child and places the panel's
    /// arrow beside it.
    /// </summary>
    public void unitButtonClick(GameObject tree, string item = "")
    {
        int idx = System.Convert.ToInt32(tree.name) - 1;
        if (currentTree != null && currentTree != tree)
        {
            UISprite bg = currentTree.transform.Find("bg").GetComponent<UISprite>();
            bg.spriteName = "unit";
            Common.setActive(currentUnit, false);
        }
        UISprite bg1 = tree.transform.Find("bg").GetComponent<UISprite>();
        bg1.spriteName = "unit_a";
        Common.setActive(unitArr[idx], true);
        if (item != string.Empty)
        {
            Transform itemPoint = unitArr[idx].transform.Find(item);
            if (itemPoint != null)
            {
                UISprite itemBg = itemPoint.transform.Find("bg").GetComponent<UISprite>();
                itemBg.spriteName = "k-point_a";

                GameObject arrow = unitArr[idx].transform.Find("arrow").gameObject;
                Vector3 arrowPosition = new Vector3();
                // With the 520-wide collider, the arrow sits 490 units right of the point: a point
                // at x 100 gives 590.
                arrowPosition.x = (itemPoint.localPosition.x + itemPoint.GetComponent<BoxCollider>().size.x - 30);
                arrowPosition.y = itemPoint.transform.localPosition.y;
                arrow.transform.localPosition = arrowPosition;
                arrow.SetActive(true);
            }
        }

        currentTree = tree;
        currentUnit = unitArr[idx];
    }

    private void itemPointClick(GameObject go)
    {
        // Names equal to arrow or starting with ceyan or tree return at once.
        if (go.name == "arrow" || go.name.StartsWith("ceyan") || go.name.StartsWith("tree"))
        {
            return;
        }
        int unitID = getUnitId(go.name);
        int knowID = getKnowledgeId(go.name);
    }

    private void unitTestClick(GameObject go)
    {
        // Only the last character of the name is read, so the test number must be a single digit
        // from 1 to 9. The unit is the book's unit of that number.
        int unitID = System.Convert.ToInt32(go.name.Substring(go.name.Length - 1)) - 1;
        UnitModel unit = new UnitModel();
        unit.unitMeta = ShareData.getInstance().unitMetaModel[unitID];
        unit.InitTask();
    }

    /// <summary>
    /// "3-12" gives knowledge 11; a name without a dash parses the whole name.
    /// </summary>
    private int getKnowledgeId(string _name)
    {
        string knowledgeID = _name.Substring(_name.IndexOf("-") + 1);
        return int.Parse(knowledgeID) - 1;
    }

    /// <summary>
    /// "3-12" gives unit 2; a name without a dash makes Substring throw.
    /// </summary>
    private int getUnitId(string _name)
    {
        string unitID = _name.Substring(0, _name.IndexOf("-"));
        return int.Parse(unitID) - 1;
    }

    private void CloseBtnOnCLick(GameObject go)
    {
        Application.LoadLevel("StartPage");
    }

    /// <summary>
    /// Resets the map first, then opens the unit: unitID "3" with knowID "2" opens treeArr[2] and
    /// highlights child "3-2".
    /// </summary>
    public void locate(string unitID, string knowID)
    {
		InitTree();
		GameObject root = treeArr[System.Convert.ToInt32(unitID) - 1];
		string path = unitID + "-" + knowID;
		unitButtonClick(root, path);
    }
}
