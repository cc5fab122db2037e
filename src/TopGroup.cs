/*
 * Wires every tab button to one click handler, but only the button named Toggle2 reacts. With a
 * network it shows tab window 1; without one it shows the no-network alert.
 */
using UnityEngine;
using Ixrora;

public class TopGroup : MonoBehaviour {
	public GameObject[] tabsBtn;
	public GameObject[] tabsWindow;
	
	private string NamePath = "Toggle1";
	public KnowledgeManager know;
	
	void Start () {
		OnClickListener();
	}
	
	void OnClickListener()
	{
		for(int i = 0 ; i < tabsBtn.Length; i ++)
		{
			UIEventListener.Get(tabsBtn[i]).onClick += new UIEventListener.VoidDelegate(TabsBtnOnClick);
		}
	}
	
	void TabsBtnOnClick(GameObject go)
	{
		if(go.name == "Toggle2")
		{
			//是否有网络状况
			if(testThread.networkstatus==testThread.NETWORKSTATUS.NONETWORK )
			{
				GameUIManger.getInstance().showAlert(true,Config.E_NO_NETWORK,string.Empty,string.Empty);
			}
			else
			{
				ShowStatistics();
			}
		}
	}
	//点积分按钮
	void ShowStatistics()
	{
		Debug.Log("获得数据");
		SetShowWindows(1);
	}
	
	private void SetShowWindows(int ID)
	{
		// Unchecks every toggle and hides every window before showing window ID. tabsBtn must be
		// at least as long as tabsWindow.
		for(int i = 0 ; i < tabsWindow.Length; i++)
		{
			tabsBtn[i].GetComponent<UIToggle>().value = false;
			tabsWindow[i].gameObject.SetActive(false);
		}
		tabsWindow[ID].gameObject.SetActive(true);
	}
}
