/*
 * Shows the details of one knowledge point in a side panel. setData stores the point, and
 * refreshDetail copies its icon, unit badge, title, description, level, forgetting mark and counts
 * into the widgets of leftChild, resizing each to fit.
 */
using UnityEngine;
using DataModel;


public class WrongDetail : MonoBehaviour {
	public UIEventListener closeBtn;
	public TopChild leftChild;

	private DataModel.Meta konwledge;

	[System.Serializable]
	public class TopChild{
		public UITexture backIcon;
		public UILabel titleName;
		public UILabel titleContent ;
		public UISprite   znyImage     ;
		public UILabel znyLabel ;
		public UITable statu_s;
		public UISprite[] status;
	 	public UISprite qdImage;
		public UILabel errNumber;
		public UILabel finishNumber;

	}
	// Use this for initialization
	void Start () {
		OnClickListener ();
	}

	public void setData(DataModel.Meta _know){
		konwledge = _know;
		refreshDetail (_know);
	}

	void OnClickListener(){
		UIEventListener.Get (closeBtn.gameObject).onClick += CloseBtnOnClick;
	}
	
	void CloseBtnOnClick(GameObject go){

		gameObject.SetActive(false);
	}

	void KnowPointOnCLick(GameObject go){
		int index = getIndex (go.name);

	}


	void refreshDetail(DataModel.Meta _know){
		if (_know == null || leftChild == null) {
			return;		
				}

		// The icon is loaded from Resources by the point's icon path.
		leftChild.backIcon.mainTexture = (Texture)Resources.Load(_know.icon);
		leftChild.backIcon.MakePixelPerfect();

		string unitId = _know.unitid;
		if (string.IsNullOrEmpty (unitId)) {
			leftChild.znyImage.gameObject.SetActive(false);		
			leftChild.znyLabel.gameObject.SetActive(false);
				} else {
			leftChild.znyImage.gameObject.SetActive(true);		
			leftChild.znyLabel.gameObject.SetActive(true);

			leftChild.znyLabel.text = unitId;
			leftChild.znyLabel.MakePixelPerfect ();
			// Badge width grows with the text at 18 per character plus 20, e.g. a 3-character unit
			// id gives 74 by 30.
			leftChild.znyImage.SetDimensions (unitId.Length * 18 + 20, 30);
			leftChild.znyImage.MakePixelPerfect ();
		}
		string titlecontent = _know.title;
		// Removes the two-character sequence backslash n from the title.
		titlecontent = titlecontent.Replace ("\\n", string.Empty);

		leftChild.titleName.text = titlecontent;
		leftChild.titleName.MakePixelPerfect();
		
		leftChild.titleContent.text = _know.about ;
		leftChild.titleContent.MakePixelPerfect ();

		// The status sprite whose index equals level gets the highlighted variant and the others
		// the normal one; then the table is asked to re-lay them out.
		for (int i = 0; i < leftChild.status.Length; i++) {
			if(_know.level ==i){				
				leftChild.status[i].spriteName = getHighlightSpriteName(i);
				}else{				
				leftChild.status[i].spriteName = getSpriteName(i);
			}
			leftChild.status[i].MakePixelPerfect ();
		}

		leftChild.statu_s.repositionNow = true;


		// forgetLevel 1 to 3 selects sprite qd_1 to qd_3; any other value hides the mark.
		if (_know.forgetLevel == 3) {
			leftChild.qdImage.enabled = true;
			leftChild.qdImage.spriteName = "qd_3";
		} else if (_know.forgetLevel == 2) {
			leftChild.qdImage.enabled = true;
			leftChild.qdImage.spriteName = "qd_2";
		} else if (_know.forgetLevel == 1) {
			leftChild.qdImage.enabled = true;
			leftChild.qdImage.spriteName = "qd_1";
		} else {
			leftChild.qdImage.enabled = false;
		}

		leftChild.qdImage.MakePixelPerfect ();
		leftChild.errNumber.text = "共" + _know.solveErrProblem + "道历史错题";
		leftChild.errNumber.MakePixelPerfect ();

		leftChild.finishNumber.text = "完成过" + _know.taskNum + "次练习";
		leftChild.finishNumber.MakePixelPerfect ();

	}

	/// <summary>
	/// Gives names for indexes 0 to 4; any other index gives an empty string.
	/// </summary>
	string getHighlightSpriteName(int _index){
		string spriteName = string.Empty;
		switch (_index) {
		case 0:
			spriteName = "weixue_t";
			break;			
		case 1:
			spriteName = "weice_t";
			break;
		case 2:
			spriteName = "weidabiao_t";
			break;
		case 3:
			spriteName = "dabiao_t";
			break;
		case 4:
			spriteName = "youxiu_t";
			break;
		}
		return spriteName;
	}
	string getSpriteName(int _index){
		string spriteName = string.Empty;
		switch (_index) {
		case 0:
			spriteName = "weixue";
			break;			
		case 1:
			spriteName = "weice";
			break;
		case 2:
			spriteName = "weidabiao";
			break;
		case 3:
			spriteName = "dabiao";
			break;
		case 4:
			spriteName = "youxiu";
			break;
		}
		return spriteName;
	}

	public int getIndex(string _str){
		// Parses the text after the first m, e.g. "item3" gives 3; with no m, IndexOf returns -1
		// and the whole name is parsed.
		string indexStr = _str.Substring(_str.IndexOf("m") + 1);
		return int.Parse (indexStr);
	}
}
