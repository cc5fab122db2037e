/*
 * Handles one card of the reward draw: PaperAward sets its icon path and starts the deal, and a
 * click flips the card and records the award. Start stores the card's resting scale and position.
 * PlayAnimation then hides and tilts the card below the view and, after Delay_time, fades it in
 * and slides it back to that resting position. The static Bool_OnClick is shared by every card, so
 * only the first click among them counts until PaperAward resets it.
 */
using UnityEngine;
using System.Collections;
using DataModel;
public class PapeCard : MonoBehaviour {
	[System.Serializable]
	public class UIDisplay
	{
		public GameObject G_TabObject;	//外框
		public UITexture background;	//背景
		public GameObject G_Effect;		//粒子效果
		public UITexture Texture_Award;	//发光
	}
	
	[System.Serializable]
	public class InitData
	{
		public UnityEngine.Vector3 Vector3_Init_Size;
		public UnityEngine.Vector3 Vector3_Init_Postion;
	}

	public UIDisplay _UI = new UIDisplay();
	public InitData _Init = new InitData();
	public float Delay_time;						//延迟发牌时间
	public string string_Award_path;				//卡牌资源路径
	public Texture Texture_Positive;				//卡牌正面
	public Texture Texture_TheReverse;				//卡牌反面
	public static bool Bool_OnClick= false;			//点击事件

	public MetaTaskBack  metaTask;    //卡牌数据
	public PaperAward Parent_PaperAwdr;					//父类
	
	void Init () {
		_Init.Vector3_Init_Size = _UI.G_TabObject.transform.localScale;
		_Init.Vector3_Init_Postion = _UI.G_TabObject.transform.localPosition;
	}

	void Awake () {
	}
	
	void Start () {
		Init ();
	}
	/// <summary>
	/// The path is relative to the award folder that LoadAward unpacked; an empty path loads
	/// nothing.
	/// </summary>
	void LoadAwardImage(string _Path){
		if (_Path == string.Empty)return;
		
		StartCoroutine (wwwLoadData.LoadTexture (new WWW ("file:///"+Config.AwardAssestPath+"/"+_Path), _UI.Texture_Award)); 
	}
	void PlayAnimationInit(){
                  TweenAlpha.Begin (_UI.G_TabObject, 0f, 0f);
                                 TweenRotation.Begin (_UI.G_TabObject, 0f, Quaternion.AngleAxis (Random.RandomRange (-10f, 10f), new Vector3 (0f, 0f, 1f)));
		// Zero-duration tweens apply the start state at once: transparent, tilted up to 10 degrees
		// either way, and 1100 units down.
		TweenPosition.Begin (_UI.G_TabObject, 0f, new Vector3(0f,-1100f,0f));
		
		TweenAlpha.Begin (_UI.Texture_Award.gameObject, 0f, 0f);
		LoadAwardImage (string_Award_path);		//加载卡牌资源
		
	}
	//开始动画
	public void PlayAnimation () {
		PlayAnimationInit ();
		StartCoroutine (AnimationRotation (Delay_time));
	}
	void InitRotation () {
		TweenAlpha.Begin (_UI.G_TabObject, 0.3f, 1f);
		iTween.MoveTo (_UI.G_TabObject, iTween.Hash ("position", _Init.Vector3_Init_Postion, "time" , 0.5f, "islocal", true, "easetype" ,iTween.EaseType.easeOutCubic));	
	}
	
	
	
	//图片显示
	IEnumerator Set_Texture_Award (float _time , bool _action) {
		yield return new WaitForSeconds (_time);
		_UI.Texture_Award.gameObject.SetActive (_action);
	}
	
	//修改卡片	--开始动画
	IEnumerator AnimationRotation (float _time) {
		yield return new WaitForSeconds (_time);
		InitRotation ();
	}
	
	/// <summary>
	/// On the first click of a draw, it starts the leaves effect and the audio after 0.5 s, flips
	/// this card and shows the next button. It also saves the level, this card's icon path and the
	/// task time for the current meta.
	/// </summary>
	void OnClick () {
		if (Bool_OnClick == false) {
			StartCoroutine(Parent_PaperAwdr.Delay_LeavesPS(0.5f));
            DrawAnimation();
			StartCoroutine (Parent_PaperAwdr._TheTranscript.Delay_PlayAudio(0.5f, Parent_PaperAwdr._TheTranscript.Audio));
			Parent_PaperAwdr._TheTranscript.UI.BOOKBOX.NextButton.SetActive(true);

            DataApi.getInstance().ChangeMeta(KnowledgeManager.UID, int.Parse(KnowledgeManager.meta.id),
                new string[] { "level", "award", "last_great_time" },
                new string[] { metaTask.finsh_level, string_Award_path, metaTask.ctime }
            );
        }
		Bool_OnClick = true;
	}

	/// <summary>
	/// The 1 s turn to 180 degrees on y is half done at 0.5 s. The face texture is swapped and the
	/// effect hidden at that moment, so the change happens while the card is edge-on.
	/// </summary>
	public void DrawAnimation () {
		TweenRotation.Begin (_UI.G_TabObject, 1f,Quaternion.Euler (new Vector3(_UI.G_TabObject.transform.eulerAngles.x ,180,_UI.G_TabObject.transform.eulerAngles.z)));
		StartCoroutine (Set_BackgroundTexure (0.5f, Texture_Positive));
		StartCoroutine (Set_Effect_Action (0.5f, false));
		TweenAlpha.Begin (_UI.Texture_Award.gameObject, 1f,1f);
	}
	
	IEnumerator Set_BackgroundTexure (float _time , Texture _texture) {
		yield return new WaitForSeconds (_time);
		_UI.background.mainTexture = _texture;
	}
	
	IEnumerator Set_Effect_Action (float _time , bool _action) {
		yield return new WaitForSeconds (_time);
		_UI.G_Effect.SetActive (_action);
	}
	
}
