/*
 * A persistent singleton component. The instance property creates a GameObject named Test with
 * this component when none exists, and Awake registers the first instance and marks its object to
 * survive scene loads.
 */
using UnityEngine;

public class Test : MonoBehaviour {
    static Test _instance;

    public static Test instance
    {
        get
        {
            if (_instance == null )
            {
                _instance = new GameObject("Test").AddComponent<Test>();
            }
            return _instance;
        }
    }
    public void s()
    {
        Debug.Log("ssss");
    }
	
     void Awake()
     {
         if (_instance)
         {
             DontDestroyOnLoad(gameObject);
         }
         else
         {
             _instance = this;
             DontDestroyOnLoad(gameObject);
         }

     }
}
