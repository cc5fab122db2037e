using UnityEngine;

public class GameWindowsSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Fixed 1024x768 windowed resolution, applied once at start.
		Screen.SetResolution(1024,768,false);
	}
	
	}
