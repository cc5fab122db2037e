using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Ixrora;

/// <summary>
/// The book picker (on the child VersionCase of GameUIManger's VersionsObj). It fetches the
/// server's book list, keeps it at Config.BookListPath (DataApi reads it from there), and draws it
/// with Versions.cs's classes: a tab per publisher, then grade, course and book, covers through
/// CacheManager, and the "in use" badge on the user's current book. A tapped book is downloaded,
/// unpacked into its book folder and recorded with DataApi.Newbook; then the picker closes and
/// StartPage reloads.
/// </summary>
public class JLSelectVersion : MonoBehaviour {
    public static GameObject VersionCase;
    public static GameObject BookUsableObje;            //"使用中"标记
    /// <summary>
    /// True while the user has a usable book (set by KnowledgeManager).
    /// </summary>
    public static bool Bool_BookEnt = false;
    public GameObject BookUsable;
    static List<Versions_Class> VersionsList = new List<Versions_Class>();
    static DataModel.BookCaseInfo[] BookInfo = new DataModel.BookCaseInfo[0];

    void Awake()
    {
        VersionCase = gameObject;
        BookUsableObje = BookUsable;
        BookUsableObje.SetActive(false);
        VersionsList.Clear();
    }

    void Start()
    {
        StartCoroutine(LoadBookList());
    }

    IEnumerator LoadBookList()
    {
        GameUIManger.getInstance().showLoading(true, "请稍等...");
        WWW www = new WWW(Config.ServerUrl + "/index.php?r=bookinfo/info&type=" + (Config.test == 1 ? "t" : "o"));
        yield return www;
        GameUIManger.getInstance().showLoading(false, string.Empty);
        if (!string.IsNullOrEmpty(www.error) || (int)JsonMapper.ToObject(www.text)["result"] != 1)
        {
            GameUIManger.getInstance().showAlert(true, Config.E_SERVER, string.Empty, string.Empty, null);
            yield break;
        }
        File.WriteAllText(Config.BookListPath, www.text);
        BookInfo = JsonMapper.ToObject<DataModel.BookCaseInfo[]>(JsonMapper.ToObject(www.text)["data"].ToJson());
        foreach (DataModel.BookCaseInfo book in BookInfo)
        {
            Versions_Class version = VersionsList.Find(v => v.VersionsCode == book.publisherCode);
            if (version == null)
            {
                version = new Versions_Class(book.publisher, book.publisherCode);
                version.SetTabButtonPosition(new Vector3(-382, 223 - 110 * VersionsList.Count, 0));
                VersionsList.Add(version);
            }
            BOOK_Class Book = version.Add_Greade(book.gradeName).Add_Course(book.subject).Add_Book(book.bookName, book.booksid);
            Book.Set_BookTexture(Config.ImageAssestPath + Encryption.GetMd5(book.cover), book.cover,
                int.Parse(book.booksid) == KnowledgeManager.BookID ? 1 : 0, true);
        }
        if (VersionsList.Count > 0)
        {
            EntVersionTab(VersionsList[0].TabButton);
        }
    }

    /// <summary>
    /// 点击出版社标签: 只显示该出版社的年级列表
    /// </summary>
    public static void EntVersionTab(GameObject go)
    {
        foreach (Versions_Class version in VersionsList)
        {
            version.VersionsObj.transform.FindChild("GradeList").gameObject.SetActive(version.TabButton == go);
        }
    }

    /// <summary>
    /// 点击书本: 下载并使用这本书 (code 为 booksid)
    /// </summary>
    public static void EntBookCase(GameObject go, string code, string Name)
    {
        if (BookClass.entdownbook)
        {
            return;
        }
        foreach (DataModel.BookCaseInfo book in BookInfo)
        {
            if (book.booksid == code)
            {
                VersionCase.GetComponent<JLSelectVersion>().StartCoroutine(DownBook(book));
                return;
            }
        }
    }

    static IEnumerator DownBook(DataModel.BookCaseInfo book)
    {
        BookClass.entdownbook = true;
        GameUIManger.getInstance().showLoading(true, "正在下载" + book.bookName);
        WWW www = new WWW(book.durl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            BookClass.entdownbook = false;
            GameUIManger.getInstance().showLoading(false, string.Empty);
            GameUIManger.getInstance().showAlert(true, Config.E_SERVER, string.Empty, string.Empty, null);
            yield break;
        }
        string bookPath = Config.BookAssestPath + "/" + book.booksid;
        Directory.CreateDirectory(bookPath);
        File.WriteAllBytes(bookPath + "/book.zip", www.bytes);
        ZipClass zip = new ZipClass();
        zip.UnZip(bookPath + "/book.zip", bookPath + "/");
        DataApi.getInstance().Newbook(KnowledgeManager.UID, int.Parse(book.booksid), int.Parse(book.nversion));
        BookClass.entdownbook = false;
        GameUIManger.getInstance().showLoading(false, string.Empty);
        KnowledgeManager.EselfClass.Windwos_Popup_Version(true);
    }
}
