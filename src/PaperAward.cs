/*
 * Runs the three-card reward draw. Start hides the leaves effect, records the drop object's height
 * and builds three cards from P_Card under G_Card at x -500, 0 and 500. PlayCardAnimation gives
 * each card its icon from metaTask.awardIcon and a link back to this object, and resets the shared
 * click flag. The cards use that link on click to reach Delay_LeavesPS and _TheTranscript.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataModel;

public class PaperAward : MonoBehaviour {
	
	[System.Serializable]
	public class UIDisplay
	{
		public GameObject G_TabObject;	//卡牌掉落
		public GameObject G_Card;
		public GameObject G_Award;		//奖章浮动
		public PapeCard[] Card  = new PapeCard[3];
	}
	
	[System.Serializable]
	public class InitData
	{
		public float Float_Init_Hight;
	}
	
	public UIDisplay _UI = new UIDisplay();
	public InitData _Init = new InitData();
	public MetaTaskBack metaTask;
    public TheTranscript _TheTranscript;

    public GameObject P_Card;
	public GameObject LeavesPS;

	
	// Use this for initialization
	void Init () {
        _Init.Float_Init_Hight = _UI.G_TabObject.transform.localPosition.y;
    }

    void Awake () {
        
    }
	//初始化卡片
	void InstantiateCards () {
		Vector3[] cardPositions ={new Vector3 (-500,50,0),new Vector3 (0,50,0),new Vector3 (500,50,0)};
		for (int i=0;i<3;i++)
		{
			GameObject card = Instantiate (P_Card) as GameObject;
            _UI.Card[i] = card.GetComponent<PapeCard>();
            // Deal delays of 0.5, 0.6 and 0.7 s make the cards arrive one after another.
            _UI.Card[i].Delay_time = 0.5f + i * 0.1f;
            // Each card gets the metaTask reference held at Start; assigning a new object to this
            // field later does not reach the cards.
            _UI.Card[i].metaTask = metaTask;
            card.transform.parent = _UI.G_Card.transform;
            // Set after parenting, so the position is relative to G_Card.
            card.transform.localPosition = cardPositions[i];
            card.transform.localScale = Vector3.one;
		}
	}
	
	public void DrawAnimation () {
		for (int i = 0; i < _UI.Card.Length; i++) {
			_UI.Card[i].DrawAnimation();
		}
	}
	
	public void DelayDrawAnimation (float _time) {
		StartCoroutine (Delay_DrawAnimation (_time));
	}
    IEnumerator Delay_DrawAnimation (float _time) {
		yield return new WaitForSeconds (_time);
		DrawAnimation();
	}
	
	//延迟播放卡片消散PS
	 public IEnumerator Delay_LeavesPS (float _time) {
		yield return new WaitForSeconds (_time);
		LeavesPS.SetActive (true);
	}
	
	//道具效果
	void InitAwardAnimation () {
		TweenScale.Begin (_UI.G_Award.gameObject, 0f , new Vector3(1.2f,1.2f,1.2f));
		TweenAlpha.Begin (_UI.G_Award.gameObject, 0f, 0f);
	}
	
	//道具显示
	public void AwardAnimation () {
		InitAwardAnimation ();
		TweenScale.Begin (_UI.G_Award.gameObject, 1f , new Vector3(1f,1f,1f));
		TweenAlpha.Begin (_UI.G_Award.gameObject, 1f, 1f);
	}
	
	//延迟道具显示
	public void DaleyAwardAnimation (float _time) {
		StartCoroutine (Delay_AwardAnimation (_time));
	}
	
	//延迟道具显示
	public IEnumerator Delay_AwardAnimation (float _time) {
		InitAwardAnimation ();
		yield return new WaitForSeconds (_time);
		
		AwardAnimation();
	}
	
	//设置卡牌资源
	public void PlayCardAnimation () {
		
		for (int i=0;i<_UI.Card.Length ;i++ ) {
			// awardIcon needs at least three entries, one per card.
			_UI.Card[i].string_Award_path = metaTask.awardIcon[i];
			_UI.Card[i].PlayAnimation();
			_UI.Card[i].Parent_PaperAwdr = this;
		}
		PapeCard.Bool_OnClick = false;
		
	}
	
	public IEnumerator Delay_PlayCardAnimation (float _time) {
		yield return new WaitForSeconds (_time);
        PlayCardAnimation();
    }
	
	public void Set_Crad_Action (bool _action){
		_UI.G_Card.SetActive (_action);
	}
	public void Set_Award_Acton (bool _action){
		_UI.G_Award.SetActive (_action);
	}
	
	// Use this for initialization
	void Start () {
		LeavesPS.SetActive (false);
        Init();
        InstantiateCards();
    }

    // Update is called once per frame
    void Update () {
                
	}
}
