/*
 * Step-through guide whose pages are the objects in number; Start registers the three button
 * handlers and shows page 0. Button 1 shows page 1 and sends the guide-done request, button 2
 * shows page 2, and button 3 asks GameUIManger to hide the guidance.
 */
using UnityEngine;

public class Guidance : MonoBehaviour
{
    public GameObject[] number;
    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    void Start()
    {
        OnClickListener();
        showGuidance(0);
    }

    void OnClickListener()
    {
        UIEventListener.Get(button1).onClick += OnClickButton1;
        UIEventListener.Get(button2).onClick += OnClickButton2;
        UIEventListener.Get(button3).onClick += OnClickButton3;

    }

    void OnClickButton1(GameObject go) {

        showGuidance(1);

        RequestPort.getInstance().RequestUserDoguide();
    
    }

    void OnClickButton2(GameObject go) {

        showGuidance(2);

    }
    void OnClickButton3(GameObject go)
    {
        GameUIManger.getInstance().showGuidance(false);
    }

    /// <summary>
    /// Activates only number[_index] and deactivates every other page; an index outside the array
    /// hides all of them.
    /// </summary>
    void showGuidance(int _index) {

        if (number == null) {
            return;
        }

        for (int i = 0; i < number.Length; i++) {

            if (_index == i)
            {
                number[i].SetActive(true);
            }
            else {

                number[i].SetActive(false);
            }
        
        }
    
    }
}
