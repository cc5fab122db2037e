/*
 * Forwards a click to the linked PlayAudio button; an unassigned link is ignored.
 */
using UnityEngine;
/// <summary>
/// 播放音频的代理
/// </summary>
public class AvatarPlayAudio : MonoBehaviour
{
    public  PlayAudio playAudio; 

    void OnClick()
    {
        if (playAudio != null)
        {
            playAudio.OnClick(); 
        }
    }
}
