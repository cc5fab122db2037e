using UnityEngine;

public class Alert : MonoBehaviour
{
	public UILabel AlertTitle;
	public UILabel AlertText;
	public UILabel iknowLabel;
	
	void Start ()
	{
	}
	private void IKnowLabeClick(GameObject go)
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Empty title or button text keep the current labels; each call sets the button's click handler
	/// in place of earlier ones.
	/// </summary>
	public void alert(string text,string title="",string iknow="",UIEventListener.VoidDelegate vd=null)
	{
		AlertText.text = text;
		if(title!=string.Empty)
		{
			AlertTitle.text = title;
		}
		if(iknow!=string.Empty)
		{
			iknowLabel.text=iknow;
		}
		if(vd==null||vd.ToString()==string.Empty)
		{
			UIEventListener.Get(iknowLabel.gameObject).onClick=new UIEventListener.VoidDelegate(IKnowLabeClick);
		}
		else
		{
			UIEventListener.Get(iknowLabel.gameObject).onClick=vd;
		}
		gameObject.SetActive(true);
	}
		
}
