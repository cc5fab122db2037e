/*
 * Audio button that loads a clip from a local file path, plays it through MusicManager and
 * animates its icon while playing. InitAudio starts the download coroutine, registers the button
 * in a static list and starts the repeating PlayAnimation call. OnClick then clears isPlay on
 * every registered button, marks this one as playing and hands the clip to MusicManager.
 * PlayAnimation cycles the voice sprites and copies the playing state from
 * MusicManager.AudionAtPlay, so once that source stops, it resets the icon and cancels its own
 * repeat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 音频播放按钮
/// </summary>
public class PlayAudio : MonoBehaviour
{
    public UISprite Background;
    public bool isPlay = false;
    public AudioClip _AudioClip;
    public string fileName;
    private int frame = 0;
    private string[] voiceSprites = new string[] { "icon_voice_0","icon_voice_1","icon_voice_2","icon_voice_3"};
    private string stopSprite = "icon_play"; 
    public float TimeRepea = 0.3f;
    public float InvokeTime = 0.3f;
    public bool StartPlay = true;
    /// <summary>
    /// Shared by all instances so that one button can mark the others as not playing; destroyed
    /// buttons compare equal to null and are pruned.
    /// </summary>
    public static List<PlayAudio> AudioButtonList = new List<PlayAudio>();

    void Start()
    {
    }
    //下载播放音频
    public void InitAudio()
    {
        StartCoroutine(AudioDownLoad(fileName));
        AudioListButton(this);

        // With the defaults, the first call comes after 0.3 plus 0.5, or 0.8 seconds, and then
        // repeats every 0.3 seconds.
        InvokeRepeating("PlayAnimation",InvokeTime+0.5f,TimeRepea);
    }

    /// <summary>
    /// 将所有音频按钮放入静态列表里
    /// </summary>
    public static void AudioListButton(PlayAudio child)
    { 
        AudioButtonList.Add(child);
        for (int i = 0; i < AudioButtonList.Count; i++)
        {
            if (AudioButtonList[i] == null)
            {
                // Decrementing i after RemoveAt rechecks the element that shifted into this slot.
                AudioButtonList.RemoveAt(i); 
                i--;
            }
        }
       
    }

    public IEnumerator AudioDownLoad(string fileName)
    { 
        WWW  www = new WWW("file:///" + Config.AudioAssestPath + KnowledgeManager.BookID + "/mp3/" + fileName + AudioConfig.layout);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) 
        {
            Debug.Log("MP3名称+     " + Config.AudioAssestPath + KnowledgeManager.BookID + "/mp3/" + fileName + AudioConfig.layout);
            
            // If loading fails the clip stays null, which makes OnClick return early.
            _AudioClip = www.GetAudioClip(false); 
        }
        
    }

    /// <summary>
    /// 点击播放音频资源
    /// </summary>
    public void OnClick()
    {
        if (_AudioClip == null)
        {
            return;
        } 
        Void_StopPlay(this);
        // Void_StopPlay has just cleared isPlay on this button too, so the else branch runs on
        // every click.
        if (isPlay)
        { 
        }
        else
        {
            CancelInvoke("PlayAnimation");
            InvokeRepeating("PlayAnimation", InvokeTime, TimeRepea);
        }
        isPlay = true;
        Void_PlayAudio(_AudioClip);
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    void PlayAnimation()
    {
        if (isPlay == false)
        { 
            frame = 0;
            // CancelInvoke with no name stops every invoke on this component, including the repeat
            // that made this call.
            CancelInvoke();
            Background.spriteName = stopSprite;
            return; 
        }
        // Wraps frame back to 0 after the last of the four voice sprites.
        if (frame > voiceSprites.Length - 1)
        { 
            frame = 0; 
        }
        Background.spriteName = voiceSprites[frame];
        frame += 1; 
        if (MusicManager.AudionAtPlay != null)
        {
            isPlay = MusicManager.AudionAtPlay.isPlaying;
        }
     
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    void Void_PlayAudio(AudioClip clip)
    { 
        if (clip != null)
        {
            MusicManager.getInstance().PlayAudion(clip, false);
        } 
    }

    /// <summary>
    /// 停止播放带正在播放的音频
    /// </summary>
    public static void Void_StopPlay(PlayAudio audio)
    {
        AudioButtonList.RemoveAll(child => child == null);
        foreach (PlayAudio child in AudioButtonList)
        {
            child.isPlay = false; 
        }
           
       
    }
}
