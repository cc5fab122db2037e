/*
 * A dismissible tip: clicking KnowButton destroys the whole tip object.
 */
using UnityEngine;

public class UpdateTip : MonoBehaviour {
    public GameObject KnowButton;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(KnowButton).onClick += CloseOnClick;    
        
	}
    void CloseOnClick(GameObject go)
    {
        Destroy(gameObject);
    }
	}
