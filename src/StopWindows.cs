/*
 * Pause window: Start sets Time.timeScale to 0, the play button restores it to 1 and destroys the
 * window, and GetTime sets the label text.
 */
using UnityEngine;

public class StopWindows : MonoBehaviour {
	public UIButton Play_Button;
	public UILabel UI_Label;
	// Use this for initialization
	void Start () {
		//停止游戏
		Time.timeScale = 0;
		//点击播放
		UIEventListener.Get (Play_Button.gameObject).onClick += Button_Click;
	}

	public void GetTime(string text){
		UI_Label.text = text;
	}

	void Button_Click(GameObject go){
		Debug.Log ("点击播放按钮");
		//继续游戏
		Time.timeScale = 1;
		//删除该窗口
		Destroy (gameObject);

	}
}
