using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
#region 音乐功能剪辑设计
/// <summary>
/// 类型:功能剪辑
/// 
/// 功能:
///    播放mp3本地资源  
///    播放ogg本地资源        
///    播放static本地资源  
/// 功能作用:宽度全局的跳转  监控播放音乐
/// </summary>
#endregion
public class MusicManager :MonoBehaviour
{
    /// <summary>
    /// Set in Awake, where the last instance to wake wins. getInstance returns null before any
    /// Awake.
    /// </summary>
    private static MusicManager instance;

    /// <summary>
    ///播放声音片段的回调函数 
    /// </summary>

    public static AudioCallBack callBack;


    public GameObject prefab_audio;
    public AudioSource audioSource;

    public static AudioSource AudionAtPlay;
    /// <summary>
    /// 获取MusicManager实例对象。
    /// </summary>
    public static MusicManager getInstance() { return instance; }



    void Awake()
    {
        instance = this;


    }




    /// <summary>
    /// 动态加载 音频组件
    /// </summary>
    public AudioSource getAudioPlay()
    {
        // The audio object is created from "Prefabs/Audio" on first use and then reused.
        // DontDestroy clears prefab_audio when it removes that object.
        System.GC.Collect();
        if (prefab_audio == null)
            this.prefab_audio = GameUIManger.getInstance().getResource("Prefabs/Audio", true);

        return prefab_audio.GetComponent<AudioSource>();
    }


    /// <summary>
    /// 播放音频资源
    /// 上一习题播放资源
    /// </summary>
    /// <param name="audioName">音频对象</param>
    /// <param name="isloop">是否循环</param>
    /// <param name="isEcho">是否响应声音</param>
    public void PlayAudio(string path, string audioName, bool isloop, bool isEcho, PlayAudio playAudio)
    {
        if (this.audioSource == null)
            this.audioSource = this.getAudioPlay();
        this.audioSource.loop = isloop;
        // Always plays with type 0, so CallBack fires after the clip. A load still running for an
        // earlier play is stopped so that it cannot replace this clip or schedule CallBack again.
        StopAllCoroutines();
        StartCoroutine(PlaySound(path, audioName, true, 0));

    }


    /// <summary>
    /// 播放本地的电子校本MP3
    /// </summary>
    /// <param name="Path"></param>
    /// <param name="filename"></param>
    /// <param name="isplay"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IEnumerator PlaySound(string Path, string filename, bool isplay, byte type)
    {
        Resources.UnloadUnusedAssets();
        Debug.Log("MP3名称+     " + Config.AudioAssestPath + filename + AudioConfig.layout);
        System.GC.Collect();
        
        // CancelInvoke drops a pending CallBack from the previous clip so that it cannot fire
        // during the new one.
        CancelInvoke();
        // The file on disk is named by the MD5 of filename, placed between Path and
        // AudioConfig.layout.
        WWW www = new WWW("file:///" + Path + Encryption.GetMd5(filename) + AudioConfig.layout);
        yield return www;
        if (www.isDone)
        {
            Debug.Log("加载本地的音频 " + Path + Encryption.GetMd5(filename) + AudioConfig.layout);
            if (this.audioSource != null)
            {
                audioSource.clip = www.GetAudioClip(false);
                audioSource.panLevel = 0f;
                audioSource.panLevel = -1f;
                if (isplay)
                    audioSource.Play();
                if (type == 0 && audioSource.clip != null)
                    Invoke("CallBack", audioSource.clip.length + 1f);

            }
        }
    }

    /// <summary>
    /// 播放本地的电子校本MP3
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="isplay"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public IEnumerator PlaySound(string filename, bool isplay, byte type, PlayAudio playAudio)
    {
        CancelInvoke();
        // The path is AudioAssestPath, then BookID, then "/mp3/", then filename and
        // AudioConfig.layout.
        WWW www = new WWW("file:///" + Config.AudioAssestPath + KnowledgeManager.BookID + "/mp3/" + filename + AudioConfig.layout);
        yield return www;
        if (www.isDone)
        {
            Debug.Log("加载本地的音频 " + "file:///" + Config.AudioAssestPath + KnowledgeManager.BookID + "/mp3/" + filename + AudioConfig.layout);
            if (this.audioSource != null)
            {
                audioSource.clip = www.GetAudioClip(false);
                audioSource.panLevel = 0f;
                audioSource.panLevel = -1f;
                if (isplay)
                    audioSource.Play();
                if (type == 0 && audioSource.clip != null)
                    Invoke("CallBack", audioSource.clip.length + 1f);

            }
        }
    }



    /// <summary>
    /// 播放本地资源）
    /// </summary>
    /// <param name="path"></param>
    public void PlaySoundLocal(string filename, bool isplay, byte type, PlayAudio playAudio)
    {
        CancelInvoke();
        if (this.audioSource == null)
            this.audioSource = this.getAudioPlay();

        if (this.audioSource != null)
        {
            string path = string.Empty;
            // Android, iPhone and the OSX editor load from the mp3 folder. All other platforms
            // load from the ogg folder.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                path = "Assets/Sounds/" + KnowledgeManager.BookID + "/mp3/" + filename;
            }
            else
            {
                path = "Assets/Sounds/" + KnowledgeManager.BookID + "/ogg/" + filename;
            }
            Debug.Log("加载本地的音频 " + path);

            audioSource.clip = (AudioClip)Resources.Load(path);
            audioSource.panLevel = 0f;
            audioSource.panLevel = -1f;
            if (isplay)
                audioSource.Play();
            // Hands the loaded clip to the caller as well.
            if(playAudio!=null)
            {
                playAudio._AudioClip = audioSource.clip;
            }
            if (type == 0 && audioSource.clip != null)
                Invoke("CallBack", audioSource.clip.length + 1f);
        }
    }

    /// <summary>
    /// 音频回调函数
    /// </summary>
    void CallBack()
    {
        // callBack is static, so it is shared by every MusicManager. It is always called with 0.
        if (callBack != null)
            callBack(0);
    }



    /// <summary>
    /// 播放 单一的 音频
    /// 特殊情况下
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="destroyWhenDone"></param>
    public void PlayAudion(AudioClip clip, bool destroyWhenDone = false)
    {
        if (prefab_audio == null)
        {
            this.prefab_audio = GameUIManger.getInstance().getResource("Prefabs/Audio", true);
            // destroyWhenDone only takes effect when the audio object is created. Later calls leave the
            // existing flag unchanged.
            if (destroyWhenDone)
                prefab_audio.GetComponent<DontDestroy>().destroy = destroyWhenDone;
        }

        prefab_audio.GetComponent<AudioSource>().clip = clip;
        prefab_audio.GetComponent<AudioSource>().Play();
        AudionAtPlay = prefab_audio.GetComponent<AudioSource>();
    }
    public void stopPlayAudio()
    {
        this.CancelInvoke();
        if (this.audioSource == null)
            return;
        this.audioSource.Stop();
        this.audioSource.loop = false;
        // Cleared so that the next PlayAudio fetches the source again through getAudioPlay.
        this.audioSource = null;
    }


    /// <summary>
    /// 修改 音频 播放 完成之后 回调函数
    /// </summary>
    /// <param name="_type"></param>
    public delegate void AudioCallBack(byte _type);
}
