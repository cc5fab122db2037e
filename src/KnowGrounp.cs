/*
 * Switches a set of tab windows when one of the tabsBtn buttons is clicked, and records the page
 * in GameUIManger.lastPage. Clicks arrive through NGUI listeners added in Start and are routed by
 * the button's name, Toggle1 to Toggle3; NamePath remembers the current tab, so clicking it again
 * does nothing. On the object named parentGroup the windows change at once; elsewhere a coroutine
 * changes them after 0.1 seconds. showTabsWindow(int) lets other code select a tab and sets the
 * UIToggle states to match.
 */
using UnityEngine;
using System.Collections;

public class KnowGrounp : MonoBehaviour 
{
	public GameObject[] tabsBtn;
	public GameObject[] tabsWindow;
	public KnowledgeManager know;
	
	/// <summary>
	/// Starts as Toggle1, so a first click on Toggle1 is ignored.
	/// </summary>
	private string NamePath = "Toggle1";

	void Start () 
	{
		OnClickListener();
	}
	
	private void OnClickListener()
	{
		for(int i = 0;i < tabsBtn.Length;i++)
		{
			UIEventListener.Get(tabsBtn[i]).onClick += TabsBtnOnClick;
		}
	}
	
	private void TabsBtnOnClick(GameObject go)
	{
		showTabsWindow(go.name);
	}
	
	
	//监听选择按钮
	private void showTabsWindow(string _name)
	{
		if(NamePath.Equals(_name))
		{
			return;
		}
		switch (_name) 
		{
			case "Toggle1" :
			NamePath = _name;
			if(gameObject.name.Equals("parentGroup"))
			{
				tabsWindow[0].SetActive(true);
				tabsWindow[1].SetActive(false);
				tabsWindow[2].SetActive(false);
				GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.HAILISHUXUE;
			}else
			{
				// Away from parentGroup, only an object named topGroup records lastPage, and only
				// after the delay.
				StartCoroutine(this.Toggle1(0.1f));
			}
			break;
			
			case "Toggle2" :
			NamePath = _name;
			if(gameObject.name.Equals("parentGroup"))
			{
				tabsWindow[0].SetActive(false);
				tabsWindow[1].SetActive(true);
				tabsWindow[2].SetActive(false);
				
				GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.XUEXIPINGGU;
			}else
			{
				StartCoroutine(this.Toggle2(0.1f));
			}
			break;
			
			
			case "Toggle3" :
			NamePath = _name;
			if(gameObject.name.Equals("parentGroup"))
			{
				tabsWindow[0].SetActive(false);
				tabsWindow[1].SetActive(false);
				tabsWindow[2].SetActive(true);
				GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.XUEXIPINGGU;
			}else
			{
				StartCoroutine(this.Toggle3(0.1f));
			}
			break;
			
			default : 
			break;
		}
	}

	public IEnumerator Toggle1(float Time)
	{
		yield return new WaitForSeconds(Time);
		tabsWindow[0].SetActive(true);
		tabsWindow[1].SetActive(false);
		
		if(gameObject.name == "topGroup")
	    {
			GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.HAILISHUXUE;
		}
	}
	
	public IEnumerator Toggle2(float Time)
	{
		yield return new WaitForSeconds(Time);
		tabsWindow[0].SetActive(false);
		tabsWindow[1].SetActive(true);
		
		if(gameObject.name == "topGroup")
	    {
			GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.XUEXIPINGGU;
		}
	}
	
	public IEnumerator Toggle3(float Time)
	{
		yield return new WaitForSeconds(Time);
		tabsWindow[0].SetActive(false);
		tabsWindow[1].SetActive(false);
		if(gameObject.name == "topGroup")
	    {
			GameUIManger.getInstance().lastPage =  GameUIManger.LastWindow.XUEXIPINGGU;
		}
	}
	
	public void showTabsWindow(int _index)
	{
		if(_index == 0)
		{
			// Setting NamePath keeps a later click on the same tab from running the switch again.
			NamePath = "Toggle1";
			tabsWindow[0].SetActive(true);
			tabsWindow[1].SetActive(false);
			// The try lets this index work when only two windows are assigned, because the index
			// error is swallowed.
			try{
		   tabsWindow[2].SetActive(false);}catch{}
	    }
		else if(_index == 1)
		{
			NamePath = "Toggle2";
			tabsWindow[0].SetActive(false);
			tabsWindow[1].SetActive(true);
			tabsWindow[2].SetActive(false);
		}else if(_index == 2)
		{ 
			NamePath = "Toggle3";
			tabsWindow[0].SetActive(false);
			tabsWindow[1].SetActive(false);
			tabsWindow[2].SetActive(true);
		}
		// Only the button at _index ends up checked; an index outside 0 to 2 changes no window and
		// unchecks every button.
		for(int i = 0;i < tabsBtn.Length;i++)
		{
			if(i == _index)
			{
				tabsBtn[i].GetComponent<UIToggle>().value = true;
			}else{
				tabsBtn[i].GetComponent<UIToggle>().value = false;
			}
		}
	}

}
