/*
 * On click, hides a WarningWindow; if none is assigned, Start takes one from the parent object.
 */
using UnityEngine;

public class HideWarningWindowButton : MonoBehaviour
{
    public WarningWindow warningWindow;
    // Use this for initialization
    void Start()
    {
        if (warningWindow == null)
        {
            warningWindow = transform.parent.GetComponent<WarningWindow>();
        }

    }

    void OnClick()
    {
        if (warningWindow != null)
        {

            warningWindow.ShowWindow(false);
        }

    }
}
