/*
 * Fills a parent transform with the explanation content of a question and closes itself through
 * the UI manager. creatExplain clears earlier widgets, then adds one widget per content item in
 * array order.
 */
using UnityEngine;
using DataModel;


public class Explain : MonoBehaviour {

	public UIEventListener closeBtn;

	public Transform parent;
	void Start () {
		OnClickListener ();
	}

	void OnClickListener(){
		UIEventListener.Get (closeBtn.gameObject).onClick += CloseBtnOnClick;
	}
	
	void CloseBtnOnClick(GameObject go){
		GameUIManger.getInstance().showExplain(false);
    }
    /// <summary>
    /// 生成解析
    /// </summary>
    /// <param name="_prompt"></param>
    public void creatExplain(ContentModel[] _prompt) {
        if (_prompt == null)
            return;
        // Clears the widgets of a previous explanation first, so repeated calls don't stack
        // content.
        DestoryChild();
        for (int i = 0; i < _prompt.Length; i++) {
            AddWidght(_prompt[i]);
        }
    }
    /// <summary>
    /// 添加控件
    /// </summary>
    /// <param name="_content"></param>
    void AddWidght(ContentModel _content) {
        if (parent == null)
            return;
        // Type 1 becomes a label, type 3 a texture named by the item's value, type 9 a divider
        // texture; other types add nothing.
        if (_content.type == 1)
        {
            Tools.AddLabel(parent, _content, "question", 50, 0);
        }
        else if (_content.type == 3)
        {
            Tools.AddTexture(parent, _content, _content.value,5,2);
        }
        else if (_content.type == 9) {
            Tools.AddTexture(parent, _content, "line_black", 5, 2);
        }
    }

    void DestoryChild() {
        if (parent == null || parent.childCount < 1)
            return;
        // Unity's Destroy takes effect at frame end, so childCount stays constant and indexing by
        // i reaches every child.
        for (int i = 0; i < parent.childCount; i++) {
            GameObject go = parent.GetChild(i).gameObject;
            Destroy(go);
        }
    }
}
