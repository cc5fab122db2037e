/*
 * Drives a text keypad whose child buttons type their own names into LABEL and send that text to a
 * bound field's UserDataModel. Set_UIInputObject binds the answer field and its "Label" child, and
 * Set_UIInput binds a UIInput. Every frame, UpdateObject and UpdateLabel copy text between LABEL
 * and those targets in a direction chosen by KeyInput. Once Set_UIInput has run, OnGUI sets
 * KeyInput to false after a hardware key and to true after a mouse event. Enter or the down button
 * writes the answer and destroys the keypad.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;


public class keyBoardNew : MonoBehaviour
{
    [System.Serializable]
    public enum State
    {
        _StateInteger,
        _StateScore,
        _StateIntandScore
    }

    public State StateKey = State._StateInteger;

    public GameObject KeyAll;

    public GameObject[] Keylist;
    //显示分数Lable
    public UILabel LABEL;
    //实时分数
    public UILabel UIInputLABEL;
    //读取数据
    public UIInput _UIInput_G;
    //父物体
    public GameObject UIInput_G;
    //答案
    public string S_Answer;
    //Enter键
    public GameObject Ent;

    public GameObject down;


    /// <summary>
    /// Set true by Set_UIInput and false by Set_UIInputObject; while it is false, OnGUI leaves
    /// KeyInput unchanged.
    /// </summary>
    public bool KeyBoadStart = false;

    public bool KeyInput = true;

    void Start()
    {
        Get_KeyList();

        UIEventListener.Get(Ent).onClick += EntonClick;//Enter键 
        UIEventListener.Get(down).onClick += EntonClick;//Enter键 
    }

    /// <summary>
    /// 回车键
    /// </summary>
    public void EntonClick(GameObject go)
    {
        AddTheAnswer();
        Destroy(gameObject);
    }

    /// <summary>
    /// True means the next Changecase press turns letter keys to upper case; the value flips after
    /// each press.
    /// </summary>
    private bool changecase = true; //是否进行大小写转换

    void OnGUI()
    {
        if (KeyBoadStart)
        {
            Event e = Event.current;
            if (e.isKey)
            {
                KeyInput = false;
            }
            if (e.isMouse)
            {
                KeyInput = true;
            }
        }
    }

    void Update()
    {
        UpdateObject();
        UpdateLabel(LABEL);
    }
    /// <summary>
    /// 点击范围自动关闭
    /// </summary>
    void ClickOntheArea()
    {
        // A left press outside a 2048 by 800 pixel rectangle, whose corner is 1024 left of and 900
        // below the keypad's screen position, closes the keypad. For a keypad at (1024, 1000), the
        // rectangle covers x 0 to 2048 and y 100 to 900.
        Vector3 ScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (Input.GetMouseButtonDown(0))
        {
            if (!new Rect(ScreenPos.x - 1024, ScreenPos.y - 900, 2048.0f, 800.0f).Contains(Input.mousePosition))
            {
                Debug.Log("进入区域");
                EntonClick(null);
            }

        }
    }

    public void empty()
    {
        LABEL.text = string.Empty;
    }

    /// <summary>
    /// 设置父物体
    /// </summary>
    public void Set_UIInputObject(GameObject _parent)
    {
        // Resets both flags, so with KeyInput false UpdateLabel copies LABEL into the field's
        // label every frame; LABEL starts out with that label's text.
        KeyBoadStart = false;
        KeyInput = false;
        UIInput_G = _parent;
        if (UIInput_G == null)
        {
            return;
        }
        StateKey = State._StateInteger;
        Set_LabelPrefab(UIInput_G);
        Set_InpurtLabel(UIInput_G);
    }

    public void Set_UIInput(GameObject obj)
    {
        KeyBoadStart = true;
        // Enables the event tracking in OnGUI. A non-empty value is loaded into LABEL, while an
        // empty one keeps LABEL's current text.
        _UIInput_G = obj.GetComponent<UIInput>();
        if (_UIInput_G.value != string.Empty)
        {
            LABEL.text = _UIInput_G.value;

        }
    }
    public void UpdateObject()
    {
        // With KeyInput true, LABEL is written into the UIInput; after a hardware key the
        // direction reverses, so typing directly in the input reaches LABEL.
        if (_UIInput_G)
        {
            if (KeyInput)
            {
                _UIInput_G.value = LABEL.text;
            }
            else
            {
                LABEL.text = _UIInput_G.value;
            }
        }
    }

    /// <summary>
    /// 设置Label-Prefab
    /// </summary>
    /// <param name="_parent"></param>
    void Set_LabelPrefab(GameObject _parent)
    {
        if (_parent == null)
        {
            return;
        }
        else
        {
            Set_ViewLabel(_parent.transform.FindChild("Label").GetComponent<UILabel>());
        }
    }
    public void Set_ViewLabel(UILabel _label)
    {
        // Copies the text only, so LABEL keeps pointing at the keypad's own label.
        LABEL.text = _label.text;
    }

    /// <summary>
    /// 设置Label-Prefab
    /// </summary>
    /// <param name="_parent"></param>
    public void Set_InpurtLabel(GameObject _parent)
    {
        if (_parent == null)
        {
            return;
        }
        else
        {
            UIInputLABEL = _parent.transform.FindChild("Label").GetComponent<UILabel>();
        }
    }

    public void UpdateLabel(UILabel _label)
    {
        // Runs after UpdateObject each frame. With KeyInput true, the field's label overwrites
        // LABEL; with it false, LABEL overwrites the field's label.
        if (UIInputLABEL == null)
        {
            return;
        }
        if (KeyInput)
        {
            LABEL.text = UIInputLABEL.text;
        }
        else
        {
            UIInputLABEL.text = LABEL.text;
        }
    }

    /// <summary>
    /// 获取所有按钮
    /// </summary>
    void Get_KeyList()
    {
        // Rebuilds Keylist from KeyAll's direct children and assigns handlers with =, replacing
        // any earlier ones. Every child types its name except "Delete", "Changecase" and
        // "ScoreKey", which gets no click handler.
        Keylist = new GameObject[KeyAll.transform.childCount];
        for (int i = 0; i < KeyAll.transform.childCount; i++)
        {
            Keylist[i] = KeyAll.transform.GetChild(i).gameObject;
            UIEventListener.Get(Keylist[i]).onClick = KeyOnClick;
            if (Keylist[i].name == "Delete")
                UIEventListener.Get(Keylist[i]).onClick = DleteKeyOnClick;
            else if (Keylist[i].name == "Changecase")
                UIEventListener.Get(Keylist[i]).onClick = ChangecaseKeyOnClick;
            else if (Keylist[i].name == "ScoreKey")
                UIEventListener.Get(Keylist[i]).onClick = null;
        }
    }

    void ChangecaseKeyOnClick(GameObject go)
    {
        foreach (GameObject _go in Keylist)
        {
            // Every key is passed to Changecase, which ignores all but single-letter names.
            if (changecase)
                Changecase(_go, "ToUpper");
            else
                Changecase(_go, "ToLower");
        }
        changecase = !changecase;
    }

    void DleteKeyOnClick(GameObject go)
    {
        string text = LABEL.text;
        if (text.Length > 0)
            LABEL.text = text.Substring(0, text.Length - 1);
        text = null;
        AddTheAnswer();
    }

    void KeyOnClick(GameObject go)
    {
        // The button's GameObject name is the typed text, so renaming letter keys in Changecase
        // changes what they type.
        LABEL.text += go.name;
        AddTheAnswer();
    }

    void Changecase(GameObject _go, string _case)
    {
        string sName = _go.name;

        Regex reg = new Regex(@"^[a-zA-Z]");
        // Matches exactly one ASCII letter: the pattern needs a leading letter and the length
        // check rules out anything longer.
        if (reg.IsMatch(sName) && sName.Length <= 1)
        {
            if (_case == "ToUpper")
            {
                _go.name = LowerToUpper(sName);
            }
            else if (_case == "ToLower")
            {
                _go.name = UpperToLower(sName);
            }
            // The "Label" child's sprite is switched to one named after the new key name, so the
            // atlas needs a sprite for each case.
            _go.transform.FindChild("Label").GetComponent<UISprite>().spriteName = _go.name;
            _go.transform.FindChild("Label").GetComponent<UISprite>().MakePixelPerfect();
        }
        reg = null;
        sName = null;
    }
    private static string LowerToUpper(string in_str)
    {
        char[] ch_in = in_str.ToCharArray();
        for (int i = 0; i < in_str.Length; i++)
        {
            // Shifts by the ASCII distance between cases: 'c' (99) becomes 65 + 2 = 67, which is
            // 'C'.
            if (ch_in[i] >= 'a' && ch_in[i] <= 'z') ch_in[i] = System.Convert.ToChar(65 + (ch_in[i] - 97)); //System.Convert.ToChar 表示强制转化
        }
        string outStr = new string(ch_in);  //char[] 强制转化为string
        return outStr; //把大写 返回
    }

    private static string UpperToLower(string in_str)
    {
        char[] ch_in = in_str.ToCharArray();
        for (int i = 0; i < in_str.Length; i++)
        {
            if (ch_in[i] >= 'A' && ch_in[i] <= 'Z') ch_in[i] = System.Convert.ToChar(97 + (ch_in[i] - 65));
        }
        string outStr = new string(ch_in);
        return outStr;
    }

    /// <summary>
    /// 参考XML 栏位
    /// </summary>
    public void AddTheAnswer()
    {
        // Sends LABEL's text as typed, only when a field is bound and has a UserDataModel;
        // S_Answer is emptied afterwards.
        if (UIInput_G != null)
        {
            S_Answer = LABEL.text;
            if (UIInput_G.GetComponent<UserDataModel>())
            {
                UIInput_G.GetComponent<UserDataModel>().fillmodel.result.SetResult(S_Answer);
            }
            S_Answer = string.Empty;
        }
    }
}
