/*
 * Fills this object's label with the about text from ShareData's protocol model.
 */
using UnityEngine;

public class AboutAgreement : MonoBehaviour
{
	public UILabel Label;
	
	void Start ()
	{
		Label = GetComponent<UILabel>();
		Label.text = ShareData.getInstance().protModel.text.about;
	}
		
}
