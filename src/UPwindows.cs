/*
 * Slides Login.SlideBackgroundMain over half a second: Up moves it to local y 350, and Down moves
 * it back to the origin.
 */
using UnityEngine;

public class UPwindows : MonoBehaviour {
    void OnSelect(bool isSelected)
    {
    
    }
    public void Down()
    {
        TweenPosition.Begin(Login.SlideBackgroundMain, 0.5f, new Vector3(0, 0, 0));
    }
    public void Up()
    {
        TweenPosition.Begin(Login.SlideBackgroundMain,0.5f,new Vector3(0,350,0));
    }
}
