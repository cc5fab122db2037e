/*
 * Drives the startup scene from the network check to the first real page. Start may wipe the image
 * cache, and then checkNet either shows a retry alert or requests the port list. PortListSuccess
 * stores the parsed ProtListModel in ShareData. UserApiInitialize, CheckAward and LoadAward read
 * that model afterwards, so it must be set before they run. The chain then fetches the user
 * database and award images if needed, and ends in LoadLoading, which logs in with the stored
 * phone and password or opens LoginPage. A successful login sets Config.COOK and requests overdue
 * data, and StartPage loads after the data push.
 */
using UnityEngine;
using System.Collections;
using DataModel;
using LitJson;
using System.IO;

public class HmoePage : MonoBehaviour {
    public UITexture BackDrop;
    public UITexture Product;
    public string BackDrop_URL;
    public string Product_URL;
    public ProtListModel Mode;
    /// <summary>
    /// Seconds LoadLoading waits before choosing between auto-login and the login page.
    /// </summary>
    public float DelayTime = 2.0f;
    /// <summary>
    /// Filled from app.link when the update alert is shown, and opened by openDownload when that
    /// alert's button is pressed.
    /// </summary>
    public string appDownloadUrl = string.Empty;

    /// <summary>
    /// Chooses between downloading the award images and going straight to LoadLoading. An empty
    /// award folder always triggers a download. Otherwise the stored award version is compared with
    /// the server's awardvs, and a missing stored value is taken as 1. Example: stored 3 and server
    /// 4 wipes the folder and downloads, while stored 4 and server 4 goes on to LoadLoading.
    /// </summary>
    void CheckAward() {
        string[] strArry = Directory.GetFiles(Config.AwardAssestPath);
        if (strArry.Length <= 0) {
            Debug.Log("开始下降章");
            Local.SetAwardValue(ShareData.getInstance().protModel.start.awardvs.ToString());
            StartCoroutine(LoadAward(ShareData.getInstance().protModel.start.awardzip));
        } else {
            if (string.IsNullOrEmpty(Local.GetAwardValue())) {
                Local.SetAwardValue("1");
            }
            if (!string.IsNullOrEmpty(Local.GetAwardValue())) {
                // When the server's award version is newer, the old images are wiped and the
                // archive fetched again; the return skips the loading step because LoadAward
                // starts it once the download ends.
                if (int.Parse(Local.GetAwardValue()) < ShareData.getInstance().protModel.start.awardvs) {
                    Directory.Delete(Config.AwardAssestPath, true);
                    Directory.CreateDirectory(Config.AwardAssestPath);
                    // The version is stored before the download finishes; a failed download leaves
                    // the folder empty, so the next start fetches the archive again.
                    Local.SetAwardValue(ShareData.getInstance().protModel.start.awardvs.ToString());
                    StartCoroutine(LoadAward(ShareData.getInstance().protModel.start.awardzip));
                    return;
                }
                StartCoroutine(LoadLoading());

            } else {
                StartCoroutine(LoadLoading());
            }
        }
    }

    /// <summary>
    /// With the user database file present, it moves straight to CheckAward. Otherwise it downloads
    /// the file from the userapi URL, and that download's success path calls CheckAward. When the
    /// file is missing and the URL is empty, neither branch runs and the startup chain goes no
    /// further.
    /// </summary>
    void UserApiInitialize() {
        if (Config.hasUserapiDB()) {
            Debug.Log("有");
            CheckAward();
        } else if (ShareData.getInstance().protModel.start.userapi != string.Empty) {
            Debug.Log("没有");
            StartCoroutine(LoadUserDB(ShareData.getInstance().protModel.start.userapi));
        }
    }

    /// <summary>
    /// Auto-login needs the flag plus a non-empty stored phone and password. Any other case clears
    /// the flag and opens LoginPage. On the login path, loginSuccess receives the reply.
    /// </summary>
    IEnumerator LoadLoading() {
        yield return new WaitForSeconds(DelayTime);
        if (Local.GetAutoLogin()) {
            if (Local.GetPhoneValue() != string.Empty && Local.GetPasswordValue() != string.Empty) {
                RequestPort.getInstance().RequestLogin(Local.GetPhoneValue(), Local.GetPasswordValue());
                Request.getInstance(Config.LOGIN_LOGIN).onSuccess = loginSuccess;
            } else {
                Local.SetAutoLogin(false);
                Application.LoadLevel("LoginPage");
            }
        } else {
            Local.SetAutoLogin(false);
            Application.LoadLevel("LoginPage");
        }

    }

    void Start() {
        try {
            // A cache value of "1" asks for the cached images to be wiped once. The value is reset
            // to "0" both after the wipe and when the wipe throws, so a failing delete is not
            // retried on every start.
            if (Local.GetCache() == "1") {
                if (Directory.Exists(Config.ImageAssestPath)) {
                    Directory.Delete(Config.ImageAssestPath, true);
                }
                Local.SetCache("0");
            }
        } catch {
            Local.SetCache("0");
        }

        Debug.Log("app.version: " + Config.version);
        Config.CreatAssestPath();
        checkNet();
    }

    IEnumerator LoadUserDB(string URL) {
        WWW www = new WWW(URL);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            // The bytes are written and the award step runs only when the request carried no
            // error; otherwise the error alert is shown and no database file is made.
            File.WriteAllBytes(Config.UserDbFile, www.bytes);
            CheckAward();
        }
        if (!string.IsNullOrEmpty(www.error)) {
            GameUIManger.getInstance().showAlert(true, Config.E_SERVER, string.Empty, string.Empty, null);
        }
    }

    IEnumerator LoadAward(string URL) {
        WWW www = new WWW(URL);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            // The archive is saved inside the award folder and unpacked in place, so the next
            // start finds files there and skips the download. A failed download saves nothing,
            // so the folder stays empty and the next start fetches the archive again.
            File.WriteAllBytes(Config.AwardAssestPath + "/award.zip", www.bytes);
            ZipClass zip = new ZipClass();
            zip.UnZip(Config.AwardAssestPath + "/award.zip", (Config.AwardAssestPath + "/"));
        }
        // Runs whether or not the download succeeded, so login goes ahead with whatever images the
        // folder holds.
        StartCoroutine(LoadLoading());
    }

    public void checkNet() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GameUIManger.getInstance().showAlert(true, "请您检查联网状态。", "暂无网络", "点击重试", null);
            Alert alert = GameUIManger.getInstance().getAlert().GetComponent<Alert>();
            // Showing the alert sets the retry label's handler anew, so repeated offline checks
            // keep a single waitAndCheck.
            UIEventListener.Get(alert.iknowLabel.gameObject).onClick += waitAndCheck;
        }else
            GetPortList();
    }

    /// <summary>
    /// Handler of the offline alert's button. The alert is hidden first. If the device is still
    /// offline, the check reruns after 3 seconds and shows the alert again, so every retry needs
    /// another press.
    /// </summary>
    public void waitAndCheck(GameObject go)
    {
        GameUIManger.getInstance().showAlert(false, string.Empty, string.Empty, string.Empty, null);
        if (Application.internetReachability == NetworkReachability.NotReachable) 
            StartCoroutine(waitAndCheckCoroutine(3));
        else
            GetPortList();
    }

    IEnumerator waitAndCheckCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        checkNet();
    }

    public void GetPortList() {
        // The handler is set, not added, so repeated calls still run PortListSuccess once.
        Request.getInstance(Config.NETWORT_PORTLIST).onSuccess = PortListSuccess;
        RequestPort.getInstance().RequestApiPortList();
    }

    /// <summary>
    /// A type of 1 parses the data, 0 shows the server error alert, and any other type does
    /// nothing. An app.forced value of "0" or "1" stops startup at the update alert. Any other
    /// value continues with the tip images and UserApiInitialize.
    /// </summary>
    void PortListSuccess(int _type, string _data) {
        Debug.Log("type" + _type);
        if (_type == 1) {
            ShareData.getInstance().protModel = JsonMapper.ToObject<ProtListModel>(_data);
            Mode = ShareData.getInstance().protModel;

            ProtListModel.APP app = ShareData.getInstance().protModel.app;
            if( app.forced == "0" || app.forced == "1"){
                appDownloadUrl= app.link;
                GameUIManger.getInstance().showAlert(true, app.text, app.title, "立即更新", openDownload);
                return;
            }
            BackDrop_URL = ShareData.getInstance().protModel.img.tipsTop;
            Product_URL = ShareData.getInstance().protModel.img.tipsBottom;
            UserApiInitialize();
            if (BackDrop_URL != string.Empty) {
                LoadTexture(BackDrop, BackDrop_URL);
            }
            if (Product_URL != string.Empty) {
                LoadTexture(Product, Product_URL);
            }
            GameUIManger.getInstance().showAlert(false, string.Empty, string.Empty, string.Empty, null);
        } else {
            if (_type == 0) {
                GameUIManger.getInstance().showAlert(true, Config.E_SERVER, string.Empty, string.Empty, null);
            }
        }
    }

    /// <summary>
    /// Each URL maps to its own cache file, named by the MD5 of the URL, inside the image folder
    /// that Start may wipe. An empty URL or a missing texture loads nothing.
    /// </summary>
    private void LoadTexture(UITexture texture, string url) {
        if (url == string.Empty || texture == null) {
            return;
        }
        CacheManager cache = new CacheManager();
        cache.LoadImage(Config.ImageAssestPath + Encryption.GetMd5(url), url, texture, this, true);
    }

    /// <summary>
    /// The auto-login flag is cleared first and set again only on success. A failed login therefore
    /// leaves it off, and the next start opens LoginPage.
    /// </summary>
    public void loginSuccess(int _type, string data){
        Local.SetAutoLogin(false);
        CancelInvoke();
        if(_type == 1){
            ShareData.getInstance().UesrInfoLoginModel = JsonMapper.ToObject<UesrInfoLogin> (data);
            Config.COOK = ShareData.getInstance().UesrInfoLoginModel.cookie;
            RequestPort.getInstance().LOGIN_GETTOVERDUE(Local.GetPhoneValue(), ShareData.getInstance().UesrInfoLoginModel.uid.ToString());
            Request.getInstance(Config.LOGIN_GETTOVERDUE).onSuccess = LOGIN_GETTOVERDUE;
            Local.SetAutoLogin(true);
        }else{
            Application.LoadLevel("LoginPage");
        }
    }
    /// <summary>
    /// Config.Ocode is set only for a type of 1, but the data push and the move to StartPage run
    /// for every reply type. The uid must parse as an integer, or int.Parse throws.
    /// </summary>
    void LOGIN_GETTOVERDUE(int _type, string _data)
    {
        if (_type == 1)
        {
            Debug.Log(_data);
            JsonData jsonData = JsonMapper.ToObject(_data);
            Config.Ocode = jsonData["ocode"].ToString();
            Debug.Log("Ocode" + Config.Ocode);
        }
        DataPushALL dataPushAll = new DataPushALL();
        // LoadStartPata is passed to DataPush as the callback that loads StartPage.
        StartCoroutine(dataPushAll.DataPush(int.Parse(ShareData.getInstance().UesrInfoLoginModel.uid), LoadStartPata));
    }
    void LoadStartPata(){
        Application.LoadLevel("StartPage");
    }
    public void openDownload(GameObject go) {
        Application.OpenURL(appDownloadUrl);
    }
}
