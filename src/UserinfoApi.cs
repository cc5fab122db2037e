using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Checks on the user's input, and the daily sign-in. The sign-in is answered at once (Sign.cs
/// needs the result on the click), so it is kept on the device, in PlayerPrefs per user: the day
/// of the last sign-in and the number of days signed in a row (1 to 7, then again from 1).
/// </summary>
public class UserinfoApi
{
	private static UserinfoApi instance;
	public static UserinfoApi GetInstance()
	{
		if (instance == null)
			instance = new UserinfoApi();
		return instance;
	}

	/// <summary>{"true", ""} for an 11-digit mobile number, else {"false", the message to show}.</summary>
	public string[] checkPhoneInput(string phone)
	{
		if (string.IsNullOrEmpty(phone))
			return new string[] { "false", "请输入手机号" };
		if (!Regex.IsMatch(phone, "^1[0-9]{10}$"))
			return new string[] { "false", "手机号格式不正确" };
		return new string[] { "true", string.Empty };
	}

	string key(string name)
	{
		return "sign_" + name + "_" + ShareData.getInstance().UesrInfoLoginModel.uid;
	}
	string today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }
	string yesterday { get { return DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"); } }

	/// <summary>
	/// "1" if today is signed already, else "0", followed by the day of the run of sign-ins:
	/// with signedOnly the days signed so far, else the day today's sign-in counts as (1 to 7).
	/// </summary>
	public string getSignInCount(bool signedOnly)
	{
		string last = PlayerPrefs.GetString(key("date"), string.Empty);
		int count = PlayerPrefs.GetInt(key("count"), 0);
		if (last != today && last != yesterday)
			count = 0;
		bool signed = last == today;
		if (!signed && !signedOnly)
			count = count % 7 + 1;
		return (signed ? "1" : "0") + count;
	}

	/// <summary>Signs today in; false when today is signed already.</summary>
	public bool signIn()
	{
		if (PlayerPrefs.GetString(key("date"), string.Empty) == today)
			return false;
		int count = Convert.ToInt32(getSignInCount(false).Substring(1));
		PlayerPrefs.SetString(key("date"), today);
		PlayerPrefs.SetInt(key("count"), count);
		PlayerPrefs.Save();
		return true;
	}
}
