/*
 * Declares serializable groups of NGUI widget references with no behaviour of their own. A
 * component that holds one of these as a field lets the Unity inspector assign the widgets and
 * save them with the scene or prefab. Nothing here fills or checks the references, so any left
 * unassigned are null for whatever code reads them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModel;
/*知识本初始化*/

[System.Serializable]
public class KnowGroup {
	public UISprite titleBack;
	public UILabel titleName;

	public UILabel titlePage;

	public UnitObject unitTest;
	/// <summary>
	/// Starts as an empty list rather than null, so code can iterate it or add points even when
	/// nothing was saved into it.
	/// </summary>
	public List<KnowPoint> knowPoint = new List<KnowPoint>();
}
[System.Serializable]
public class KnowTabs {
	/// <summary>
	/// Nothing here ties the toggle's state to the sprite; the pair only groups the two references.
	/// </summary>
	public UIToggle toggle;

	public UISprite sprite;
}

/// <summary>
/// This top-level UIDisplay is a different type from the UIDisplay classes nested in PaperTitle and
/// TheTranscript; inside those classes the plain name means their own nested class.
/// </summary>
[System.Serializable]
public class UIDisplay {
	public UITexture BackIcon;					//知识点理解程度前景
	public UISprite SpinIcon;					//知识点待提升
	public UISprite AwardIcon;					//淡金色知识点已获得
	public UISprite LockIcon;					//深金色知识点已掌握

	public UISprite Texture_Back;				//文字知识点移动图层
	public GameObject PointName;				//知识点名称图层
	public UILabel PointLabel;					//知识点名称
	public UISprite IDSprite;					//知识点ID图层
	public UILabel UILableID;					//知识点ID		
	public UISprite Promp;						//知识点命题点图层
	public UILabel UIPrompLabel;				//知识点命题占题百分点数
}

[System.Serializable]
public class KnowLedgeWindows {
	public UIPanel MainWindows;

	public UITexture Texture_Title;			//知识本里知识卡片类部分是标题
	public UITexture Texture_Attained;		//知识本里知识卡片类部分里徽章 

	public UILabel Label_Title_Name;		//知识本里知识卡片类部分是标题文字
	public UILabel Label_Page_Name;			//知识本里知识卡片类部分是所在页数文字 
	public UILabel Lable_Challenge_Num;		//挑战数量
	public UILabel Lable_Wrong_Num;			//错误数量
	public UILabel Lable_Unlabeled_Num;		//待做数量
	public UISprite Sprite_Unlabeled;		//待做进度条
	public UISlider Slider_Forget;			//知识点剩余前景
	public UIButton Button_Close;			//知识本大关闭按钮
	public UIButton Button_KnowledgePoint_Contact;//知识本里知识卡片类部分是知识点按钮
	public UIButton Button_Review;			//复习按钮
	public UIButton Button_Challenge;		//挑战按钮
	public UIButton Button_Coach;			//技巧按钮
    /// <summary>
    /// Held as a GameObject rather than a UIButton like the other buttons, so code reaching it gets
    /// the object, not a button component.
    /// </summary>
    public GameObject Button_Browse;        //浏览按钮
	public GameObject Initial_GameObj;		//知识卡片总框架，初始
	public GameObject Forget_GameObj;		//知识卡片总框架，复习
	public GameObject ChallengeTips_GameObj;//知识卡片总框架，提示
	public GameObject Medallion_GameObj;	//知识卡片总框架，部分知识卡片没有章节标题所以做空物体占位
	public UITexture Medallion_Texture;		//知识卡片总框架，部分知识卡片没有章节标题所以做空物体占位
	public GameObject Silk_GameObj;			//知识卡片总框架，新增绸带
}

[System.Serializable]
public class TopicWindows
{
	public UIPanel MainWindows;				//题目知识点主窗口

	public UIButton Button_Close;			//题目知识点关闭按钮
	
	public UIButton Button_KnowledgePoint;	//作答界面知识点按钮

	public UITexture Texture_Title;			//知识本基础类里知识卡片类部分是标题
	public UITexture Texture_Attained;		//知识本基础类里知识卡片类部分里徽章

	public UILabel Lable_Title_Name;		//知识本基础类知识卡片类部分是标题文字

	/// <summary>
	/// One entry per knowledge point card; its length is whatever was set in the inspector, since
	/// no code here sizes it.
	/// </summary>
	public KnowledgePointContact[] KnowledgePoint_Contact;

	// 知识点描述卡片背景
	[System.Serializable]
	public class KnowledgePointContact
	{
		public GameObject Main_KnwledgePoint;	//知识点
		public UILabel Knwledge_Title_Name;		//知识点标题
		public UITexture Knwledge_Title;		//知识点图片
		public UITexture Knwledge_Attained;		//知识点徽章
	}
}
