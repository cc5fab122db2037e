/*
 * Shows a learner's usage time from ShareData.staticTime. It draws per-day items for a selected
 * month, the learner's average, and a national average line that is tweened to its height. Start
 * and UpdateData run the same sequence. The month buttons redraw the items for the month whose
 * index is their object name.
 */
using UnityEngine;
using System.Collections;
using Hashtable = System.Collections.Hashtable;

public class KnowTime : MonoBehaviour {

	public Transform userAllLine;

	public UILabel userTime;
	public UILabel userAllTime;
	
	public ItemTime[] itemTime;
	
	public UIToggle[] monthBtn;
	
	public UIGrid showGrid;

	private DataModel.StaticTime staticTime;
	
	
	//继续学习页面
	
	public GameObject NoDateUI;
        
	
	void Start () {

		
		OnClickListener();                     // 开始监听所有的UIButton事件
		// showKnowTime loads staticTime, which must happen before curMonth is read on the next
		// line; with no time statistics loaded yet nothing is drawn.
		showKnowTime();                  // 绘制用户的时间
		if (staticTime != null) showDataTime(staticTime.curMonth); 
		showDataTimeLine();                 // 绘制用户的时间线
	}

	public void UpdateData()
	{
		showKnowTime();                  // 绘制用户的时间
		if (staticTime != null) showDataTime(staticTime.curMonth); 
		showDataTimeLine();                 // 绘制用户的时间线
		
	}

	void Update()
	{
		 // Hides the no-data panel on every frame.
		 NoDateUI.SetActive(false);  
	}
	
	private void OnClickListener()
	{
		for(int i=0;i<monthBtn.Length;i++)
		{
			UIEventListener.Get(monthBtn[i].gameObject).onClick += OnClickMonth;
		}
	}
	
	private void OnClickMonth(GameObject go)
	{
		// Each month toggle's object name must be its integer index into staticTime.log.
		int i = int.Parse(go.name);
		showMonthBtn(i);
		showDataTime(i);
	}


	public void showKnowTime()
	{
		staticTime = ShareData.getInstance().staticTime;
		if (staticTime == null)
		{
			return ;
		}

	}
	
	/// <summary>
	/// Shows one item per logged day of the month and hides the rest, so with 20 days and 31 items,
	/// items 20 to 30 are hidden. A null month log stops early and leaves the items as they were.
	/// </summary>
	private void showDataTime(int _month)
	{
		if (staticTime == null)
		{
			return ;
		}
		
		showMonthBtn(_month);
		
		
		// 是否全部显示         获得一个月的天数  2013  9 31
		for(int i=0;i< itemTime.Length;i++)
		{
			if (staticTime.log[_month] == null)
			{
				return ;
			}

			if(i < staticTime.log[_month].Length)
			{
				itemTime[i].gameObject.SetActive(true);
				itemTime[i].showItemTime(staticTime.log[_month][i]);
			}
			else{
				itemTime[i].gameObject.SetActive(false);	
			}
		}
		
	}
	
	
	
	private void showDataTimeLine()
	{
		if (staticTime == null)
		{
			return ;
		}
		
		userTime.text = string.Empty + staticTime.userAvg;
		userTime.MakePixelPerfect(); 
		
		userAllTime.text = "全国平均每天使用"+ staticTime.countryAvg +"分钟";           // 全国的平均时间线
		userAllTime.MakePixelPerfect();
		// CallBack is passed by name for the tween to call once it finishes after 0.7 seconds.
		GameUIManger.startTweenPositionY(userAllLine,0,staticTime.countryAvgHeight,0.7f,this,"CallBack");
	}


	private void CallBack()
	{
		Destroy(userAllLine.GetComponent<TweenHeight>());
	}



	private void showMonthBtn(int _index)
	{
		for(int i=0;i<monthBtn.Length;i++)
		{
			if (i == _index)
			{
				monthBtn[i].value = true;
				monthBtn[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
			}
			else
			{
				monthBtn[i].value = false;
				// Unselected labels take RGB 254, 130, 1 divided by 255, with alpha 255/255 = 1.
				monthBtn[i].transform.FindChild("Label").GetComponent<UILabel>().color = new Color(254,130,1,255)/255f;
			}
		}
		
		showGrid.repositionNow = true;
	}
	
	
	
}
