/*
 * Builds a statistics screen from the learning data held in ShareData. It shows a grid of coloured
 * squares, one per knowledge point, then up to five weak points with error-count bars and
 * memory-strength sliders, then a percentage summary. Start calls getKnowledgeData, which caches
 * unit and learn data and fills the summary. It then calls CreatKnowpointList, which lays out the
 * squares and calls getWeakPointData to collect, sort and build the weak-point rows through
 * creatKnowledgeWindow and refreshKnowledgeWindow. Clicking a row icon opens a challenge for that
 * point, and Update switches between the statistics and no-data panels every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using Hashtable = System.Collections.Hashtable;

public class KnowStatistics : MonoBehaviour {		

	[System.Serializable]
	public class StatisModel{
		public GameObject startBtn;
		public UILabel oneLabel;
		public UILabel twoLabel;
		public UILabel threeLabel;
		public UILabel unitName;
		public GameObject unitLock;
		public DataModel.UnitMetaAll unitModel;
	}
	
	[System.Serializable]
	public class DataMapModel{
		public UILabel qbzsdLabel;
		public UISprite wcsImage;
		public UILabel wcsLabel;
		public UISprite yxImage;
		public UILabel yxLabel;
		public UISprite dbImage;
		public UILabel dbLabel;
		public UISprite wdbImage;
		public UILabel wdbLabel;
	}
	

	[System.Serializable]
	public class GeneraModel{
		public UITexture knowIcon;
		public UILabel knowName;
		public UISprite errorImage;
		public UILabel errorNum;
		public UISprite strengthImage;
		public UISlider strengSlider;
		public DataModel.Meta metaInfo;
	}
	
	public DataMapModel mapModel;
	
	/// <summary>
	/// Rows read by OnClickListener and refreshStatistics; each row button's parent name must parse
	/// as an index into unitMeta for StartUnitOnClick.
	/// </summary>
	private List<StatisModel> statisList = new List<StatisModel>();
	
	/// <summary>
	/// One entry per weak-point row built by AddItemPoint, in the same order as the first entries
	/// of metaInfoList.
	/// </summary>
	private List<GeneraModel> generaList = new List<GeneraModel> ();
		
	private DataModel.UnitMetaAll[] unitMeta;
	
	/// <summary>
	/// Total number of points across all units, counted in getKnowledgeData; each call adds to the
	/// previous value.
	/// </summary>
	private int knowLength;
	
	private DataModel.LearnStateInfo learnInfo;

	public Transform parentTrans;
	
	//成绩分析部分 新UI
	
	public GameObject NoDateUI;        
	
	public GameObject KnowPoint;                    // 知识点个数

	public GameObject KnowPointListArea;              // 知识点grid列表

	public Color StandardsColor;               // 达标颜色
	public Color challengeColor;               // 优秀颜色
	public Color NotreachedColor;             // 未达标颜色       

	public GameObject KnowItemPointListPart;          // 成绩分析整个UI
	public GameObject KnowItemPointAreaPart;          // 成绩分析放置知识点UI父级节点

	public UILabel LabelKnowSize;          // 知识点总个数
	public UILabel LabelStandardAndChallenge;        // 达标和优秀节点个数
	public UILabel LabelKnowQuestion;         // 未存在问题知识点

	public UIScrollView View;                // 知识点grid列表

	public ItemKnowGroup knowGrounp;

	void Start () {
		OnClickListener();
		getKnowledgeData();
		// Without learn info nothing is listed; Update shows the no-data panel.
		if (learnInfo == null) {
			return;
		}
		
		//开始创建知识列表
		int stanLineNum = ShareData.getInstance().learnInfoModel.complete + ShareData.getInstance().learnInfoModel.great;                 // 达标个数
		int challengeLine =  ShareData.getInstance().learnInfoModel.totalCount - ShareData.getInstance().learnInfoModel.unLearning;
		
		CreatKnowpointList(challengeLine, stanLineNum, ShareData.getInstance().learnInfoModel.totalCount);
		LabelKnowSize.text = "本册共" +  ShareData.getInstance().learnInfoModel.totalCount + "个知识点, 其中达标"+ stanLineNum +"个";
		// The count in the text is clamped to 1..5 to match the five rows shown, so zero weak
		// points still reads as 1; the next check hides the row area in that case.
		LabelKnowQuestion.text = "根据错题清空挑战次数，以及艾宾浩斯遗忘曲线，我们预计以\n下"+ Mathf.Clamp(metaInfoList.Count,1,5)+"个知识点掌握不牢靠 ";

		// This check must come after CreatKnowpointList, because that call fills metaInfoList
		// through getWeakPointData.
		if(metaInfoList.Count <= 0)
		{
			KnowItemPointListPart.SetActive(false);
		}
		View.ResetPosition();
		
	}

	private int maxErrNum;
	private float size;
	// 根据数字列表来创建物体进行显示
	private void CreatKnowpointList(int challengenum, int Standardsnum, int NumCount)
	{
		int pointY = 0;                        // 当前比较方块的Y坐标记录
		int pointX = 0;                         // 当前比较方块的X坐标记录

		for(int i = 0; i< NumCount;i ++)
		{
			pointX ++;
			GameObject singlePoint = Instantiate(KnowPoint) as GameObject;
			singlePoint.transform.parent = KnowPointListArea.transform;
			if(i% 10 == 0)
			{
				pointY ++;
				pointX = 0;
			}
			singlePoint.transform.localPosition = new Vector3(pointX * 100, pointY * -100, 0);
			singlePoint.transform.localScale = Vector3.one;
			
			UISprite knowSprite = singlePoint.GetComponent<UISprite>();
			knowSprite.SetDimensions(80,80);
			knowSprite.color = NotreachedColor;
			if( Standardsnum > i)
			{
				knowSprite.color = StandardsColor;
			}
		}
		// With 12 squares pointY ends at 2, so the list part moves to y -200; with no squares it
		// stays at 0.
		KnowItemPointListPart.transform.localPosition = new Vector3(0, pointY * -100, 0);

		getWeakPointData();
	}

	public List<DataModel.Meta> metaInfoList = new List<DataModel.Meta>();

	/// <summary>
	/// Collects every point with a nonzero error count from all units into metaInfoList, sorts the
	/// list with KnowCompare, computes the bar scale and builds the rows. Entries are appended to
	/// whatever the list already holds.
	/// </summary>
	public void getWeakPointData()
	{
		learnInfo = ShareData.getInstance().learnInfoModel;
		for(int i=0;i<ShareData.getInstance().unitMetaModel.Length;i++)
		{
			for(int j=0;j<ShareData.getInstance().unitMetaModel[i].metaData.ToArray().Length;j++)
			{
				if(ShareData.getInstance().unitMetaModel[i].metaData[j].errProblemNum != 0)
				{
					metaInfoList.Add(ShareData.getInstance().unitMetaModel[i].metaData[j]);
				}
			}
		}
		if (metaInfoList.Count > 0)
		{
			metaInfoList.Sort(new KnowCompare());
			
			// The first entry after sorting is taken as the largest error count, and that entry
			// gets the full 750-unit bar: with a maximum of 4, size is 750/4 = 187.5.
			maxErrNum = metaInfoList[0].errProblemNum;
			size = 750f / maxErrNum;
		}
		creatKnowledgeWindow();
	}
	
	/// <summary>
	/// Only the first five sorted points get a row; each point's position in the list becomes its
	/// row's name and y offset.
	/// </summary>
	private void creatKnowledgeWindow()
	{
		for(int j=0;j<metaInfoList.Count;j++)
		{
			if(j < 5)
			{
				AddItemPoint(KnowItemPointAreaPart.transform,0, j,metaInfoList[j]);
			}
		}
		refreshKnowledgeWindow();
	}

	private int index = -1;
	/// <summary>
	/// Instantiates the ItemKnow prefab for row index, 120 units below the previous row, and wires
	/// its icon click to OnClickPoint. It records the row's widgets in generaList, and a null point
	/// creates nothing. The row is named after its index as text, which OnClickPoint reads back
	/// from the icon's parent.
	/// </summary>
	private void AddItemPoint(Transform _parent, int _index,int index, DataModel.Meta _know)
	{
		if (_know == null)
		{
			return ;
		}
		
		GameObject itemPoint = GameObject.Instantiate(Resources.Load("Prefabs/ItemPoint/ItemKnow")) as GameObject;
		itemPoint.name = string.Empty+index;
		itemPoint.transform.parent = _parent;
		itemPoint.transform.localPosition = new Vector3(0,index * -120, 0);
		itemPoint.transform.localScale = Vector3.one;
		
		GeneraModel knowInfo = new GeneraModel();
		
		UITexture thisKnowIcon = itemPoint.transform.FindChild("Icon").GetComponent<UITexture>();
		knowInfo.knowIcon = thisKnowIcon;
		UIEventListener.Get(knowInfo.knowIcon.gameObject).onClick += OnClickPoint;

		UISprite thisErrorImage = itemPoint.transform.FindChild("leftImage/Foreground").GetComponent<UISprite>();
		knowInfo.errorImage = thisErrorImage;
		
		UILabel thisErrorNum = itemPoint.transform.FindChild("leftImage/toicpNum").GetComponent<UILabel>();
		knowInfo.errorNum = thisErrorNum;
		
		UISprite thisStrengthImage = itemPoint.transform.FindChild("rightImage/Foreground").GetComponent<UISprite>();
		knowInfo.strengthImage = thisStrengthImage;
		
		UILabel thisKnowName = itemPoint.transform.FindChild("rightImage/knowName").GetComponent<UILabel>();
		knowInfo.knowName = thisKnowName;	
		
		UISlider thisStrengSlider = itemPoint.transform.FindChild("rightImage").GetComponent<UISlider>();
		knowInfo.strengSlider = thisStrengSlider;	
		
		knowInfo.metaInfo = _know;
		
		generaList.Add(knowInfo);		
		itemPoint = null;
	}

	private void OnClickPoint(GameObject go)
	{
		// The clicked icon's parent is the row root, so its name is the row index; it is stored in
		// the field for showTabsOne.
		index = int.Parse(go.transform.parent.name);
		Debug.Log("index"+index);
		if(metaInfoList.Count > index)
		{
			knowGrounp.showTabsWindow(0); 
			// Invoke with zero delay runs showTabsOne after this handler returns, once the tab
			// window has been switched, rather than inside the handler.
			Invoke("showTabsOne",0f);
		}
	}

	private void showTabsOne()
	{
		// CancelInvoke clears every pending Invoke on this component, not only this one.
		CancelInvoke();
		// Hands the chosen point to KnowledgeManager's static meta and to the challenge panel it
		// activates.
		DataModel.Meta meta = metaInfoList[index];
		KnowledgeManager.EselfClass.Background.SetActive(true);
		KnowledgeManager.EselfClass.StartChallenge.SetActive(true);
		KnowledgeManager.meta = meta;
		KnowledgeManager.EselfClass.StartChallenge.GetComponent<JLstartChallenge>().SetMeta(meta);
	}
	
	
	private void refreshKnowledgeWindow()
	{
		
		// The early return applies only when learn data is missing and rows exist; otherwise every
		// row is filled.
		if (learnInfo == null &&  generaList.Count>0) {
			return ;
		}
		
		for (int i = 0; i < generaList.Count; i++) {
			
			DataModel.Meta thisKnowInfo = generaList[i].metaInfo;
			
			//图片
			CacheManager IconCache = new CacheManager();
			// The cache path is the image asset path followed by the MD5 of the icon value.
			IconCache.LoadImage(Config.ImageAssestPath+Encryption.GetMd5(thisKnowInfo.icon),thisKnowInfo.icon,generaList[i].knowIcon,this,true);
			IconCache=null;
			
			//掌握度
			if ((thisKnowInfo.forgetLevel == 1) || (thisKnowInfo.forgetLevel == 2)) {
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_2";
				generaList[i].strengSlider.value = 0.5f;
			}else if ((thisKnowInfo.forgetLevel == 3) || (thisKnowInfo.forgetLevel == 4)) {
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_1";
				generaList[i].strengSlider.value = 1;
			}else{
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_2";
				generaList[i].strengSlider.value = 0.1f;
			}
			
			
			
			if (thisKnowInfo.errProblemNum != 0) {
				generaList[i].errorImage.enabled = true;
				generaList[i].errorNum.enabled = true;
				generaList[i].errorNum.text = string.Empty + thisKnowInfo.errProblemNum;
				
				// The point matching maxErrNum gets the full 750 by 20 bar, with its number at
				// -760, 10 units past the bar's end.
				if (thisKnowInfo.errProblemNum == maxErrNum) {				
					generaList[i].errorNum.transform.localPosition = new Vector3(-760, 0, 0);
					generaList[i].errorImage.SetDimensions(750, 20);
				}else {		
					// Worked example: size 187.5 and 1 error give a 187-unit bar. Bars are never
					// drawn shorter than 40, so the number stays readable.
					float length = size * thisKnowInfo.errProblemNum;				
					if (length < 40) {
						length = 40;
					}
					
					// The number sits at the bar's end, so it moves with the bar's length.
					generaList[i].errorNum.transform.localPosition = new Vector3(-length, 0, 0);						
					generaList[i].errorImage.SetDimensions((int)length, 20);					
				}				
				
			}else {
				generaList[i].errorImage.enabled = false;
				generaList[i].errorNum.enabled = false;
			}
			
			string name = thisKnowInfo.title;
			// Removes the literal two-character sequence backslash-n from the title instead of
			// treating it as a line break.
			if (name.Contains("\\n")) {
				name = name.Replace("\\n", string.Empty);
			}
			generaList[i].knowName.text = name;	
			generaList[i].knowName.MakePixelPerfect();
		}
	}
	
	
	private void OnClickListener()
	{
		for(int i=0;i<statisList.Count;i++)
		{
			UIEventListener.Get(statisList[i].startBtn.gameObject).onClick+=StartUnitOnClick;
		}
	}
	
	/// <summary>
	/// Parses the button's parent name as the unit index. The chosen unit and the unit-test mode
	/// are set on AnswerManager before the DoAnswer scene loads.
	/// </summary>
	private void StartUnitOnClick(GameObject go){
		
		int i = int.Parse(go.transform.parent.name);
		
		GameUIManger.getInstance().LastUnit = true;
		AnswerManager.unitMeta = unitMeta[i];
		AnswerManager.curr = CurrentWindow.UNITTEST;
		GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
		Application.LoadLevel("DoAnswer");
	}

	
	
	/* ------------- 知识地图 -------------- */
	public void getKnowledgeData()
	{
		unitMeta = ShareData.getInstance().unitMetaModel;
		learnInfo = ShareData.getInstance().learnInfoModel;
		
		// Counts the points by walking each unit's metaData.
		for(int i=0;i<unitMeta.Length;i++)
		{
			for(int j=0;j<unitMeta[i].metaData.ToArray().Length;j++)
			{
				knowLength++;
			}
		}
		
		refreshStatistics();	

	}
	
	/// <summary>
	/// Fill amounts step down from full, each next sprite dropping by one share. With unDo 0.2,
	/// unComplete 0.3 and complete 0.4, the untested, unreached, reached and excellent sprites get
	/// 1, 0.8, 0.5 and 0.1.
	/// </summary>
	public void refreshDataMap()
	{
		if (learnInfo == null) {
			return ;
		}
				
		double p = 1;
		mapModel.wcsImage.fillAmount = (float)p;
		
		p = p - learnInfo.unDoPrecent;
		mapModel.wdbImage.fillAmount = (float)p;
		
		p = p - learnInfo.unCompletePrecent;
		mapModel.dbImage.fillAmount = (float)p;
		
		p = p - learnInfo.completePrecent;
		mapModel.yxImage.fillAmount = (float)p;
		
		// Percentages are scaled by 100 and rounded, so 0.126 shows as 13; the bracketed codes are
		// NGUI colour tags around the number.
		mapModel.wcsLabel.text = "未测试:[666666]"+ Mathf.RoundToInt((float)learnInfo.unDoPrecent * 100)+"%[-]";
		mapModel.yxLabel.text = "优秀:[666666]"+ Mathf.RoundToInt((float)learnInfo.greatPrecent * 100)+"%[-]";
		mapModel.dbLabel.text = "达标:[666666]"+ Mathf.RoundToInt((float)learnInfo.completePrecent * 100)+"%[-]";
		mapModel.wdbLabel.text = "未达标:[666666]"+ Mathf.RoundToInt((float)learnInfo.unCompletePrecent * 100)+"%[-]";
		mapModel.qbzsdLabel.text = string.Empty + learnInfo.totalCount;
		
		mapModel.wcsLabel.MakePixelPerfect();
		mapModel.yxLabel.MakePixelPerfect();
		mapModel.dbLabel.MakePixelPerfect();
		mapModel.wdbLabel.MakePixelPerfect();
		mapModel.qbzsdLabel.MakePixelPerfect();
	}
	
	
	
	public void refreshStatistics()
	{
		// Returns only when learn data is missing and unit rows exist; with no rows refreshDataMap
		// still runs and does its own null check.
		if (learnInfo == null && statisList.Count>0) {
			return ;
		}

		
		refreshDataMap();
		
		for(int i=0;i<statisList.Count;i++)
		{
			DataModel.UnitMetaAll tmpModel = statisList[i].unitModel;
			
			// Drops the first character of the unit title and prefixes the unit number, so row 2
			// becomes 第三单元.
			string name = tmpModel.title.Substring(1,tmpModel.title.Length-1);
			statisList[i].unitName.text = "第"+getChineseNumeral(i)+"单元\n"+name;
			statisList[i].unitName.MakePixelPerfect();
		}
	}
	
	
	/// <summary>
	/// Handles a server reply by type. Type 1 parses the JSON into MetaTaskBack, converts it with
	/// ToQuestModelBack and opens the task-finish page. Type 2 shows the reply text as an alert,
	/// type 0 shows Config.E_APP, and other types do nothing.
	/// </summary>
	private void OnSuccessUnitDetail(int _type,string _data)
	{
		if(_type == 1)
		{
			ShareData.getInstance().metaTaskBack = null;
			ShareData.getInstance().metaTaskBack = JsonMapper.ToObject<DataModel.MetaTaskBack>(_data);
			
			ShareData.getInstance().ToQuestModelBack();
			
			
			AnswerManager.curr = CurrentWindow.TASKFINISH;          //任务的完成页面
			Application.LoadLevel("DoAnswer");
		}
		if(_type == 2)
		{
			GameUIManger.getInstance().showAlert(true,_data,string.Empty,string.Empty,null);
		}
		if(_type == 0)
		{
			GameUIManger.getInstance().showAlert(true,Config.E_APP,string.Empty,string.Empty,null);
		}
	}
	
	public void refreshUIGrid()
	{
		// Asks the grid to lay out its children again on its next update.
		if (parentTrans != null) {
			parentTrans.GetComponent<UIGrid>().repositionNow = true; 
		}
	}
	
	/// <summary>
	/// Maps a zero-based index to the Chinese numeral one higher: 0 gives 一, 9 gives 十 and 18 gives
	/// 十九. Indexes above 18 give an empty string.
	/// </summary>
	private string getChineseNumeral(int i)
	{		
		if (i > 18) {
			return string.Empty;
		}
		
		string[] numerals = new string[]{"一", "二", "三", "四", "五", "六", "七", "八", "九", "十","十一","十二","十三","十四","十五","十六","十七","十八","十九"};
		return numerals[i];	
	}
	
	/// <summary>
	/// Maps 3 to 7 onto grades D, C, B, A and A+ wrapped in NGUI colour tags, with D to B in one
	/// colour and A and A+ in another; any other value gives an empty string.
	/// </summary>
	private string getImagePath(int _index)
	{
		string resultStr = string.Empty;
		switch(_index)
		{
		case 3:
			resultStr = "[ff9900]D[-]";
			break;
		case 4:
			resultStr = "[ff9900]C[-]";
			break;
		case 5:
			resultStr = "[ff9900]B[-]";
			break;
		case 6:
			resultStr = "[40b704]A[-]";
			break;
		case 7:
			resultStr = "[40b704]A+[-]";
			break;
		default:
			break;
		}
		
		return resultStr;
	}
	
	void Update()
	{
		// This runs every frame: without learn info, or with every point untested, the no-data
		// panel shows.
		if(learnInfo == null || Mathf.RoundToInt((float)learnInfo.unDoPrecent * 100) == 100)
		{
			// The panel is looked up by child name on every frame.
			gameObject.transform.FindChild("showStatistics").gameObject.SetActive(false);
			NoDateUI.SetActive(true);
		}
		else
		{
			gameObject.transform.FindChild("showStatistics").gameObject.SetActive(true);
			NoDateUI.SetActive(false);
		}

	}
}
