/*
 * Popup for a knowledge point. refreshWipeOut stores the meta and shows wipe1 or wipe2 according
 * to isSpiderweb. The start button opens quick review when the point has no tasks or isSpiderweb
 * is 1; otherwise it loads the DoAnswer scene. Without a stored meta, the start button does
 * nothing.
 */
using UnityEngine;

public class WipeOut : MonoBehaviour {

	public GameObject closeBtn;
	public GameObject startBtn;
	
	public GameObject wipe1;
	public GameObject wipe2;
	
	DataModel.Meta konwModel;
	
	void Start () {
		
		OnClickListener();
		
	}
	
	void OnClickListener()
	{
		UIEventListener.Get(closeBtn).onClick+=new UIEventListener.VoidDelegate(CloseBtnOnClick);
		UIEventListener.Get(startBtn).onClick+=new UIEventListener.VoidDelegate(StartBtnOnClick);
	}
	
	void CloseBtnOnClick(GameObject go)
	{
		gameObject.SetActive(false);
	}
	
	void StartBtnOnClick(GameObject go)
	{
		if(konwModel==null){return;}
		
		if(konwModel.taskNum<1||konwModel.isSpiderweb==1)
		{
			QuickReview.quickType=QuickReview.QuickType.XUESHEN;
			GameUIManger.getInstance().showQuickReview(true,konwModel);
		}
		else
		{
			//switch window to DoAnswer 
			AnswerManager.curr = CurrentWindow.DOANSWER;
			GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
			Application.LoadLevel("DoAnswer");
			gameObject.SetActive(false);
		}
	}
	
	public void refreshWipeOut(DataModel.Meta _model)
	{
		konwModel = _model;
		// isSpiderweb values other than 1 and 2 leave both panels as they were.
		if(_model.isSpiderweb==1)
		{
			wipe1.SetActive(true);
			wipe2.SetActive(false);
		}
		else if(_model.isSpiderweb==2)
		{
			wipe1.SetActive(false);
			wipe2.SetActive(true);
		}
	}
	
}
