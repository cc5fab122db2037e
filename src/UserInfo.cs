/*
 * Copies a login model's avatar sprite name and nickname into the assigned UI widgets; a null
 * model or unassigned widget is skipped.
 */
using UnityEngine;
using DataModel;
using LitJson;

public class UserInfo : MonoBehaviour {
	public UISprite userIcon;
	public UILabel userName;
	public UISprite userHint;
	public UILabel userMoney;


	//点击鸡蛋的坐标
	public Transform spritePos;


	public void RefreshUserInfo(UesrInfoLogin model) {
		if (model == null)
			return;
		if (userIcon != null) {
			userIcon.spriteName = model.uinfo.avatar;
		}
		if (userName != null) {
			
			userName.text = model.uinfo.nickname;
			userName.MakePixelPerfect ();
		}
	}
}
