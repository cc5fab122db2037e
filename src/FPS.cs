/*
 * Awake reads the test mode into Config.test and sets the target frame rate. In test mode 1, OnGUI
 * draws the image path, the frame rate and the version in red.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public int fps = 60;
    void Awake()
    {
        Config.test = Local.GetTestMode();
        Application.targetFrameRate = fps;
    }

    void OnGUI()
    {


        if (Config.test == 1)
        {
            GUI.color = Color.red;
            GUILayout.Label("路径" + Config.ImageAssestPath);
            GUILayout.Label("FPS" + Application.targetFrameRate);
            GUILayout.Label("Version:" + Config.version);

        }
    }
}
