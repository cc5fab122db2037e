/*
 * Keeps the latest awakened instance in a static for getInstance, and in the DoAnswer scene asks
 * GameUIManger to show the answer view.
 */
using UnityEngine;

public class InitParent : MonoBehaviour
{
    private static InitParent instance = null;
    public OnScreenDrawing onScreen;
    public static InitParent getInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
        if (Application.loadedLevelName.Equals("DoAnswer"))
        {
            GameUIManger.getInstance().showDoAnswer(true);
        }
    }
}
