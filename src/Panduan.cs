/*
 * Snaps a true/false slider to one end when its thumb is released, highlights the matching label,
 * and stores "true" or "false" in the attached UserDataModel's result; pressing the thumb hides
 * thumb1.
 */
using UnityEngine;

public class Panduan : MonoBehaviour {
	public UIEventListener thumb;	//设定那个物体是拖动滑条
	public GameObject thumb1;
	public UISlider  slider; //滑条
	public UILabel labelTrue;
	public UILabel labelFalse;
	// Use this for initialization
	void Start () {

		UIEventListener.Get(thumb.gameObject).onPress += ThumbOnPress;

	}
		
	void ThumbOnPress(GameObject go, bool isPress)
	{
		if (!isPress) {
			float value = slider.value;

			if (value < 0.5f) {
				labelTrue.text = "[f28200]对[-]";
				labelFalse.text = "[a5a5a5]错[-]";
				slider.value = 0;
				gameObject.GetComponent<UserDataModel>().trueModel.result.SetResult("true");

			} else if (value > 0.5f) {
				labelTrue.text = "[a5a5a5]对[-]";
				labelFalse.text = "[f28200]错[-]";
				slider.value = 1;
				gameObject.GetComponent<UserDataModel>().trueModel.result.SetResult("false");

			} else if (value == 0.5f) {
				labelTrue.text = "[f28200]对[-]";
				labelFalse.text = "[a5a5a5]错[-]";
				slider.value = 0;
				gameObject.GetComponent<UserDataModel>().trueModel.result.SetResult("true");

			}
		} else {

			thumb1.SetActive(false);
		}
		
	}

}
