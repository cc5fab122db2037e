/*
 * Draws an immediate-mode GUI for editing a download URL and a book name, then creating the book's
 * folder under the persistent data path, downloading the zip into it, and extracting it. The
 * download coroutine keeps its request in a field that Update polls each frame for progress. The
 * extract button rebuilds the paths from the current book name, so that name must match the one
 * used for the download.
 */
using System.IO;
using UnityEngine;
using System.Collections;


public class LoadZip:MonoBehaviour {

    private float plan;
    private WWW www;
    private string url = "http://books.example/123.zip";
    private string BookName = "BSD";
    private string versionPath=string.Empty;
    private string LoadingBookPath = string.Empty;
    private string BookBasePath = string.Empty;
    

    public static void CreatAssestPath(string mianPath)
    {
        // Does nothing when the folder already exists, so the buttons can be pressed again without
        // effect on the folder.
        if (!Directory.Exists(mianPath))
        {
            Directory.CreateDirectory(mianPath);
        }
    }

    /// <summary>
    /// 窗口函数
    /// </summary>
    void DoMyWindow()
    {
        url=GUILayout.TextField(url, GUILayout.MinHeight(50));
        BookName = GUILayout.TextField(BookName, GUILayout.MinHeight(50));
        GUILayout.Label("存放路径:" + versionPath, GUILayout.MinHeight(50));
        GUILayout.Label("进度:" + plan, GUILayout.MinHeight(50));
        if (GUILayout.Button("书本名称："+ BookName, GUILayout.MinWidth(200), GUILayout.MinHeight(100)))
        {
            versionPath = Application.persistentDataPath + "/" + BookName;
            CreatAssestPath(versionPath);
        }
        if (GUILayout.Button("书本下载：" + BookName, GUILayout.MinWidth(200), GUILayout.MinHeight(100)))
        {
            versionPath = Application.persistentDataPath + "/" + BookName;
            CreatAssestPath(versionPath);
            // With BookName "BSD" this gives persistentDataPath/BSD/BSD.zip, the same path the
            // extract button builds later.
            LoadingBookPath = versionPath+"/"+ BookName+ ".zip";
            StartCoroutine(wwwload(url, LoadingBookPath));
        }
        if(GUILayout.Button("开始解压："+ BookName, GUILayout.MinWidth(200), GUILayout.MinHeight(100)))
        {
            versionPath = Application.persistentDataPath + "/" + BookName;
            LoadingBookPath= versionPath + "/" + BookName + ".zip";
            // The extract target is a nested folder beside the zip, such as
            // persistentDataPath/BSD/BSD.
            BookBasePath = versionPath + "/" + BookName;
            ZipClass unzip = new ZipClass();
            unzip.UnZip(LoadingBookPath, BookBasePath);
        }


    }

    IEnumerator wwwload(string _URL, string _versionPath)
    {
        www = new WWW(_URL);

        yield return www;

        // On error only a log line is written and no file is saved.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else if (www.isDone)
        {
            byte[] Data = www.bytes;
            File.WriteAllBytes(_versionPath, Data);
        }
    }
    void Update()
    {
        if(www != null)
        {
            // The www field stays null until the first download starts, so the progress shown
            // stays 0 until then.
            plan = www.progress;
        }
        
    }
    void OnGUI()
    {
        DoMyWindow();
    }
}
