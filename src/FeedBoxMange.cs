/*
 * Destroys its own GameObject when the know button or the close button is clicked, so the prompt
 * stays until one of them is pressed.
 */
using UnityEngine;

/// <summary>
/// 点击意见反馈时生产的界面，如果用户关闭意见反馈则意见反馈管理界面消失：
/// 如果点击后是一个消息框则同样关闭意见反馈管理界面
/// </summary>
public class FeedBoxMange : MonoBehaviour 
{
    public GameObject KnowButton;
    public GameObject CloseButton;
	void Start () 
    {
        UIEventListener.Get(KnowButton).onClick += CloseClick;
        UIEventListener.Get(CloseButton).onClick += CloseClick;
	}
    private void CloseClick(GameObject go)
    {
        Destroy(this.gameObject);
    }
}
