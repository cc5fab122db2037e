using UnityEngine;

/// <summary>
/// Values kept on the device in PlayerPrefs; a value never set reads as "".
/// </summary>
public class Local
{
	static string Get(string key) { return PlayerPrefs.GetString(key, string.Empty); }
	static void Set(string key, string value) { PlayerPrefs.SetString(key, value); PlayerPrefs.Save(); }

	public static string GetPhoneValue() { return Get("phone"); }
	public static void SetPhoneValue(string value) { Set("phone", value); }
	public static string GetPasswordValue() { return Get("password"); }
	public static void SetPasswordValue(string value) { Set("password", value); }
	public static bool GetAutoLogin() { return Get("autologin") == "1"; }
	public static void SetAutoLogin(bool value) { Set("autologin", value ? "1" : "0"); }
	public static string GetAwardValue() { return Get("award"); }
	public static void SetAwardValue(string value) { Set("award", value); }
	public static string GetCache() { return Get("cache"); }
	public static void SetCache(string value) { Set("cache", value); }
	/// <summary>Test mode 1 or 0; never set reads as 0.</summary>
	public static int GetTestMode() { return Get("testmode") == "1" ? 1 : 0; }
	public static void SetTestMode(string value) { Set("testmode", value); }
}
