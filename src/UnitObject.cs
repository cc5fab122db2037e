/*
 * Shows a unit badge in one of several states. SetStateEnum stores the state, and UI_UpdateEnum
 * activates the object with that state's sprite on backIcon, hides it for _conceal, or changes
 * nothing for _default. Set_UITitle_ID sets a staggered delay. Set_Animation_Size shrinks and
 * fades the object and disables its collider, then after the delay fades and scales it back and
 * re-enables clicks.
 */
using UnityEngine;

public class UnitObject : MonoBehaviour 
{
	#region ID and Tranform val
	/// <summary>
	/// Values skip 8 and 9. A cast of 8 or 9 to StateEnum matches no case in UI_UpdateEnum and
	/// leaves the view unchanged.
	/// </summary>
	public  enum StateEnum
	{
		_default=0,
		_lock=1,
		_unlock_weice=2,
		_danyuan_D=3,
		_danyuan_C=4,
		_danyuan_B=5,
		_danyuan_A=6,
		_danyuan_AA=7,
		_conceal=10,
	}
	#endregion

	#region UI init
	[System.Serializable]
	public class UIDisplay
	{
		#region UI Member
		public UISprite backIcon;
		public UILabel titleName;
		#endregion
	}
	#endregion
	#region  UI SetUIstate
	public StateEnum TheCurrentState = StateEnum._lock;
	
	public UIDisplay UI;
	
	public void SetStateEnum(StateEnum _State)
	{
		TheCurrentState = _State;
		
		UI_UpdateEnum();
	}
	public void UI_UpdateEnum()
	{
		switch ( TheCurrentState )
		{
			case StateEnum._default :
				UI_default();
				break;
			case StateEnum._lock :
				UI_lock();
				break;
			case StateEnum._unlock_weice :
				UI_unlock_weice();
				break;
			case StateEnum._danyuan_D :
				UI_danyuan_D();
				break;
			case StateEnum._danyuan_C :
				UI_danyuan_C();
				break;
			case StateEnum._danyuan_B :
				UI_danyuan_B();
				break;
			case StateEnum._danyuan_A :
				UI_danyuan_A();
				break;
			case StateEnum._danyuan_AA :
				UI_danyuan_AA();
				break;
			case StateEnum._conceal :
				UI_Conceal();
				break;
		}
	}
	private void UI_default()
	{
		
	}
	
	private void UI_Conceal()
	{
		this.gameObject.SetActive(false);
	}
	
	private void UI_lock()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "lock";
	}
	private void UI_unlock_weice()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "unlock_weice";
	}
	private void UI_danyuan_D()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "danyuan_D";
	}

	private void UI_danyuan_C()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "danyuan_C";
	}
	
	private void UI_danyuan_B()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "danyuan_B";
	}
	

	private void UI_danyuan_A()
	{
		this.gameObject.SetActive(true);
		UI.backIcon.spriteName = "danyuan_A";
	}
	private void UI_danyuan_AA()
	{
		this.gameObject.SetActive(true);
		// The AA state uses the sprite named danyuan_A+.
		UI.backIcon.spriteName = "danyuan_A+";
	}

	#endregion

	#region  Delay Set||Animation Point
	public float DelayTiem =0;
	
	public void Set_UITitle_ID(int ID)
	{
		// ID 0 gives 0.05 s and ID 4 gives 0.25 s.
		DelayTiem = (ID+1)*0.05f;
	}
	
	public void Set_Animation_Size()
	{
		Tranform_Init();
		Invoke("AnimationSize",DelayTiem);
	}
	
	public void Tranform_Init()
	{
		this.gameObject.GetComponent<Collider>().enabled = false;
		transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		TweenAlpha.Begin(this.gameObject,0,0);
		// Drops any pending AnimationSize, so a restart during the delay produces only the pop-in
		// that the following Invoke schedules.
		CancelInvoke();
	}
	
	private void AnimationSize()
	{
			this.gameObject.GetComponent<Collider>().enabled = true;
			
			TweenAlpha.Begin(this.gameObject,1,1);
			TweenScale.Begin(this.gameObject,0.5f,new Vector3(1,1,1));
	}
	
	#endregion
}
