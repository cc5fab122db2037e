/*
 * Tracks session time and sends it through DataApi.AddUselog with the user, book, seconds spent,
 * device fields and start and end timestamps. Update adds frame time to consume while Consumebool
 * is set, and StartBookSwitch zeroes it and restarts the clock. Logs go out on quit, on alternate
 * pause callbacks, or through UeseExit, each only when KnowledgeManager's UID and BookID are both
 * above zero.
 */
using UnityEngine;

public class Statistical : MonoBehaviour {

	public static bool Consumebool=true;
	public static float consume = 0;
	public static string version = string.Empty;
	public static string platform = string.Empty;
	public static string deviceid = string.Empty;
	public static string ip = string.Empty;
	public static string ctime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	public static string etime = string.Empty;
	
	/// <summary>
	/// Flips on each pause callback. Since it starts true, the first, third and later odd callbacks
	/// send a log.
	/// </summary>
	bool background=true;
	void Start()
	{
		version=Config.version;
		platform=Config.platform;
		deviceid=Config.deviceid;
		NetworkPlayer id = new NetworkPlayer();
		ip=id.ipAddress;
		ctime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		etime=string.Empty;
	}
	
	
	public static void StartBookSwitch()
	{
		consume = 0;
		Consumebool=true;
		ctime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}
	// Update is called once per frame
	void Update () 
	{
		if(Consumebool)
			consume+=Time.deltaTime;
	}
	
	void OnApplicationQuit()
	{
		if(KnowledgeManager.UID>0&&KnowledgeManager.BookID>0)
		{
			etime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// consume is truncated to whole seconds: 75.9 is sent as 75.
			DataApi.getInstance().AddUselog(KnowledgeManager.UID , KnowledgeManager.BookID , (int)consume , version , platform , deviceid , ip , ctime , etime);
		}
	}
	void OnApplicationPause()
	{
		background=!background;
		if(!background&&KnowledgeManager.UID>0&&KnowledgeManager.BookID>0)
		{
			etime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			DataApi.getInstance().AddUselog(KnowledgeManager.UID , KnowledgeManager.BookID , (int)consume , version , platform , deviceid , ip , ctime , etime);
		}
	}
	
	public static void UeseExit()
	{
		if(KnowledgeManager.UID>0&&KnowledgeManager.BookID>0)
		{
			etime=System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			DataApi.getInstance().AddUselog(KnowledgeManager.UID , KnowledgeManager.BookID , (int)consume , version , platform , deviceid , ip , ctime , etime);
		}
	}
}
