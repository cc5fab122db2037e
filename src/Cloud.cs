/*
 * Shows or hides a lightning object according to a weather state. Set_State only stores the state,
 * and Update reapplies it every frame, so a change takes effect on the next frame. The cloudy
 * state turns the lightning on and the sunny state turns it off.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    [System.Serializable]
    public enum CloudeState
    {
        sunny = 0,
        cloudy,

    }
    [System.Serializable]
    public struct UI
    {

        public GameObject lightning;

    };

    public UI _UI;
    public CloudeState Cloude_State;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Update_State();
    }

    void OnClick()
    {

    }

    public void Set_State(CloudeState _state)
    {

        Cloude_State = _state;

    }

    void Update_State()
    {
        switch (Cloude_State)
        {
            case CloudeState.cloudy:
                UI_CLOUDY();
                break;
            case CloudeState.sunny:
                UI_SUNNY();
                break;
        }
    }
    void UI_CLOUDY()
    {
        // _UI.lightning has to be assigned in the inspector, because Update reaches it every
        // frame.
        _UI.lightning.SetActive(true);

    }
    void UI_SUNNY()
    {
        _UI.lightning.SetActive(false);
    }
}
