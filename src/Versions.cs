/*
 * Builds the version selection screen as a tree of NGUI objects, version, grade, course and book,
 * each wrapper owning an instance of a prefab loaded by name from Resources. Children are usually
 * made loose with the name-only constructor and handed to the parent's Add_Exists method. That
 * method reuses an entry with the same name and destroys the new object, or else reparents the
 * object under the parent's container, resets its local position and scale and records it. Lookups
 * walk the lists by exact name and return null when nothing matches. Clicks on version tabs and
 * books go to static JLSelectVersion methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//BOOK类
[System.Serializable]
public class BOOK_Class
{
    public String Name;                         //BOOKL标题
    public String code;                         //type
    public GameObject BookObj;                  //BOOKL物体
    public UILabel BookName;                    //BOOKL标题
    public UITexture BookTexture;                    //BOOKL图片



    /// <summary>
    /// Builds the book directly under the course's object and resets the course scroll view, but
    /// does not add it to BOOKlist or look up BookTexture, so Set_BookTexture does nothing for it.
    /// </summary>
    public BOOK_Class(Course_Class Course, String name, String _code)
    {
        Name = name;
        code = _code;
        // A null name creates no object, leaving BookObj null.
        if (name != null)
        {
            GameObject bookModle = (GameObject)Resources.Load("Book");
            BookObj = JLToolClass.JL_NGUI_Instantiate(bookModle, Course.CourseObj, name);

            Course.CourseObj.GetComponent<UIScrollView>().ResetPosition();
            CreatBookName(name);
            UIEventListener.Get(BookObj).onClick += BookButton;
            bookModle = null;      
            // Forces a full managed garbage collection for every book built.
            System.GC.Collect();
        }
    }
    /// <summary>
    /// Builds the book with no parent; Course_Class.Add_ExistsBook places it afterwards.
    /// </summary>
    public BOOK_Class(String name, String _code)
    {
        Name = name;
        code = _code;
        if (name != null)
        {
            GameObject bookModle = (GameObject)Resources.Load("Book");
            BookObj = JLToolClass.JL_NGUI_Instantiate(bookModle, null, name);        
            CreatBookName(name);
            // Only this constructor finds the texture child, which Set_BookTexture needs.
            CreatBookTexture();
            UIEventListener.Get(BookObj).onClick += BookButton;
            bookModle = null;
            System.GC.Collect();
        }
    }
    public static bool BooklabelBool = false;//点击单元测试按钮后，此变量设为真，回测试显示界面时会查看，如果为真延迟1秒跳转到试卷界面
    /// <summary>
    /// 点击Book时调用
    /// </summary>
    public void BookButton(GameObject go)
    {
        // Passes this book's code and name, not the clicked object's name.
        JLSelectVersion.EntBookCase(go,code,Name);
    }
    /// <summary>
    /// 创建BookName
    /// </summary>
    /// <param name="name"></param>
    public void CreatBookName(String name)
    {
        // The prefab needs a direct child named "BookName" carrying a UILabel.
        BookName = BookObj.transform.FindChild("BookName").GetComponent<UILabel>();
        BookName.text = name;
    }
    public void CreatBookTexture()
    {
        BookTexture = BookObj.transform.FindChild("BookTexture").GetComponent<UITexture>();
    }
    public void Set_BookTexture(string filePath, string url,int cur,bool replace)
    {
        if (BookTexture != null)
        {
            // A new CacheManager is made on each call and given the JLSelectVersion component
            // found on VersionCase.
            CacheManager _cacheManage = new CacheManager();
            _cacheManage.LoadImage(filePath, url, BookTexture, JLSelectVersion.VersionCase.GetComponent<JLSelectVersion>(),replace);
            // BookUsableObje is one shared object, so whichever book last gets cur 1 holds it, at
            // local (116, 163) on that book.
            if (cur == 1)
            {
                JLSelectVersion.BookUsableObje.transform.parent = BookObj.transform;
                JLSelectVersion.BookUsableObje.transform.localPosition = Vector3.zero + new Vector3(116, 163, 0);
                JLSelectVersion.BookUsableObje.transform.localScale = Vector3.one;
                JLSelectVersion.BookUsableObje.SetActive(true);
            }
        }
    }

}

//BOOK类
[System.Serializable]
public class Course_Class
{
    public GameObject CourseObj;            //BOOK物体
    public String Name;                     //BOOK标题
    /// <summary>
    /// Starts empty; Add_ExistsBook is the only code here that adds to it.
    /// </summary>
    public List<BOOK_Class> BOOKlist = new List<BOOK_Class>();

    /// <summary>
    /// Parents the course under the grade's "CourseList" child but does not add it to the grade's
    /// CourseList.
    /// </summary>
    public Course_Class(Grade_Class Grade, String name)
    {
        Name = name;
        if (name != null)
        {
            GameObject Course = (GameObject)Resources.Load("Course");
            CourseObj = JLToolClass.JL_NGUI_Instantiate(Course, Grade.GradeObj.transform.FindChild("CourseList").gameObject, name);
            Course = null;      
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Creates the course with no parent, ready for Grade_Class.Add_ExistsCourse.
    /// </summary>
    public Course_Class(String name)
    {
        Name = name;
        if (name != null)
        {
            GameObject coursePrefab = (GameObject)Resources.Load("Course");
            CourseObj = JLToolClass.JL_NGUI_Instantiate(coursePrefab, null, name);            
            coursePrefab = null;
            System.GC.Collect();
        }
    }
    /// <summary>
    /// 增加存在的BOOK
    /// </summary>
    /// <param name="Book"></param>
    /// <returns></returns>
    public BOOK_Class Add_ExistsBook(BOOK_Class Book)
    {
        foreach (BOOK_Class existing in BOOKlist)
        {
            // Names compare with string ==, so matching is exact and case-sensitive: "Book A" and
            // "book a" stay separate books.
            if (existing.Name == Book.Name)
            {
                // The duplicate's fresh object is destroyed and the listed book is returned, so
                // callers must use the return value rather than the book they passed.
                GameObject.Destroy(Book.BookObj);
                return Get_Book(Book.Name);
            }
        }

        Book.BookObj.transform.parent = CourseObj.transform;
        // The drag target is the UIScrollView four levels above the book once it is reparented, so
        // this depends on that exact depth in the hierarchy.
        Book.BookObj.GetComponent<UIDragScrollView>().scrollView = Book.BookObj.transform.parent.parent.parent.parent.gameObject.GetComponent<UIScrollView>();
        Book.BookObj.transform.localPosition = Vector3.zero;
        Book.BookObj.transform.localScale = Vector3.one;
        // Scrolls the course view back to its start after each added book.
        CourseObj.GetComponent<UIScrollView>().ResetPosition();
        BOOKlist.Add(Book);
        return Book;
    }
    /// <summary>
    /// 增加不存在的BOOK
    /// </summary>
    /// <param name="name"></param>
    /// <param name="cood"></param>
    /// <returns></returns>
    public BOOK_Class Add_Book(String name, String cood)
    {
        // A null name builds no object, so this path needs a non-null name.
        BOOK_Class Book = new BOOK_Class(name, cood);
        return Add_ExistsBook(Book);
    }
    /// <summary>
    /// 根据name获取BOOK
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public BOOK_Class Get_Book(String name)
    {
        // Returns the first match, or null when no book has that name.
        foreach (BOOK_Class Book in BOOKlist)
        {
            if (Book.Name == name)
            {
                return Book;
            }
        }
        return null;
    }
}




[System.Serializable]

public class Grade_Class
{
    public String Name;                     //知识点标题
    public GameObject GradeObj;            //BOOK物体
    public GameObject GradeLabel;
    public List<Course_Class> CourseList = new List<Course_Class>();

    /// <summary>
    /// Parents the grade under the version's "GradeList" child and resets that scroll view, without
    /// adding it to GreadeList.
    /// </summary>
    public Grade_Class(Versions_Class Version, String name)
    {
        Name = name;
        if (name != null)
        {
            GameObject Grade = (GameObject)Resources.Load("Grade");
            GradeObj = JLToolClass.JL_NGUI_Instantiate(Grade, Version.VersionsObj.transform.FindChild("GradeList").gameObject, name);
            Version.VersionsObj.transform.FindChild("GradeList").gameObject.GetComponent<UIScrollView>().ResetPosition();
            CreatGradeLabel(name);
            Grade = null;
            System.GC.Collect();
        }
    }

    public Grade_Class(String name)
    {
        Name = name;
        if (name != null)
        {
            GameObject Grade = (GameObject)Resources.Load("Grade");
            GradeObj = JLToolClass.JL_NGUI_Instantiate(Grade, null, name);
            CreatGradeLabel(name);
            Grade = null;
            System.GC.Collect();
        }
    }

    public void CreatGradeLabel(String name)
    {
        // The prefab needs a direct child named "GradeLabel" carrying a UILabel.
        GradeLabel = GradeObj.transform.Find("GradeLabel").gameObject;
        GradeLabel.GetComponent<UILabel>().text = name;
    }

    /// <summary>
    /// 增加存在的Course
    /// </summary>
    /// <param name="Course"></param>
    /// <returns></returns>
    public Course_Class Add_ExistsCourse(Course_Class Course)
    {
        foreach (Course_Class existing in CourseList)
        {
            // Same exact-name rule as books: a duplicate's object is destroyed and the listed
            // course returned.
            if (Course.Name == existing.Name)
            {
                GameObject.Destroy(Course.CourseObj);
                return Get_CourseForName(Course.Name);
            }
        }
        // Unlike books and grades, a course is added to the list before it is reparented, and no
        // scroll view is reset.
        CourseList.Add(Course);
        Course.CourseObj.transform.parent = GradeObj.transform.FindChild("CourseList");
        Course. CourseObj.transform.localPosition = Vector3.zero;
        Course.CourseObj.transform.localScale = Vector3.one;
        return Course;
    }
    /// <summary>
    /// 增加不存在的Course
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Course_Class Add_Course(String name)
    {
        Course_Class Course = new Course_Class(name);
        return Add_ExistsCourse(Course);
    }
    /// <summary>
    /// 根据name获取Course
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Course_Class Get_CourseForName(String name)
    {
        foreach (Course_Class course in CourseList)
        {
            if (course.Name == name)
            {
                return course;
            }
        }
        return null;
    }
}

[System.Serializable]
public class Versions_Class
{
    public GameObject VersionsObj;          //知识点物体
    public GameObject TabButton;            //知识点物体
    public String VersionsName = String.Empty;         //知识点标题
    public String VersionsCode = String.Empty;         //版本唯一标识

    /// <summary>
    /// One entry per distinct grade name as kept by Add_ExistsGreade, in insertion order.
    /// </summary>
    public List<Grade_Class> GreadeList = new List<Grade_Class>();

    public Versions_Class(String Versions, String Code)
    {
        VersionsName = Versions;
        VersionsCode = Code;
        // VersionsObj has no initializer, so this check is always true in the constructor and an
        // object is created even for a null name.
        if (VersionsObj == null)
        {
            GameObject Version = (GameObject)Resources.Load("Versions");
            // Camera.main is only a first parent; the next line moves the object under the
            // "VersionsList" sibling of JLSelectVersion.VersionCase, so both must exist when a
            // version is built.
            VersionsObj = JLToolClass.JL_NGUI_Instantiate(Version, Camera.main.gameObject, Versions);
            VersionsObj.transform.parent = JLSelectVersion.VersionCase.transform.parent.FindChild("VersionsList").transform;
            CreatTabButton(VersionsName);
            Version = null;
            // Reset after reparenting so the new parent's transform leaves no offset or scale on
            // the object.
            VersionsObj.transform.localPosition = Vector3.zero;
            VersionsObj.transform.localScale = Vector3.one;
            System.GC.Collect();
        }
    }
    /// <summary>
    /// 增加已存在的知识点
    /// </summary>
    /// <param name="GradeTem"></param>
    /// <returns></returns>
    public Grade_Class Add_ExistsGreade(Grade_Class GradeTem)
    {
        foreach (Grade_Class existing in GreadeList)
        {
            if (existing.Name == GradeTem.Name)
            {
                GameObject.Destroy(GradeTem.GradeObj);
                return Get_GreadeForName(GradeTem.Name);
            }
        }
        GreadeList.Add(GradeTem);
        // Grades go under the version's "GradeList" child, whose UIScrollView is reset once the
        // grade is placed.
        GradeTem.GradeObj.transform.parent = VersionsObj.transform.FindChild("GradeList");
        GradeTem.GradeObj.transform.localPosition = Vector3.zero;
        GradeTem.GradeObj.transform.localScale = Vector3.one;
        GradeTem.GradeObj.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        return GradeTem;
    }
    /// <summary>
    /// 增加不存在的Grade
    /// </summary>
    /// <param name="GradeName"></param>
    /// <returns></returns>
    public Grade_Class Add_Greade(String GradeName)
    {
        Grade_Class Grade = new Grade_Class(GradeName);
        // Returns the existing grade when the name is taken, so the result may not be the object
        // built on the line above.
        return Add_ExistsGreade(Grade);
    }

    /// <summary>
    ///  根据name获取Grade
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Grade_Class Get_GreadeForName(String name)
    {
        foreach (Grade_Class Grade in GreadeList)
        {
            if (name == Grade.Name)
            {
                return Grade;
            }
        }
        return null;
    }



 


    /// <summary>
    /// 初一上册按钮
    /// </summary>
    /// <param name="go"></param>
    public void TabButtonOnClick(GameObject go)
    {
        JLSelectVersion.EntVersionTab(go);
    }
    public void CreatTabButton(String name)
    {
        // Every version's tab is placed at the same local position (-382, 223, 0) within its own
        // version object.
        TabButton = VersionsObj.gameObject.transform.FindChild("Tab").gameObject;
        SetTabButtonPosition(new Vector3(-382, 223, 0));
        SetTabButtonName(name);
        UIEventListener.Get(TabButton).onClick += TabButtonOnClick;
    }
    public void SetTabButtonPosition(Vector3 Position)
    {
        if (TabButton != null)
        {
            TabButton.transform.localPosition = Position;
        }
    }
    public void SetTabButtonName(String name)
    {
        if (TabButton != null)
        {
            // The label is looked up at Animation/Label under the tab.
            TabButton.transform.FindChild("Animation").FindChild("Label").GetComponent<UILabel>().text = name;
        }
    }

}
