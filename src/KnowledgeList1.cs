/*
 * Drives a knowledge analysis page with a page slider and label and two pie charts drawn from
 * homeModel. It also has helpers that create point and unit-test items whose object names encode
 * their unit and item indexes. While the page button is held, Update shows a fixed page number.
 * Releasing the button calls setPageNumber, which reloads data, redraws the pies and sets the
 * slider and label from homeModel. The pie, item and page steps return early while homeModel is
 * null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class KnowledgeList1 : MonoBehaviour {

	//知识分析页面
	public UISlider ChangePage;  //循环选择页数用的滑块
	public UILabel bookPage;    // 循环选择页数
	public GameObject changeBtn;  //循环选择页数的按钮
	
	public Transform knowParent;     // 放置知识点的父类

	[System.Serializable]
	public class KnowGroup{					// 定义每页的内容
		public UISprite titleBack; 			// 标题背景
		public UILabel titleName; 			// 标题名称
		public UILabel titlePage; // 标题页
		
		public UnitTestInfo unitTest;
		
		public List<KnowPoint> knowPoint = new List<KnowPoint>();
	}
	
	[System.Serializable]
	public class KnowPoint{
		public UISprite pointBackIcon;
		public UILabel pointNumber;
		public UISprite pointLockIcon;
		public Transform pointTitleX;
		public UILabel pointTitleName;
		public UILabel pointTitleNum;
		public GameObject pointPrompt;        //第几关
		public UILabel pointPromptNum;
	}
	
	[System.Serializable]
	public class UnitTestInfo{
		public UISprite backIcon;
		public UILabel titleName;
	}
	
	[System.Serializable]
	public class UserInfo{
		public UISprite userIcon; 			// 用户图标
		public UILabel userName; 			// 用户姓名
		public UISprite userHint; 			// 用户等级
		public UILabel userMoney;			// 学习币数目
		public Transform spritePos;		// 宠物位置
	}
	
	[System.Serializable]
	public class LeftPie{				// 饼图 UI表示方法
		public UISprite image1;
		public UISprite image2;
		public UISprite image3; 			
		public UISprite image4;
		public UISprite image5;
		public UISprite image6;
		public UILabel label1;
		public UILabel label2;
		public UILabel label3; 			
		public UILabel label4;
		public UILabel label5;
		public UILabel label6;
		public UILabel number;			// 饼图中心数字
	}
	
	[System.Serializable]
	public class RightPie{				// 饼图 UI表示方法
		public UISprite image3;
		public UISprite image4;
		public UISprite image5;
		public UISprite image11;
		
		public UILabel label1;
		public UILabel label2;
		public UILabel label3; 			
		public UILabel label4;
		public UILabel label5;
		public UILabel label6;
	}
	
	/// <summary>
	/// True while the page button is pressed; Update checks it every frame.
	/// </summary>
	private bool IsChange;  // 页数按钮的判断
	
	private HomeModel homeModel;

	private int page;

	private int[] unitH;

	public List<KnowGroup> knowGrounp = new List<KnowGroup>();
	
	public LeftPie leftpie;
	public RightPie rightpie;
	
	public Transform showDetails0;      // 知识宠物组
	
	public Transform showDetails1;     // 小球组
	
	void Start () {		
		OnClickListener();
		getKnowledgeData();	
	}
    
	private void Update()
	{
		if (IsChange && ChangePage != null && bookPage != null)
		{
			// While the button is held, the label shows page 100 whatever homeModel holds.
			page = 100;
			bookPage.text = "[999999]学到[-] [333333][b]"+ page +"[/b][-] [999999]页[-]";
		}
	}
	
	
	// 按钮UI的事件加载
	private void OnClickListener()
	{
		UIEventListener.Get(changeBtn).onPress += ChangeBtnOnCLick;
	}
	
	public void getKnowledgeData()
	{
	}

	private void FuncitionBtnOnClick(GameObject go, bool isPress){

	}
	
	
	/// <summary>
	/// Pressing sets IsChange; releasing clears it and then calls setPageNumber.
	/// </summary>
	private void ChangeBtnOnCLick(GameObject go, bool isPress)
	{
		IsChange = isPress;
		if (isPress == false) {
			setPageNumber();
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Each pie sets its first sprite to full fill and subtracts one share for each following
	/// sprite. With untreated 0.1, NoUnderstandQuestion 0.2, NoReadQuestions 0.1, miscalculation
	/// 0.3 and NoRememberKnowledgeNum 0.1, images 1 to 6 get 1, 0.9, 0.7, 0.6, 0.3 and 0.2.
	/// </summary>
	public void refreshPieImage()
	{
		if (homeModel == null || leftpie == null) {
			return ;
		}
		
		//左饼
		float p = 1;
		leftpie.image1.fillAmount = p;
		
		p = p - homeModel.untreated_Percent;
		leftpie.image2.fillAmount = p;		
		
		p = p - homeModel.NoUnderstandQuestion_Percent;
		leftpie.image3.fillAmount = p;		
		
		p = p - homeModel.NoReadQuestions_Percent;
		leftpie.image4.fillAmount = p;	
		
		p = p - homeModel.miscalculation_Percent;
		leftpie.image5.fillAmount = p;		
		
		p = p - homeModel.NoRememberKnowledgeNum_Percent;
		leftpie.image6.fillAmount = p;
		
		leftpie.label6.text = "未分析错题- [ff0000]"+ homeModel.untreated+"[-]";
		leftpie.label5.text = "没理解知识点- [333333]"+ homeModel.NoKnowledgeNum+"[-]";
		leftpie.label4.text = "没记住知识点- [333333]"+ homeModel.NoRememberKnowledgeNum+"[-]";
		leftpie.label3.text = "计算错误- [333333]"+ homeModel.miscalculation+"[-]";
		leftpie.label2.text = "没认真读题- [333333]"+ homeModel.NoReadQuestions+"[-]";
		leftpie.label1.text = "不理解题意- [333333]"+ homeModel.NoUnderstandQuestion+"[-]";
		leftpie.number.text = string.Empty + homeModel.ErrProblem_Num;
		
		leftpie.label1.MakePixelPerfect();
		leftpie.label2.MakePixelPerfect();
		leftpie.label3.MakePixelPerfect();
		leftpie.label4.MakePixelPerfect();
		leftpie.label5.MakePixelPerfect();
		leftpie.label6.MakePixelPerfect();
		leftpie.number.MakePixelPerfect();
		
		//右饼
		float p2 = 1;
		rightpie.image3.fillAmount = p2;		
		
		p2 = p2 - homeModel.WeiDaBiaoNum_Percent;
		rightpie.image4.fillAmount = p2;		
		
		p2 = p2 - homeModel.DaBiaoNum_Percent;
		rightpie.image5.fillAmount = p2;		
		
		// Levels 1 to 5 pick sprites D to A+; any other level keeps the previous sprite.
		if (homeModel.LearningAssessment_Level == 1) {
			rightpie.image11.spriteName = "D";
		}else if (homeModel.LearningAssessment_Level == 2) {
			rightpie.image11.spriteName = "C";
		}else if (homeModel.LearningAssessment_Level == 3) {
			rightpie.image11.spriteName = "B";
		}else if (homeModel.LearningAssessment_Level == 4) {
			rightpie.image11.spriteName = "A";
		}else if (homeModel.LearningAssessment_Level == 5) {
			rightpie.image11.spriteName = "A+";
		}
		rightpie.image11.MakePixelPerfect();
		rightpie.label1.text = "未学习- [333333]"+ homeModel.WeiXueXiNum+"[-]";
		rightpie.label2.text = "未测试- [333333]"+ homeModel.WeiCeShiNum+"[-]";
		rightpie.label3.text = "未达标- [333333]"+ homeModel.WeiDaBiaoNum+"[-]";
		rightpie.label4.text = "达标- [333333]"+ homeModel.DaBiaoNum+"[-]";
		rightpie.label5.text = "优秀- [333333]"+ homeModel.YouXiuNum+"[-]";
		// WeiDaBiaoStr is shown as it stands, before a percent sign.
		rightpie.label6.text = "已测结果中\n[333333]"+ homeModel.WeiDaBiaoStr+"[-]%未达标";
		
		rightpie.label1.MakePixelPerfect();
		rightpie.label2.MakePixelPerfect();
		rightpie.label3.MakePixelPerfect();
		rightpie.label4.MakePixelPerfect();
		rightpie.label5.MakePixelPerfect();
		rightpie.label6.MakePixelPerfect();
	}
	
    // 制造创建知识点UI
	private KnowPoint AddItemPoint(Transform _parent, int itemIndex, int unitIndex)
	{
		if (homeModel == null)
		{
			return null;
		}
		GameObject itemPoint = GameObject.Instantiate(Resources.Load("Prefabs/ItemPoint/ItemPoint1")) as GameObject;
		itemPoint.name = unitIndex+"Point"+itemIndex;
		itemPoint.transform.parent = _parent;
		itemPoint.transform.localPosition = Vector3.zero;
		itemPoint.transform.localScale = Vector3.one;
		
		KnowPoint knowInfo = new KnowPoint();
		
		UISprite backIcon = itemPoint.transform.FindChild("backIcon").GetComponent<UISprite>();
		knowInfo.pointBackIcon = backIcon;
		
		UILabel number = itemPoint.transform.FindChild("number").GetComponent<UILabel>();
		knowInfo.pointNumber = number;
		
		UISprite lockIcon = itemPoint.transform.FindChild("strengthIcon").GetComponent<UISprite>();
		knowInfo.pointLockIcon = lockIcon;
		
		Transform titleX = itemPoint.transform.FindChild("pointName/Number").transform;
		knowInfo.pointTitleX = titleX;
		
		UILabel titleName = itemPoint.transform.FindChild("pointName/Label").GetComponent<UILabel>();
		knowInfo.pointTitleName = titleName;
		
		UILabel titleNum = itemPoint.transform.FindChild("pointName/Number/Label").GetComponent<UILabel>();
		knowInfo.pointTitleNum = titleNum;
		
		GameObject promptIcon = itemPoint.transform.FindChild("prompt").gameObject;
		knowInfo.pointPrompt = promptIcon;
		
		UILabel promptNum = itemPoint.transform.FindChild("prompt/Label").GetComponent<UILabel>();
		knowInfo.pointPromptNum = promptNum;
		
		UIEventListener.Get(itemPoint).onClick += OnClickItemPoint;
		return knowInfo;
	}
	
	private void OnClickItemPoint(GameObject go)
	{
	}
	
	/// <summary>
	/// Follows the same pattern with the UnitTest prefab; the name format lets OnClickUnitTest find
	/// the unit.
	/// </summary>
	private UnitTestInfo AddItemUnitTest(Transform _parent, int itemIndex, int unitIndex)
	{
		
		if (homeModel == null)
		{
			return null;
		}
		
		GameObject itemPoint = GameObject.Instantiate(Resources.Load("Prefabs/ItemPoint/UnitTest")) as GameObject;
		itemPoint.name = unitIndex+"Point"+itemIndex;
		itemPoint.transform.parent = _parent;
		itemPoint.transform.localPosition = Vector3.zero;
		itemPoint.transform.localScale = Vector3.one;
		
		UnitTestInfo unitInfo = new UnitTestInfo();
		
		UISprite backIcon = itemPoint.transform.FindChild("backIcon").GetComponent<UISprite>();
		unitInfo.backIcon = backIcon;
		
		UILabel title = itemPoint.transform.FindChild("Label").GetComponent<UILabel>();
		unitInfo.titleName = title;
		
		UIEventListener.Get(itemPoint).onClick += OnClickUnitTest;
		return unitInfo;
	}
	
	private void OnClickUnitTest(GameObject go)
	{
		// The listener sits on the item root, so go.name is the encoded name; its unit index picks
		// the entry in homeModel.unitModelArr whose task is started.
		int unitIndex = getUnitId(go.name);
		homeModel.unitModelArr[unitIndex].InitTask();
	}
	
	
    //设置当前页数---
	public void setPageNumber()
	{
		getKnowledgeData();
		refreshPieImage();
		if (homeModel == null)
		{
			return;
		}
		
		// The slider value is currentPage / 100, and the label repeats the page number.
		ChangePage.value = homeModel.currentPage / 100;
		bookPage.text = "[999999]学到[-] [333333][b]"+ homeModel.currentPage +"[/b][-] [999999]页[-]";
	}
	
	/// <summary>
	/// Reads the digits after the first "t": in 2Point5 the t is at position 5, so 5 is returned.
	/// </summary>
	private int getKnowledgeId(string _name){
		return  int.Parse(_name.Substring((_name.IndexOf("t") + 1)));
	}
	
	/// <summary>
	/// Reads the digits before the first "P": 2Point5 gives 2.
	/// </summary>
	private int getUnitId(string _name){
		return  int.Parse(_name.Substring(0,_name.IndexOf("P")));
	}
	
	/// <summary>
	/// Turns a left edge and width into a centre offset from x 1024: x 100 and width 200 give 100 +
	/// 100 - 1024 = -824. Odd widths round down when halved.
	/// </summary>
	public int getCenterX(int _x,int _w)
	{
		return _x+_w/2-1024;
	}
	/// <summary>
	/// Turns a top edge and height into a centre measured upward from 768: y 100 and height 200
	/// give 768 - 200 = 568.
	/// </summary>
	public int getCenterY(int _y,int _h)
	{
		return 768 - (_y+_h/2);
	}	
}
