using UnityEngine;

/// <summary>The device's network status, read when asked.</summary>
public class testThread
{
	public enum NETWORKSTATUS { NONETWORK, NETWORK }
	public static NETWORKSTATUS networkstatus
	{
		get { return Application.internetReachability == NetworkReachability.NotReachable ? NETWORKSTATUS.NONETWORK : NETWORKSTATUS.NETWORK; }
	}
}
