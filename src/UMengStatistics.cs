using UnityEngine;

public class UMengStatistics : MonoBehaviour {
    // Use this for initialization
    void Start () {

        // Only writes log lines on start.
        Debug.Log("UMengStatistics.Start");
        Debug.Log("SetLogEnabled");
	}

}
