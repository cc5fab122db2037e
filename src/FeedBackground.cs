/*
 * Lets the opinion button and the bus behind it open the feedback box, and lets the close button
 * hide the feedback background box, all through GameUIManger.
 */
using UnityEngine;

/// <summary>
/// 该类功能为点击意见按钮不会马上生成意见面板，需要点后面的班车出现抗议才会出现意见面板
/// </summary>
public class FeedBackground : MonoBehaviour {
    public UIButton button;
    public UIButton CloseButton;
    public GameObject BUS;
    void Start()
    {
        //通过按钮后面的班车控制面板的出现
        UIEventListener.Get(button.gameObject).onClick += buttonOcClick;
        // Both clicks share one handler, so either opens the same box.
        UIEventListener.Get(BUS).onClick += buttonOcClick;
        UIEventListener.Get(CloseButton.gameObject).onClick += CloseButtonOcClick;
    }

    void CloseButtonOcClick(GameObject go)
    {
        GameUIManger.getInstance().showFeedBackgroundbox(false, string.Empty);
    }

    void buttonOcClick(GameObject go)
    {
        GameUIManger.getInstance().showFeedbox(true, string.Empty);
    }
}
