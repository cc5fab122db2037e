/*
 * Stores itself as a static MonoBehaviour for others to run coroutines on; with no connection
 * outside three listed scenes, shows an alert, then after two seconds hides it and loads the login
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Timers;

public class RequestMono : MonoBehaviour {
	public static MonoBehaviour instance = null;
	public bool isloadLoginPage;
	void Awake(){
		instance = this;
	}

	/// <summary>
	/// 检验网络状态
	/// </summary>
	public void checkNet(){
		if(Application.loadedLevelName == "HomePage" || Application.loadedLevelName == "LoginPage" || Application.loadedLevelName == "Tips")
		{
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable && !isloadLoginPage)
		{
			// Blocks repeat alerts and loads until the delayed load clears it.
			isloadLoginPage = true;
			GameUIManger.getInstance().showAlert(true,Config.E_NO_WIFI,string.Empty,string.Empty,null);

			StartCoroutine(lazyLoadLogin(2));

		}
	}

	IEnumerator lazyLoadLogin(float _time)
	{
		yield return new WaitForSeconds(_time);

		isloadLoginPage = false;
		GameUIManger.getInstance().showAlert(false,string.Empty,string.Empty,string.Empty,null);
		Application.LoadLevel ("LoginPage");
	}
}
