using UnityEngine;

/// <summary>
/// 手写板窗口: closes the board and clears what was drawn on it (AnswerManager clears it on
/// previous/next).
/// </summary>
public class OnSereenFuntion : MonoBehaviour
{
    public UIEventListener closeBtn;

    void Start()
    {
        UIEventListener.Get(closeBtn.gameObject).onClick += CloseBtnOnClick;
    }

    void CloseBtnOnClick(GameObject go)
    {
        GameUIManger.getInstance().showWhiteBoard(false);
    }

    public void cleanScreen()
    {
        GetComponent<OnScreenDrawing>().Clear();
    }
}
