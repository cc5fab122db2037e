using UnityEngine;

public class UpdateTip : MonoBehaviour {
    public GameObject KnowButton;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(KnowButton).onClick += colos;    
        
	}
    void colos(GameObject go)
    {
        Destroy(gameObject);
    }
	}
