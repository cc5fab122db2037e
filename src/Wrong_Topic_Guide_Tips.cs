/*
 * Tips window for wrong answers. GetData packs the icon, medal, error text and ID into a
 * WrongContent. The first button passes it to AnswerManager and loads DoAnswer at the
 * wrong-question list. The close button restores the map background, gives the challenge button
 * KnowledgeManager.meta, calls CleanRamAll and destroys this window.
 */
using UnityEngine;
using LitJson;

public class Wrong_Topic_Guide_Tips : MonoBehaviour 
{
	public UIButton Button1;
	public UILabel unlabeledWrongNum;
	public UILabel NewErrorNum;
	public UIButton Button2;
	
	
	
	public WrongContent wrong;
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(Button1.gameObject).onClick=new UIEventListener.VoidDelegate(Event_Button_OnClick);
		UIEventListener.Get(Button2.gameObject).onClick=new UIEventListener.VoidDelegate(Event_ButtonClose_OnClick);
	}
	
	public void GetData(Texture __ico ,Texture __Medal ,string __Error ,string __ID)
	{
		wrong=new WrongContent();
		wrong._ICO=__ico;
		wrong._Medal=__Medal;
		wrong._Error=__Error;
		wrong._ID=__ID;
	}
	
	public class WrongContent
	{
		public Texture _ICO,_Medal;
		public string _Error,_ID;
	}
	void Event_ButtonClose_OnClick(GameObject go)
	{
		
		if(KnowledgeManager.EselfClass!=null)
		{
			KnowledgeManager.EselfClass.Background.SetActive(true);
			KnowledgeManager.EselfClass.StartChallenge.GetComponent<JLstartChallenge>().SetMeta(KnowledgeManager.meta);
		}
		CleanRam.ThreadCleanRam.CleanRamAll();
		Destroy (this.gameObject);
	}
	
	public void StartInit(int unlabeled,string NewError)
	{
		// A count of zero or less hides the count's parent object; the text is set either way, so
		// 3 shows "+3".
		if(unlabeled<=0)unlabeledWrongNum.transform.parent.gameObject.SetActive(false);
		unlabeledWrongNum.text="+"+unlabeled;
		NewErrorNum.text=NewError;
	}
	
	public void Event_Button_OnClick(GameObject go)
	{
		AnswerManager.wrongContent=wrong;
		AnswerManager.curr = CurrentWindow.WRONGTITLELIST;
		Application.LoadLevel("DoAnswer");
	}
}
