/*
 * Holds Inspector references to start-up windows, a 3-second default wait and a static version
 * model shared by all instances. Start is empty.
 */
using UnityEngine;
public class Tips : MonoBehaviour
{

    public GameObject copyright;
    public GameObject loginWindow;
    public GameObject start;
    public GameObject bgWindow;
    public GameObject VerifyWindow;
    public int waitSecond = 3;
    SsoUserModel ssoModel;
    public static DataModel.VersionModel _model = null;

    void Start()
    {
        
    }




}
