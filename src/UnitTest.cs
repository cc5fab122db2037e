/*
 * Drives a unit test panel: close hides it, and start hands the static unitModel to the answer
 * screen and loads the DoAnswer scene. OnSuccessUnitDetail handles a response carrying a finished
 * test's details: on success it parses them into shared data and opens the same scene in
 * finished-task mode, otherwise it shows an alert.
 */
using UnityEngine;
using DataModel;
using LitJson;

public class UnitTest : MonoBehaviour {
	public UIEventListener colseBtn;
	public UIEventListener startBtn;
	public UISprite unitNumber;
	public UILabel unitTime;

	[System.Serializable]
	public class UnitItem{
		public UIEventListener unitItem;
		public UISprite unitIcon;
		public UILabel unitTime;
	}
	public UnitItem[] unitItem;

	public UILabel label;

	public GameObject startUnitTest;
	public GameObject startFinisWin;
	public GameObject notStartUnitTest;



	public  Transform unitTitle;  //"单元测试"
	public Transform dotaskNum; //做题人数

	void Start () {
		OnClickListener ();
	}

	/// <summary>
	/// Static, so the answer flow can be set up from it; start does nothing while it is null.
	/// </summary>
	public static UnitMetaAll unitModel;
	QuestionModel[] questModel ;
	void OnClickListener(){
		UIEventListener.Get (colseBtn.gameObject).onClick += CloseBtnOnClick;
		UIEventListener.Get (startBtn.gameObject).onClick += StartBtnOnClick;
		for (int i = 0; i < unitItem.Length; i++) {
			UIEventListener.Get(unitItem[i].unitItem.gameObject).onClick+=UnitItemOnClick;
		}
	}
	
	void CloseBtnOnClick(GameObject go){
		gameObject.SetActive(false);
	}

	void StartBtnOnClick(GameObject go){
		if (unitModel==null) {
			return;
		}
		GameUIManger.getInstance().LastUnit = true;
		AnswerManager.unitMeta = unitModel;
		AnswerManager.curr = CurrentWindow.UNITTEST;
		GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
		Application.LoadLevel ("DoAnswer");
	}

	void UnitItemOnClick(GameObject go){

	}

	void OnSuccessUnitDetail(int _type,string _data){
		// Type 1 is success, type 2 shows the returned text as the alert message, and type 0 shows
		// the generic Config.E_APP message.
		if (_type == 1) {
			ShareData.getInstance().metaTaskBack = null;
			ShareData.getInstance().metaTaskBack = JsonMapper.ToObject<MetaTaskBack>(_data);
			ShareData.getInstance().ToQuestModelBack();
			AnswerManager.curr = CurrentWindow.TASKFINISH;
			Application.LoadLevel ("DoAnswer");			
        }
		if( _type ==2){
			GameUIManger.getInstance().showAlert(true,_data,string.Empty,string.Empty,null);
        }
        if (_type == 0) {
            GameUIManger.getInstance().showAlert(true, Config.E_APP, string.Empty, string.Empty, null);
        }
	}

	void showUnitTestNot(){
		notStartUnitTest.SetActive (true);
		startUnitTest.SetActive (false);
	}
	void showUnitTestStart(int _index,int _questNum){


	}
	void showUnitTestFinish(){


	}

	/// <summary>
	/// Maps a score index to a grade letter, 3 to D up through 7 to A+, e.g. 5 gives B; any other
	/// value gives an empty string.
	/// </summary>
	string getImagePath(int _index){
		string path = string.Empty;
		switch (_index) {
		case 3:
			path = "D";
			break;
		case 4:
			path = "C";
			break;
		case 5:
			path = "B";
			break;
		case 6:
			path = "A";
			break;
		case 7:
			path = "A+";
			break;
		}
		return path;
	}

	void hideUnit(){
		for (int i = 0; i < unitItem.Length; i++) {
			unitItem[i].unitItem.gameObject.SetActive(false);
		}
	}

}
