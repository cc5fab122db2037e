/*
 * Drives an on-screen keypad that fills one answer field, either as a plain number or as a
 * fraction with an optional whole part. Start binds the keypad to UIInput_G and wires the buttons.
 * Each key press writes to LABEL in integer mode and to whichever input InputLABEL points at, then
 * AddTheAnswer rebuilds the answer string for the field's UserDataModel. In fraction mode, Update
 * keeps a temporary "LS" preview in step with the three inputs, and Enter replaces it with a
 * committed child named "Item0" cloned from ScorePrefad. LABEL, the three inputs, Score_Prefad and
 * Score_UIInput_Ga are shared by most methods.
 */
using UnityEngine;
using System;

//分数键盘

public class MinKeyBoardNew : MonoBehaviour
{
    //小键盘按钮
    public GameObject[] key;
    //删除按钮
    public GameObject DeleteKey;
    //分数按钮
    public GameObject ScoreKey;
    //Tab按钮
    public GameObject TabKey;
    //输入框标签
    public UIInput InputLABEL;
    //显示分数Label
    public UILabel LABEL;
    //分数窗口
    public GameObject ScoreKeyWindows;
    //整体窗口
    public GameObject KeyWindows;
    //显示分数Label
    public GameObject ScoreLaber;

    /// <summary>
    /// True while the fraction panel is shown. ScoreKeyTabOnClick flips it and sets StateKey to
    /// match. UpdateScore does nothing while it is false, and creatScorePrefad needs it true.
    /// </summary>
    public bool Bool_ScoreWindows = false;

    /// <summary>
    /// 输入框分子
    /// </summary>
    public UIInput InputFZ;
    /// <summary>
    /// 输入框分母
    /// </summary>
    public UIInput InputFM;
    /// <summary>
    /// 输入框整数
    /// </summary>
    public UIInput InputZS;

    /// <summary>
    /// Chooses integer or fraction entry. KeyWindowsAmtion moves the window by it, and EntonClick
    /// builds an "Item0" child only in _StateScore.
    /// </summary>
    [System.Serializable]
    public enum State
    {
        _StateInteger,
        _StateScore
    }
    public State StateKey = State._StateInteger;

    //Prefab 分子分母
    public GameObject[] ScorePrefad;
    //Prefab 分子分母
    public GameObject Score_Prefad;
    //父物体
    public GameObject UIInput_G;

    //答案
    public string S_Answer;

    //Enter键
    public GameObject Ent;

    /// <summary>
    /// Template for the live preview. creatScorePrefad clones it under UIInput_G as "LS", and
    /// UpdateScore expects children named "fenzi" and "fenmu", with "zhenshu" optional.
    /// </summary>
    public GameObject Score_UIInput_G;
    /// <summary>
    /// The live preview instance, or null. creatScorePrefad makes at most one because it returns
    /// while this is set; EntonClick, DownKeyOnClick and DeleteKeyOnClick destroy it.
    /// </summary>
    public GameObject Score_UIInput_Ga;

    /// <summary>
    /// 创建分数
    /// </summary>
    void creatScorePrefad()
    {
        // Returns early when no field is bound, when the field already holds a committed "Item0"
        // fraction, or when a preview already exists. A preview appears only once both InputFZ and
        // InputFM hold text.
        if (UIInput_G == null)
        {
            return;
        }

        //判断输入框中是否存在Item，如果存在直接返回
        if (UIInput_G.transform.FindChild("Item" + 0) != null)
        {
            return;
        }
        //判断分数没有存在，如果存在直接返回
        if (Score_UIInput_Ga != null)
        {
            return;
        }

        //实现判断分数键盘中的数据是否为空
        if (Bool_ScoreWindows && InputFM.value.Length > 0 && InputFZ.value.Length > 0)
        {
            // Clears LABEL so that AddTheAnswer, which uses a non-empty LABEL first, builds the
            // fraction form instead.
            LABEL.text = string.Empty;

            Score_UIInput_Ga = Instantiate(Score_UIInput_G) as GameObject;
            Score_UIInput_Ga.transform.parent = UIInput_G.transform;
            Score_UIInput_Ga.transform.localPosition = new Vector3(90, -50, 0);
            Score_UIInput_Ga.transform.localScale = Vector3.one;
            Score_UIInput_Ga.name = "LS";
        }
    }

    /// <summary>
    /// Runs every frame from Update and, in fraction mode only, copies InputFZ, InputFM and InputZS
    /// into the "fenzi", "fenmu" and "zhenshu" children of both the preview and the committed
    /// "Item0". This way edits show without a separate refresh.
    /// </summary>
    void UpdateScore()
    {
        if (Bool_ScoreWindows)
        {
            int zs;
            if (Score_UIInput_Ga != null)
            {
                Score_UIInput_Ga.transform.FindChild("fenzi").GetComponent<UIInput>().value = InputFZ.value;//分子
                Score_UIInput_Ga.transform.FindChild("fenmu").GetComponent<UIInput>().value = InputFM.value;//分母
                if (Score_UIInput_Ga.transform.FindChild("zhenshu"))
                {
                    Score_UIInput_Ga.transform.FindChild("zhenshu").GetComponent<UIInput>().value = InputZS.value;//整数
                    if (int.TryParse(InputZS.value, out zs))
                    {
                        // Shifts the preview right to make room for the whole part: x 95 for one
                        // digit and x 115 for values above 9. A whole part that is no whole number
                        // (empty, ".", "%", "3." or too long) leaves it in place.
                        if (zs > 0)
                        {
                            Score_UIInput_Ga.transform.localPosition = new Vector3(95, -50, 0);
                        }
                        if (zs > 9)
                        {
                            Score_UIInput_Ga.transform.localPosition = new Vector3(115, -50, 0);
                        }
                    }
                }
            }
            // Same mirroring and position shift for the committed "Item0" child, whether it was
            // loaded by Get_ScorePrefab or created by CreatScore_Prefad.
            if (Score_Prefad != null)
            {
                Score_Prefad.transform.FindChild("fenzi").GetComponent<UIInput>().value = InputFZ.value;//分子
                Score_Prefad.transform.FindChild("fenmu").GetComponent<UIInput>().value = InputFM.value;//分母
                if (Score_Prefad.transform.FindChild("zhenshu"))
                {
                    Score_Prefad.transform.FindChild("zhenshu").GetComponent<UIInput>().value = InputZS.value;//整数
                    if (int.TryParse(InputZS.value, out zs))
                    {
                        if (zs > 0)
                        {
                            Score_Prefad.transform.localPosition = new Vector3(95, -50, 0);
                        }
                        if (zs > 9)
                        {
                            Score_Prefad.transform.localPosition = new Vector3(115, -50, 0);
                        }
                    }
                }
            }
        }
    }

    void Start()
    {
        // Binding whatever UIInput_G holds from the Inspector also picks the starting mode before
        // the button listeners are attached.
        Set_UIInputObject(UIInput_G);//设置UIInput的父物体
        OnClickListener();
    }

    void Update()
    {
        UpdateScore();
    }
    /// <summary>
    /// 点击范围自动关闭
    /// </summary>
    void ClickOntheArea()
    {
        // Treats a 250 by 360 pixel rectangle hanging down from the keypad's screen position as
        // the keypad, and a left press outside it closes the keypad through EntonClick. For a
        // keypad at screen (400, 500), the rectangle spans x 400 to 650 and y 140 to 500.
        Vector3 ScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (Input.GetMouseButtonDown(0))
        {
            if (!new Rect(ScreenPos.x, ScreenPos.y - 360.0f, 250.0f, 360.0f).Contains(Input.mousePosition))
            {
                EntonClick(null);
            }
        }
    }

    void KeyWindowsAmtion()
    {
        // Slides KeyWindows to local y -185 in fraction mode and back to 0 in integer mode. The
        // numbered Debug.Log calls here and in the mode methods only trace progress.
        if (StateKey == State._StateScore)
        {
            iTween.MoveTo(KeyWindows, iTween.Hash("y", -185, "Time", 1, "islocal", true));
            Debug.Log("10");
        }
        else if (StateKey == State._StateInteger)
        {
            iTween.MoveTo(KeyWindows, iTween.Hash("y", 0, "Time", 1, "islocal", true));
            Debug.Log("11");
        }
        Debug.Log("12");
    }

    /// <summary>
    /// 设置回调方法
    /// </summary>
    void OnClickListener()
    {
        // Each keypad button appends its own GameObject name, so a key object named "7" types 7.
        // TabKey and Ent both close the keypad through EntonClick. Clicking any of the three
        // fraction inputs makes it the typing target.
        for (int i = 0; i < key.Length; i++)
        {
            UIEventListener.Get(key[i]).onClick += DownKeyOnClick;//分数键盘小数字
        }
        UIEventListener.Get(DeleteKey).onClick += DeleteKeyOnClick;//删除
        UIEventListener.Get(ScoreKey).onClick += ScoreKeyTabOnClick;//切换窗口
        UIEventListener.Get(TabKey).onClick += EntonClick;//定义Tab键

        UIEventListener.Get(InputFZ.gameObject).onClick += ScoreKeyOnClick;//分子分母栏  
        UIEventListener.Get(InputFM.gameObject).onClick += ScoreKeyOnClick;//分子分母 
        UIEventListener.Get(InputZS.gameObject).onClick += ScoreKeyOnClick;//整数栏

        UIEventListener.Get(Ent).onClick += EntonClick;//Enter键   

    }

    public void Set_UIInputLabel(UIInput _LABEL)
    {
        InputLABEL = _LABEL;
    }
    /// <summary>
    /// Replaces the reference, so later keypad digits go straight into the bound field's own label.
    /// </summary>
    public void Set_ViewLabel(UILabel _label)
    {
        LABEL = _label;
    }

    /// <summary>
    /// 回车键
    /// </summary>
    public void EntonClick(GameObject _parent)
    {
        // Commits and closes: deselects the three inputs, removes the preview, builds "Item0" in
        // fraction mode, writes the answer, then destroys this keypad. If any step throws, for
        // example on an out-of-range ScorePrefad index, the exception is logged and the keypad
        // stays open, because Destroy(gameObject) comes last in the try.
        try
        {
            Set_ScoreSelected(InputFM, false);
            Set_ScoreSelected(InputFZ, false);
            Set_ScoreSelected(InputZS, false);
            if (Score_UIInput_Ga)
            {
                Destroy(Score_UIInput_Ga);
            }
            if (StateKey == State._StateScore)
            {
                CreatScore_Prefad();
            }
            AddTheAnswer();
            Destroy(gameObject);
        }
        catch (Exception e)
        {
            Debug.LogError("错误消息" + e.Message);
        }

    }

    /// <summary>
    /// 设置Label-Prefab
    /// </summary>
    /// <param name="_parent"></param>
    void Set_LabelPrefab(GameObject _parent)
    {
        // With a field bound, points LABEL at the field's child named "Label"; a null parent
        // leaves LABEL unchanged.
        if (_parent == null)
        {
            return;
        }
        else
        {
            Set_ViewLabel(_parent.transform.FindChild("Label").GetComponent<UILabel>());
        }
    }
    /// <summary>
    /// 设置父物体
    /// </summary>
    public void Set_UIInputObject(GameObject _UIInput_G)
    {
        // Flushes the answer to the previously bound field and empties the fraction inputs before
        // the new field is taken.
        AddTheAnswer();
        ClearNum();
        UIInput_G = _UIInput_G;
        if (UIInput_G == null)
        {
            return;
        }
        // Bool_ScoreWindows is set to the opposite of the wanted mode because ScoreKeyTabOnClick
        // flips it. A field that already has an "Item0" child opens in fraction mode; any other
        // opens in integer mode.
        if (_UIInput_G.transform.FindChild("Item" + 0) != null)
        {
            Bool_ScoreWindows = false;
            ScoreKeyTabOnClick(null);
        }
        else
        {
            Bool_ScoreWindows = true;
            ScoreKeyTabOnClick(null);
        }
        // Reloads the saved fraction from "Item0" into the inputs, binds LABEL to the field's
        // "Label" child, and focuses InputFM as the first typing target.
        Get_ScorePrefab(_UIInput_G);
        Set_LabelPrefab(_UIInput_G);
        Set_ScoreSelected(InputFM, true);
    }

    void TabKeyOnClick(GameObject go)
    {
    }

    void DownKeyOnClick(GameObject go)
    {

        // In integer mode, both fraction objects are removed and the key's name is appended to
        // LABEL, so the field shows a number rather than a fraction.
        if (StateKey == State._StateInteger)
        {
            if (Score_Prefad != null)
            {
                Destroy(Score_Prefad);
            }
            if (Score_UIInput_Ga != null)
            {
                Destroy(Score_UIInput_Ga);
            }
            if (LABEL != null)
            {
                LABEL.text += go.name;
            }

        }
        // The key also goes into the current input target. Set_ScoreKeyWindows makes this InputFM
        // after every mode switch, integer mode included.
        if (InputLABEL != null)
        {
            InputLABEL.value += go.name;
        }

        // A preview is created once both fraction parts have text, and the answer is rebuilt on
        // every key.
        creatScorePrefad();
        AddTheAnswer();
    }

    void DeleteKeyOnClick(GameObject go)
    {
        // Removes one character from both the focused input and LABEL; empty strings are left as
        // they are.
        if (InputLABEL != null)
        {
            if (InputLABEL.value.Length > 0)
                InputLABEL.value = InputLABEL.value.Substring(0, InputLABEL.value.Length - 1);
        }
        if (LABEL != null)
        {
            if (LABEL.text.Length > 0)
                LABEL.text = LABEL.text.Substring(0, LABEL.text.Length - 1);
        }
        // Once either fraction part is empty, the fraction can no longer be shown, so both the
        // committed and preview objects are destroyed.
        if (InputFZ.value == string.Empty || InputFM.value == string.Empty)
        {
            if (Score_Prefad != null)
            {
                Destroy(Score_Prefad);
            }
            if (Score_UIInput_Ga != null)
            {
                Destroy(Score_UIInput_Ga);
            }
        }
        AddTheAnswer();
    }

    void ScoreKeyTabOnClick(GameObject go)
    {
        Debug.Log("1");
        ClearNum();//清空分数数据
        // ClearNum runs before the toggle, so switching modes always discards typed numerator,
        // denominator and whole part.
        Bool_ScoreWindows = !Bool_ScoreWindows;
        // Fraction mode tints the ScoreKey background opaque blue and reloads any saved "Item0"
        // values, which refills the inputs ClearNum just emptied. Integer mode fades the
        // background to a faint white and rebinds LABEL.
        if (Bool_ScoreWindows)
        {
            Debug.Log("2");
            StateKey = State._StateScore;
            ScoreKey.transform.FindChild("background").GetComponent<UISprite>().color = new Color32(8, 125, 254, 255);
            Get_ScorePrefab(UIInput_G);//获取分子分母
            Debug.Log("2-1");
        }
        else
        {
            Debug.Log("3");
            StateKey = State._StateInteger;
            ScoreKey.transform.FindChild("background").GetComponent<UISprite>().color = new Color32(255, 255, 255, 29);
            Debug.Log("3-1");
            Set_LabelPrefab(UIInput_G);
        }
        // Set_ScoreKeyWindows runs last and assigns the same Bool_ScoreWindows value, then shows
        // or hides the fraction panel and focuses InputFM.
        KeyWindowsAmtion();
        Debug.Log("4");
        Set_ScoreKeyWindows(Bool_ScoreWindows);//设置整体窗口
        Debug.Log("4-1");
    }

    //清晰数据
    private void ClearNum()
    {
        InputFZ.value = string.Empty;
        InputFM.value = string.Empty;
        InputZS.value = string.Empty;
    }

    /// <summary>
    /// 设置键盘窗口
    /// </summary>
    /// <param name="_action"></param>
    public void Set_ScoreKeyWindows(bool _action)
    {
        Debug.Log("5");
        Bool_ScoreWindows = _action;
        Debug.Log("6");
        ScoreKeyWindows.SetActive(_action);
        Debug.Log("7");
        Set_ScoreSelected(InputFM, true);
        Debug.Log("8");
        Set_UIInputLabel(InputFM);//获取输入框
        Debug.Log("9");
    }

    /// <summary>
    /// 设置输入框状态
    /// </summary>
    void ScoreKeyOnClick(GameObject go)
    {
        //变色
        SetScoreColor(go);

        // Makes the clicked input the target for later key presses; SetScoreColor shows it at full
        // opacity and the other two at half.
        Set_UIInputLabel(go.GetComponent<UIInput>());
    }

    void SetScoreColor(GameObject go)
    {
        // Drops all three inputs to alpha 0.5 at once (duration 0), then lifts go back to 1. A
        // null go leaves all three dimmed.
        TweenAlpha.Begin(InputFZ.gameObject, 0, 0.5f);
        TweenAlpha.Begin(InputFM.gameObject, 0, 0.5f);
        TweenAlpha.Begin(InputZS.gameObject, 0, 0.5f);

        if (go)
        {
            TweenAlpha.Begin(go, 0, 1);
        }
    }
    /// <summary>
    /// 设置选择框分子分母
    /// </summary>
    /// <param name="_action"></param>
    void Set_ScoreSelected(UIInput _object, bool _action)
    {
        // Selecting also sets NGUI's UICamera.selectedObject and highlights the input. Deselecting
        // clears the global selection whichever input is passed, and dims all three.
        if (_action)
        {
            _object.isSelected = true;
            UICamera.selectedObject = _object.gameObject;
            SetScoreColor(_object.gameObject);
        }
        else
        {
            _object.isSelected = false;
            UICamera.selectedObject = null;
            SetScoreColor(null);
        }
    }

    /// <summary>
    /// 获取分子分母 /10
    /// </summary>
    /// <param name="_parent"></param>
    void Get_ScorePrefab(GameObject _parent)
    {
        if (_parent == null)
        {
            return;
        }
        // Only a child named "Item0" counts as a saved fraction; it becomes Score_Prefad and its
        // values are read into the inputs. Without one, Score_Prefad keeps its earlier value.
        if (_parent.transform.FindChild("Item" + 0))
        {
            Score_Prefad = _parent.transform.FindChild("Item" + 0).gameObject;
            GetScoreData(Score_Prefad);
        }
    }

    /// <summary>
    /// 创建分数
    /// </summary>
    void CreatScore_Prefad()
    {
        if (UIInput_G == null)
        {
            return;
        }

        // A negative index means the inputs cannot form a fraction, so any existing "Item0" is
        // removed and nothing replaces it.
        int point = getShowFration();
        if (point < 0)
        {
            if (Score_Prefad != null)
            {
                Destroy(Score_Prefad);
            }
            return;
        }

        // LABEL is emptied so that AddTheAnswer, which uses a non-empty LABEL first, writes the
        // fraction form.
        if (LABEL)
        {
            LABEL.text = string.Empty;
        }


        // Replaces any earlier committed fraction. The clone is named "Item0" so that
        // Get_ScorePrefab and Set_UIInputObject find it when the field is opened again.
        if (Score_Prefad != null)
        {
            Destroy(Score_Prefad);
        }

        // point is 2, 3 or 4 here, so ScorePrefad needs at least five entries. The child starts at
        // local (90, -50) until a whole part shifts it.
        Score_Prefad = Instantiate(ScorePrefad[point]) as GameObject;
        Score_Prefad.transform.parent = UIInput_G.transform;
        Score_Prefad.name = "Item" + 0;
        Score_Prefad.transform.localPosition = new Vector3(90, -50, 0);
        Score_Prefad.transform.localScale = Vector3.one;

        SetScoreData(Score_Prefad);
    }

    /// <summary>
    /// Reads the "fenzi", "fenmu" and optional "zhenshu" children into the inputs; InputZS keeps
    /// its value when there is no "zhenshu" child.
    /// </summary>
    public void GetScoreData(GameObject _Score_Prefad)
    {
        Debug.Log("获得数据");
        InputFZ.value = _Score_Prefad.transform.FindChild("fenzi").GetComponent<UIInput>().value;//分子
        InputFM.value = _Score_Prefad.transform.FindChild("fenmu").GetComponent<UIInput>().value;//分母
        if (_Score_Prefad.transform.FindChild("zhenshu"))
        {
            InputZS.value = _Score_Prefad.transform.FindChild("zhenshu").GetComponent<UIInput>().value;//整数
        }
    }
    /// <summary>
    /// Reverse of GetScoreData: writes the three inputs into the object's children.
    /// </summary>
    public void SetScoreData(GameObject _Score_Prefad)
    {
        _Score_Prefad.transform.FindChild("fenzi").GetComponent<UIInput>().value = InputFZ.value;//分子
        _Score_Prefad.transform.FindChild("fenmu").GetComponent<UIInput>().value = InputFM.value;//分母
        if (_Score_Prefad.transform.FindChild("zhenshu"))
        {
            _Score_Prefad.transform.FindChild("zhenshu").GetComponent<UIInput>().value = InputZS.value;//整数
        }
    }


    /// <summary>
    /// 获得不同分数类型返回Index
    /// </summary>
    /// <returns>The show fration.</returns>
    int getShowFration()
    {
        // Picks the ScorePrefad index from character counts, not values. It returns 2 when InputFZ
        // and InputFM each have at most two characters and the whole part has zero or one. It
        // returns 3 when both parts have at most two characters and the whole part has exactly
        // two, and 4 when either part is longer than two. For example, whole "12" with "3"/"4"
        // gives 3, and an empty whole with "123"/"4" gives 4.
        if (InputZS == null && InputFM == null && InputFZ == null)
        {
            return -1;
        }
        //获得分数
        if (InputFM.value.Length > 0 && InputFZ.value.Length > 0)
        {
            //判断输入框位数
            if (string.IsNullOrEmpty(InputZS.value))
            {
                if (InputFM.value.Length <= 2 && InputFZ.value.Length <= 2)
                    return 2;
                else
                    return 4;
            }
            else if (InputZS.value.Length == 1)
            {
                if (InputFM.value.Length <= 2 && InputFZ.value.Length <= 2)
                    return 2;
                else return 4;
            }
            else if (InputZS.value.Length == 2)
            {
                if (InputFM.value.Length <= 2 && InputFZ.value.Length <= 2)
                {
                    return 3;
                }
                else
                    return 4;
            }
        }
        // Reached when either fraction part is empty or the whole part has three or more
        // characters.
        return -1;
    }

    /// <summary>
    /// 参考XML 栏位
    /// </summary>
    public void AddTheAnswer()
    {
        // Sends nothing without a bound field or without LABEL. The bound field must carry a
        // UserDataModel, because its fillmodel is read directly.
        if (UIInput_G != null)
        {
            S_Answer = string.Empty;
            if (LABEL != null)
            {
                // A non-empty LABEL means integer entry and is sent as typed, which is why the
                // fraction paths clear LABEL before calling this.
                if (LABEL.text.Length > 0)
                {
                    S_Answer = LABEL.text;
                }
                else
                {


                    // The whole part defaults to "0", and zs stays 0 when InputZS does not parse,
                    // so only a whole part above zero is written out.
                    string ZS = "0";
                    int zs = 0;
                    if (InputZS.value.Length > 0)
                    {
                        ZS = InputZS.value;
                        if (int.TryParse(ZS, out zs) && Score_Prefad != null)
                        {
                            if (zs > 0)
                            {
                                Score_Prefad.transform.localPosition = new Vector3(95, -50, 0);
                            }
                            if (zs > 9)
                            {
                                Score_Prefad.transform.localPosition = new Vector3(115, -50, 0);
                            }
                        }
                    }

                    // For example, InputZS "2" with InputFZ "3" and InputFM "4" gives "#2|3/4#",
                    // and a whole part of "0" with the same parts gives "#3/4#". If either part is
                    // missing, the answer is empty.
                    if (InputFZ.value.Length > 0 && InputFM.value.Length > 0)
                    {
                        // A blank whole part, or one that is no whole number (".", "%", "3." or
                        // too long), takes the plain-fraction branch.
                        if (zs > 0)
                        {
                            S_Answer = "#" + ZS + "|" + InputFZ.value + "/" + InputFM.value + "#";

                        }
                        else
                        {
                            S_Answer = "#" + InputFZ.value + "/" + InputFM.value + "#";
                        }
                    }
                    else
                    {
                        S_Answer = string.Empty;
                    }
                }
                // The result is written even when empty, which replaces whatever the field stored
                // before.
                UIInput_G.GetComponent<UserDataModel>().fillmodel.result.SetResult(S_Answer);
            }
        }
        // S_Answer holds the text only during this call and is empty again afterwards.
        S_Answer = string.Empty;
    }
}
