/*
 * Holds the app's shared settings as static members. The server address is loaded from a text
 * asset on first use and then cached, and every asset path is built from
 * Application.persistentDataPath when it is read. Book folders are keyed by book id, each holding
 * its own bookinfo.db and tkinfo.db, and CreatAssestPath makes the top-level folders these paths
 * point into.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Settings and constants: the server address (from Resources/ServerConfig.txt), request ids,
/// error texts and the asset folders under Application.persistentDataPath.
/// </summary>
public class Config
{
	/// <summary>
	/// Stays null until ServerUrl is first read, then holds the cleaned address for all later
	/// reads.
	/// </summary>
	private static string server;
	/// <summary>Server address read once from the settings file Resources/ServerConfig.txt.</summary>
	public static string ServerUrl {
		get {
			if (server == null)
				server = ((TextAsset)Resources.Load("ServerConfig")).text.Trim().TrimEnd('/');
			return server;
		}
	}

	public static string COOK = "";
	public static string Ocode = "";
	public static int test = 0;
	public static int feedback = 1;
	public static string version = "1.0.0";
	/// <summary>
	/// Name of the RuntimePlatform value, such as "Android", read afresh on each access.
	/// </summary>
	public static string platform { get { return Application.platform.ToString(); } }
	public static string deviceid { get { return SystemInfo.deviceUniqueIdentifier; } }

	// request ids: each is the id of an api entry in the server's port list
	public const string NETWORT_PORTLIST = "NETWORT_PORTLIST";
	public const string LOGIN_LOGIN = "LOGIN_LOGIN";
	public const string LOGIN_GETTOVERDUE = "LOGIN_GETTOVERDUE";
	public const string LOGIN_CHECKNEWPASSWORD = "LOGIN_CHECKNEWPASSWORD";
	public const string LOGIN_REGISTERVERIFYCODE = "LOGIN_REGISTERVERIFYCODE";
	public const string LOGIN_FORGETPWDVERIFYCODE = "LOGIN_FORGETPWDVERIFYCODE";
	public const string VERIFICATION_CODE = "VERIFICATION_CODE";
	public const string LOGIN_GETUSERINFO = "LOGIN_GETUSERINFO";
	public const string LOGIN_REGISTER = "LOGIN_REGISTER";
	public const string LOGIN_FORGETPWD = "LOGIN_FORGETPWD";
	public const string LOGIN_CREGISTER = "LOGIN_CREGISTER";
	public const string LOGIN_CFORGETPWD = "LOGIN_CFORGETPWD";
	public const string USERINFO_UPDATE = "USERINFO_UPDATE";
	public const string USERINFO_STATISTICS = "USERINFO_STATISTICS";
	public const string USEREDUINFO_INIT = "USEREDUINFO_INIT";
	public const string USELOG_INDEX = "USELOG_INDEX";
	public const string USELOG_RECORD = "USELOG_RECORD";
	public const string USERVERSION_UPDATE = "USERVERSION_UPDATE";
	public const string USER_FEEDBACK = "USER_FEEDBACK";
	public const string USER_DOGUIDE = "USER_DOGUIDE";
	public const string QUESTION_MARKWRONGQ = "QUESTION_MARKWRONGQ";
	public const string QUESTION_WRONGQ = "QUESTION_WRONGQ";
	public const string QUESTION_WRONGLIST = "QUESTION_WRONGLIST";

	// error texts
	public const string E_APP = "请求失败，请稍后重试";
	public const string E_SERVER = "服务器连接失败，请稍后重试";
	public const string E_NO_NETWORK = "网络未连接，请检查网络";
	public const string E_NO_WIFI = "暂无网络";

	// asset folders and files
	public static string AwardAssestPath { get { return Application.persistentDataPath + "/award"; } }
	/// <summary>
	/// Only this path ends in a slash, so callers append a file name directly; the award and book
	/// paths need their own separator.
	/// </summary>
	public static string ImageAssestPath { get { return Application.persistentDataPath + "/image/"; } }
	public static string BookAssestPath { get { return Application.persistentDataPath + "/book"; } }
	/// <summary>The book folders hold the audio: AudioAssestPath + bookid + "/mp3/".</summary>
	public static string AudioAssestPath { get { return BookAssestPath + "/"; } }
	public static string UserDbFile { get { return Application.persistentDataPath + "/userapi.db"; } }
	public static string BookListPath { get { return Application.persistentDataPath + "/booklist.json"; } }

	/// <summary>
	/// Directory.CreateDirectory also makes missing parents and leaves existing folders and their
	/// contents as they are, so calling this again changes nothing.
	/// </summary>
	public static void CreatAssestPath()
	{
		Directory.CreateDirectory(AwardAssestPath);
		Directory.CreateDirectory(ImageAssestPath);
		Directory.CreateDirectory(BookAssestPath);
	}
	public static bool hasUserapiDB()
	{
		return File.Exists(UserDbFile);
	}
	/// <summary>
	/// A book counts as present only when both databases exist; for bookid 12 both
	/// .../book/12/bookinfo.db and .../book/12/tkinfo.db must be there.
	/// </summary>
	public static bool hasBookDir(int bookid)
	{
		return File.Exists(getBookinfoDbFile(bookid)) && File.Exists(getTkinfoDbFile(bookid));
	}
	public static string getBookinfoDbFile(int bookid)
	{
		return BookAssestPath + "/" + bookid + "/bookinfo.db";
	}
	public static string getTkinfoDbFile(int bookid)
	{
		return BookAssestPath + "/" + bookid + "/tkinfo.db";
	}
}
