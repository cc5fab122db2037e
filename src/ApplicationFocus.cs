/*
 * Outside the "develope" platform, each pause callback flips the background flag and uploads a
 * usage-log record typed "1" or "2".
 */
using UnityEngine;

/**
 * 监听应用的活跃状态
 */
public class ApplicationFocus : MonoBehaviour
{
    bool background = true;


    /** 监听暂停,离开应用 */
    void OnApplicationPause()
    {
        if (Config.platform != "develope")
        {
            Debug.LogWarning("develope");
            // The flag starts true, so the first call sends "1", the next sends "2", and they
            // alternate from there.
            background = !background;
            string type = background ? "2" : "1";
            RequestPort.getInstance().UseLogRecord(type); //上传时间
        }
    }
}
