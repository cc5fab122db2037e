/*
 * Runs the knowledge map screen. Start reads the logged-in user and their current book, and on the
 * first pass with a book it may check the server for a newer book version. It then opens the
 * textbook picker or builds the map. Building parses the unit data into ShareData, clones one
 * ItemGroup prefab per unit, stacks the groups vertically and refreshes point states, the page
 * slider and the page label. Dragging the slider turns its value into a page, saves it through
 * DataApi and animates the points whose begin page lies between the old and new page. Static UID,
 * BookID and meta are read by Statistical and by the wrong-answer tips window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Ixrora;

public class KnowledgeManager : MonoBehaviour
{
	/// <summary>
	/// Cleared after the first update check, so later Start calls skip Detection and load the map
	/// directly. Being static, it keeps its value across scene reloads.
	/// </summary>
	public static bool Landing=true;
	/// <summary>
	/// Set in Start to the most recently started instance; other windows use it to reach this
	/// screen's objects.
	/// </summary>
	public static KnowledgeManager EselfClass;
	public GameObject versionSelection;
	public UILabel BookNameLabel;
	public UIEventListener cleanData;
	public UISprite punchNumber;
	public UISlider SwitchFunction;
	public GameObject funcitionBtn;
	public UISlider ChangePage;
	public UILabel bookPage;
	public GameObject changeBtn;
	public GameObject StartChallenge;
	public GameObject Background;
	private bool IsChange=false;
	
	#region knowledge val
	
	/// <summary>
	/// Page last computed from the slider; both drag handlers write it.
	/// </summary>
	public int page =0;
	public Transform knowParent;
	public GameObject knowChild;
	public KnowGrounp knowGrounp;
	public UserInfo userInfo;
	/// <summary>
	/// The same array is stored as ShareData.unitMetaModel, whose last entry's endpage serves as
	/// the book's page count for the slider.
	/// </summary>
	public DataModel.UnitMetaAll[] unitMeta;
	private ItemGroup itemGroup;
	public List<ItemGroup> itemGroupList = new List<ItemGroup>();
	
	[HideInInspector]
	public int Know_ID = 0;
	/// <summary>
	/// Points walked by the slider animation and by the forward and rewind passes, in list order;
	/// UpdateKnowPoint empties it before refreshing the groups.
	/// </summary>
	public List<KnowPoint> animationKnowPoint = new List<KnowPoint>();
	
	/// <summary>
	/// Handed to the challenge button when the wrong-answer tips window closes.
	/// </summary>
	public static DataModel.Meta meta; 
	
	public TextAsset textAsset;
	public GameObject BrowseQuestionGroup;
	
	#endregion
	#region 变量
	//User ID*
	public static int UID= -1;
	//Book ID*
	public static int BookID= -1;
	//Version ID*
	public static int VersionID= -1;
	//Data*
	public static String HomeData=String.Empty;
	//指定当前知识点*
	public int Current=0;
	
	/// <summary>
	/// Page under the slider during a drag. At drag end it is compared with Current to choose
	/// forward or backward animation, and then it becomes Current.
	/// </summary>
	public int DragCurrent=0;
	
	/// <summary>
	/// Running delay for staggered state changes: each point changed adds 0.05 s. It is reset on
	/// every drag step and after each animation pass.
	/// </summary>
	private float _time=0;
	
	/// <summary>
	/// The version button and settings handlers are added with +=. The drag handlers are assigned
	/// with =, which replaces any earlier handler.
	/// </summary>
	void OnClickRegist () 
	{
		UIEventListener.Get(versionSelection).onClick +=new UIEventListener.VoidDelegate(VersionCaseClick);
		UIEventListener.Get(funcitionBtn).onPress+=new UIEventListener.BoolDelegate(FuncitionBtnOnClick);
		UIEventListener.Get(changeBtn).onDrag=new UIEventListener.VectorDelegate(ChangeBtnonDragOver);
		UIEventListener.Get(changeBtn).onDragEnd=new UIEventListener.VoidDelegate(ChangeBtnonDragOverEnd);
		UIEventListener.Get(cleanData.gameObject).onClick+=new UIEventListener.VoidDelegate(SetBtnOnClick);
	}
	void ChangeBtnonDragOverEnd(GameObject go)
	{
		// Scales the slider value by the last unit's end page: value 0.25 with endpage "200" gives
		// page 50. The cast truncates, so 0.999 gives 199.
		page = (int)(ChangePage.value*int.Parse(ShareData.getInstance().unitMetaModel[ShareData.getInstance().unitMetaModel.Length-1].endpage));
		
		// A drag below the stored page hides points. A drag to the same page or beyond reveals
		// them according to their level.
		if(DragCurrent<Current)
		{
			KnowPointAnimation(Current,DragCurrent,false);
		}
		else if(DragCurrent>=Current)
		{
			KnowPointAnimation(Current,DragCurrent,true);
		}
		
		// ChangePage also runs on every drag step; this call stores the value recomputed at
		// release.
		DataApi. getInstance().ChangePage(UID , BookID ,page);
		
	}
	
	/// <summary>
	/// Runs on each drag movement. It recomputes the page, records it as DragCurrent, clears the
	/// delay counter, saves the page and updates the label; delta is not read.
	/// </summary>
	void ChangeBtnonDragOver(GameObject go, Vector2 delta)
	{
		page = (int)(ChangePage.value*int.Parse(ShareData.getInstance().unitMetaModel[ShareData.getInstance().unitMetaModel.Length-1].endpage));
		DragCurrent=page;
		_time=0;
		DataApi. getInstance().ChangePage(UID , BookID ,page);
		// NGUI colour and bold tags wrap the page number.
		bookPage.text="[999999]学到[-] [333333][b]"+page+"[/b][-] [999999]页[-]";
		
	}
	
	
	void Start () 
	{
		// The question browser group is shown only when Config.test is 1.
		if (BrowseQuestionGroup!=null) {
			if(Config.test==1)
			{
				BrowseQuestionGroup.SetActive(true);
			}
			else
			{
				BrowseQuestionGroup.SetActive(false);
			}
		}

		// The loading indicator stays up until LoadBookKnowPoint hides it.
		GameUIManger.getInstance().showLoading(true,"请稍等...");
		EselfClass = this;
		OnClickRegist ();
		
		#region 代码
		// UID keeps its previous value (initially -1) when the login model has no uid.
		if(!String.IsNullOrEmpty(ShareData.getInstance().UesrInfoLoginModel.uid))
			UID= Int32.Parse(ShareData.getInstance().UesrInfoLoginModel.uid);
		//BookID  书ID
		BookID = DataApi.getInstance().CurBooksid(UID);

		Debug.Log("当前的书本ID"+BookID);
		
		// Only the first Start with a selected book runs the update check, which continues loading
		// on its own, hence the early return. Without a book, or on later Starts, the map loads
		// directly.
		if(BookID > 0)
		{
			//当前书本的版本
			VersionID = DataApi.getInstance().CurBooksversion(UID,BookID);
			
			if (Landing) {
				StartCoroutine(Detection());
				Landing=false;
				return;
			}
			
		}
		StartCoroutine(LoadBookKnowPoint());
		#endregion
		
		
	}
	/// <summary>
	/// Builds the book-info URL from Config.test: 1 and 0 give different type parameters, and other
	/// values leave the URL empty. On a request error the map loads as it is.
	/// </summary>
	IEnumerator Detection()
	{
		//版本更新的检测
		string url=String.Empty;
		if(Config.test==1)
		{
			url = Config.ServerUrl + "/index.php?r=bookinfo/info&type=t" ;
		}
		else if(Config.test==0)
		{
			url = Config.ServerUrl + "/index.php?r=bookinfo/info&type=o" ;
		}
		WWW www = new WWW(url);
		yield return www;
		if(!String.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			StartCoroutine(LoadBookKnowPoint());
		}
		else if(www.isDone)
		{
			Debug.Log(www.text);
			JsonData jd = JsonMapper.ToObject(www.text);
			// A reply without a "data" field (a failure status) still reaches ParsingData, which
			// then loads the map as on a network error.
			ParsingData((int)jd["result"],jd.ContainsKey("data")?jd["data"].ToJson():null,1);
		}
	}
	/// <summary>
	/// Callback from DataApi.GetBookUpdate. When Updatetips is true, the version picker opens
	/// instead of the map. Otherwise a nonzero newV is recorded for the current book through
	/// Newbook before the map loads.
	/// </summary>
	void OnScreen(bool Updatetips , int newV)
	{
		if(Updatetips)
		{
			JLSelectVersion.Bool_BookEnt=false;
			Windwos_Popup_Version (true);
		}
		else
		{
			int bookid = DataApi.getInstance().CurBooksid(UID);
			if(newV!=0)
			{
				DataApi.getInstance().Newbook(UID,bookid,newV);
			}
			StartCoroutine(LoadBookKnowPoint());
		}
		
	}
	/// <summary>
	/// A result of 1 parses the server's book list. If the list contains the current book, that
	/// book's nversion goes to GetBookUpdate; any other result, or no match, loads the map.
	/// </summary>
	public void ParsingData( int _type, string _data ,int netstart)
	{
		if(_type==1)
		{
			DataModel.BookCaseInfo[] BookInfo  = JsonMapper.ToObject<DataModel.BookCaseInfo[]>(_data);
			int bookid = DataApi.getInstance().CurBooksid(UID);
			foreach(DataModel.BookCaseInfo item in BookInfo)
			{
				if(int.Parse(item.booksid)==bookid)
				{
					StartCoroutine(DataApi.getInstance().GetBookUpdate(bookid,int.Parse(item.nversion),OnScreen));
					return;
				}
			}
			StartCoroutine(LoadBookKnowPoint());
		}
		else
		{
			StartCoroutine(LoadBookKnowPoint());
		}
		
	}
	
	
	IEnumerator LoadBookKnowPoint()
	{
		// Yields once before hiding the loader and building the map.
		yield return new WaitForSeconds(0f);
		GameUIManger.getInstance().showLoading(false,String.Empty);
		
		Get_HAILISHUXUE();
	}
	
	void Get_HAILISHUXUE()
	{
		// Marks the map as the last window, which WipeOut also sets before leaving for DoAnswer.
		GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;

		InitBookData();
		
	}
	//*
	public void InitBookData()
	{
		Debug.Log("BookIDBookIDBookID"+BookID);
		// No selected book, or no folder for it per Config.hasBookDir, opens the picker with
		// Bool_BookEnt false. Otherwise Bool_BookEnt true enables VersionCaseClick and the map is
		// built.
		if(BookID<=0)
		{
			//没有选过书
			JLSelectVersion.Bool_BookEnt=false;
			Windwos_Popup_Version (true);
			Debug.Log("没有选过书");
		}
		else
		{
			//判断这本书文件下是否存在
			
			//没有下载过这本书
			if(!Config.hasBookDir(BookID))
			{
				JLSelectVersion.Bool_BookEnt=false;
				Windwos_Popup_Version (true);
				return;
			}
			else
			{
				//第二个参数确认这本书已经有了
				JLSelectVersion.Bool_BookEnt=true;
				getKnowledgeData(); 
				Debug.Log("选过书");
			}
		}
	}
	
	//打开改变版本窗口
	public void VersionCaseClick(GameObject go)
	{
		// Ignored until a book is loaded and while BookClass.entdownbook is set. The handler
		// removes itself, and GetTheMessage re-adds it after one second, so repeated clicks during
		// the slide do nothing.
		if(JLSelectVersion.Bool_BookEnt ==true)
		{
			if(BookClass.entdownbook==true){return;}
			else
			{
				Windwos_Popup_Version(false);
				UIEventListener.Get(versionSelection).onClick -=new UIEventListener.VoidDelegate(VersionCaseClick);
				StartCoroutine(GetTheMessage());
			}
		}
	}
	IEnumerator GetTheMessage()
	{
		yield return new WaitForSeconds(1f); 
		UIEventListener.Get(versionSelection).onClick +=new UIEventListener.VoidDelegate(VersionCaseClick);
	}
	
	/// <summary>
	/// Flips on every Windwos_Popup_Version call. When true, this panel tweens to x 1790 and the
	/// version picker is shown. When false, the reverse tweens run and a callback then hides the
	/// picker.
	/// </summary>
	public bool version=true;
	
	//打开教材页面*
	public void Windwos_Popup_Version(bool load=true)
	{
		
		if(version)
		{
			TweenPosition.Begin (this.gameObject, 1f, new Vector3(1790, 0, 0));
			GameUIManger.instance.showVersionsCaseObj(version,1);
		}
		else
		{
			GameUIManger.startTweenPositionX(this.gameObject,1790,0,0.8f);
			
			// load only matters on this path: PostionCallBackLoad also loads the StartPage scene
			// and drops unitMeta, while PostionCallBack only hides the picker.
			if(load)
			{
				GameUIManger.startTweenPositionX(GameUIManger.instance.VersionsObj,-258,-2048,0.8f,this,"PostionCallBackLoad");
			}
			else
			{
				GameUIManger.startTweenPositionX(GameUIManger.instance.VersionsObj,-258,-2048,0.8f,this,"PostionCallBack");
			}
		}
		
		version = !version;
	}
	
	void PostionCallBackLoad()
	{
		Application.LoadLevel("StartPage");
		unitMeta = null;
		Version();
	}
	
	void PostionCallBack()
	{
		Version();
	}
	
	void Version()
	{
		GameUIManger.instance.showVersionsCaseObj(false,1);
	}
	
	//获取知识图谱数据*
	private void getKnowledgeData()
	{
		// A preset HomeData is used once in place of the DataApi.Home query. It is then cleared,
		// so the next build queries again.
		if(HomeData!=String.Empty)
		{
			GetKnowListData(HomeData);
		}
		else
		{
			GetKnowListData(DataApi.getInstance().Home( UID,BookID ));
		}
		HomeData=String.Empty;
	}
	
	/// <summary>
	/// Replaces the user education model and stores the parsed units in ShareData before anything
	/// else. CreatKnowledgeWindow ends in UpdateKnowPoint, which reads the last unit's endpage from
	/// there.
	/// </summary>
	private void GetKnowListData( string _data )
	{
		ShareData.getInstance().userEduModel = new DataModel.UserEduInfo();
		unitMeta = JsonMapper.ToObject<DataModel.UnitMetaAll[]>(_data);
		
		ShareData.getInstance().unitMetaModel = unitMeta;
		ShareData.getInstance().userEduModel.curpage = DataApi.getInstance().ShowPage(UID,BookID);
		
		Current = ShareData.getInstance().userEduModel.curpage;
		CreatKnowledgeWindow ();
		StartCoroutine(DataApi.getInstance().GetBookName(BookID,BookNameLabel));
	}
	
	//创建知识地图*
	private void CreatKnowledgeWindow()
	{
		// Groups are created in unit order, so itemGroupList[i] matches unitMeta[i], which
		// RefreshKnowledgeWindow relies on.
		for(int i = 0 ; i < unitMeta.Length; i ++)
		{
			AddItemGrounp(i);
		}
		UpdateKnowPoint();
	}
	
	void FuncitionBtnOnClick(GameObject go,bool isPress)
	{
		// Acts on release only. It toggles knowChild and moves the switch slider to 0 or 1 to
		// match.
		if(isPress) return;
		
		if(knowChild.activeSelf == true)
		{
			SwitchFunction.value = 0;
			knowChild.SetActive(false);
		}
		else
		{
			SwitchFunction.value = 1;
			knowChild.SetActive(true);
		}
	}
	void SetBtnOnClick(GameObject go)
	{
		// Settings open only when a network is available; otherwise the no-network alert is shown.
		if(testThread.networkstatus==testThread.NETWORKSTATUS.NONETWORK )
		{
			GameUIManger.getInstance().showAlert(true,Config.E_NO_NETWORK,string.Empty,string.Empty);
		}
		else
		{
			GameUIManger.getInstance().showSetting(true);
		}
	}
	//刷新知识地图
	private void RefreshKnowledgeWindow()
	{
		if(unitMeta==null&&itemGroupList.Count>0){return;}
		// Reinitializes each created group from its unit. Each group gets as many metas as it has
		// point objects, taken in order from that unit's metaData.
		for(int i = 0 ; i < itemGroupList.Count; i ++)
		{
			DataModel.UnitMetaAll unitMon= unitMeta[i];
			itemGroupList[i].InitItemGroup(unitMon);
			itemGroupList[i].DisplayKnowPoint(true);
			DataModel.Meta[] metas = new DataModel.Meta[ itemGroupList[i].knowPoint.Count];
			
			for(int n = 0 ; n < itemGroupList[i].knowPoint.Count; n ++)
			{
				metas[n]=new DataModel.Meta();
				metas[n]=unitMeta[i].metaData[n];
			}
			itemGroupList[i].SetKnowPointData(metas);
		}
	}
	
	//刷新用户信息*
	public void refreshUserInfo(DataModel.UesrInfoLogin model)
	{
		if(model == null) return;
		
		if(userInfo != null)
		{
			userInfo.RefreshUserInfo(model);
		}
		StartCoroutine(DataApi.getInstance().GetBookName(BookID,BookNameLabel));
		
	}
	
	//增加一个组的克隆*
	private void AddItemGrounp( int _index)
	{
		// Loads the group prefab from Resources, names it ItemGrounp plus the index, and parents
		// it under knowParent at unit scale.
		GameObject temp = Instantiate(Resources.Load("Prefabs/ItemPoint/ItemGroup")) as GameObject;
		
		temp.name = "ItemGrounp" + _index;
		
		temp.transform.parent = knowParent;
		// KnowledgeH recomputes every unit's offset on each call; only entry _index is used here.
		temp.transform.localPosition = new Vector3( 0, KnowledgeH(unitMeta,-300)[_index] ,0);
		temp.transform.localScale = Vector3.one;
		
		if(temp.GetComponent<ItemGroup>())
		{
			itemGroup = temp.GetComponent<ItemGroup>();
			
		}
		
		// Creates one point per meta entry of the unit, passing this manager and both indices.
		for(int i =0; i < unitMeta[_index].metaData.ToArray().Length ;i ++)
		{	
			if(itemGroup!=null)
			{
				itemGroup.CreateItemPoint(this,i,_index);
			}
		}
		
		itemGroupList.Add(itemGroup);
		
	}
	//知识点前向动画*
	public void ForwardKnowPointAnimation()
	{
		if(animationKnowPoint.Count<=0)return;
		
		for(int i = 0 ; i  <  animationKnowPoint.Count ; i ++)
		{
			// Point i gets delay argument i+1, so three points receive 1, 2 and 3, and earlier
			// entries come first.
			animationKnowPoint[i].SetAnimationDelayTime(i+1);
			
			animationKnowPoint[i].Set_Animation_Size();
		}
	}
	
	/// <summary>
	/// Applies the state after TIME seconds so KnowPointAnimation can stagger the changes.
	/// </summary>
	IEnumerator KnowStateEnumIE(KnowPoint _konwpoint , StateEnum _enum,float TIME)
	{
		yield return new WaitForSeconds(TIME); 
		_konwpoint.SetStateEnum(_enum);
	}
	
	public void KnowPointAnimation(int _start,int _end,bool forward)
	{		
		// Sets the slider from the saved page divided by the last end page: page 50 of 200 gives
		// 0.25.
		ChangePage.value=(DataApi.getInstance().ShowPage(UID,BookID))/float.Parse( ShareData.getInstance().unitMetaModel[ShareData.getInstance().unitMetaModel.Length-1].endpage);
		ShareData.getInstance().userEduModel.curpage = DataApi.getInstance().ShowPage(UID,BookID);
		
		
		if(forward)
		{
			
			for(int i = 0 ; i  <  animationKnowPoint.Count ; i ++)
			{
				// Forward pass: points whose begin page lies in [_start, _end] get a state from
				// their level, 0 to 4; other levels are left alone. Example: from page 10 to 30,
				// points beginning at 12 and 25 change at 0.05 s and 0.10 s.
				if(_start<=int.Parse(animationKnowPoint[i].meta.beginpage)&&int.Parse(animationKnowPoint[i].meta.beginpage)<=_end)
				{
					_time+=0.05f;	
					if(animationKnowPoint[i].meta.level==0)
					{
						StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum.unstudied,_time));
					}
					else if(animationKnowPoint[i].meta.level==1)
					{
						StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum.DefaultKnowledge,_time));
					}
					else if (animationKnowPoint[i].meta.level==2)
					{
						StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum.EmptyKnowledge,_time));
					}
					else if(animationKnowPoint[i].meta.level==3)
					{
						StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum._Uptostandard,_time));
					}
					else if(animationKnowPoint[i].meta.level==4)
					{
						StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum._5Starstandard,_time));
					}
				}
				else
				{}
			}
		}
		else
		{
			// Backward pass: walks from the list's end and hides points whose begin page lies in
			// [_end, _start], so the last points vanish first.
			for(int i = animationKnowPoint.Count-1 ; i  >=  0 ; i --)
			{
				if(_start>=int.Parse(animationKnowPoint[i].meta.beginpage)&&int.Parse(animationKnowPoint[i].meta.beginpage)>=_end)
				{
					_time+=0.05f;	
					StartCoroutine(KnowStateEnumIE(animationKnowPoint[i] ,StateEnum.Invisible,_time));
				}
				else
				{}
			}
		}
		// Resets the delay and adopts DragCurrent as Current for the next drag comparison.
		_time=0;
		bookPage.text="[999999]学到[-] [333333][b]"+DataApi.getInstance().ShowPage(UID,BookID)+"[/b][-] [999999]页[-]";
		Current=DragCurrent;
	}
	
	//知识点后向动画*
	public void RewindKnowPoinAnimation()
	{
		if(animationKnowPoint.Count<=0)return;
		for(int i = animationKnowPoint.Count-1 ; i  >= 0 ; i --)
		{
			// Mirror of the forward pass: the last point gets delay 1 and the first gets Count.
			animationKnowPoint[i].SetAnimationDelayTime(animationKnowPoint.Count-i);
			
			animationKnowPoint[i].Set_Animation_Size();
		}
	}
	
	//得到知识点ID*
	public int getKnowledgeId(string _name)
	{
		// Returns the number after the first 't': "Point12" gives 12. With no 't', IndexOf returns
		// -1 and the whole name is parsed.
		return int.Parse(_name.Substring(_name.IndexOf("t")+1));
	}
	//得到GROUP ID*
	public int geitemGroupId(string _name)
	{
		// Returns the number before the first 'P': "3Point5" gives 3. With no 'P', Substring(0,
		// -1) throws.
		return int.Parse(_name.Substring(0,_name.IndexOf("P")));
	}
	
	//更新知识点状态*
	public void UpdateKnowPoint()
	{
		// Full refresh. It syncs the slider and curpage from the saved page, clears the animation
		// list, reinitializes the groups, replays the forward animation, and refreshes user info
		// and the page label.
		ChangePage.value=(DataApi.getInstance().ShowPage(UID,BookID))/float.Parse( ShareData.getInstance().unitMetaModel[ShareData.getInstance().unitMetaModel.Length-1].endpage);
		ShareData.getInstance().userEduModel.curpage = DataApi.getInstance().ShowPage(UID,BookID);
		
		Know_ID=0;
		animationKnowPoint.Clear();
		RefreshKnowledgeWindow();
		ForwardKnowPointAnimation();
		refreshUserInfo(ShareData.getInstance().UesrInfoLoginModel);
		bookPage.text="[999999]学到[-] [333333][b]"+DataApi.getInstance().ShowPage(UID,BookID)+"[/b][-] [999999]页[-]";
		
	}
	
	//计算知识图谱数组Y的位置*
	public int[] KnowledgeH(DataModel.UnitMetaAll[] model ,int h)
	{
		// Each unit starts at rows*h plus -100 per unit index, then adds one row per 7 points plus
		// one. With h -300 and units of 10 and 3 points, unit 0 sits at 0 and unit 1 at 2*-300 -
		// 100 = -700. An exception stops the filling and leaves later entries at 0.
		int[] temp = new int[model.Length];
		try{
			int rows=0;
			for(int i = 0 ; i < model.Length; i ++)
			{
				temp[i] = ( rows*h +( (i*-100)));
				rows+=model[i].metaData.ToArray().Length/7+1;
			}}
		catch{
		}
		return temp;
	}
	
	public void ScoreObjOnClick (GameObject go)
	{
		Application.LoadLevel("RankPage");
	}
	#endregion
}
