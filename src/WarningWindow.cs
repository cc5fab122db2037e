/*
 * Slides the window to ShowPos or HidePos over 0.2 seconds.
 */
using UnityEngine;

public class WarningWindow : MonoBehaviour {
	
	public Vector3  ShowPos;
	
	public Vector3 HidePos;
	
	public void ShowWindow(bool show)
	{
		if(show)
		{
			TweenPosition.Begin(this.gameObject,0.2f,ShowPos);
		}
		else
		{
			TweenPosition.Begin(this.gameObject,0.2f,HidePos);
		}

	}
}
