using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 题目模型. A question row's layout JSON (QUESTION.ucontent) is read into the model of its type
/// by SaveQuestionApi; the same JSON, with the answers given, is what SaveQuestionApi writes back.
/// answer holds the correct answers, one string array per answer slot (as RealQuestion.answer):
/// A1/A2 one slot per row of SelectionBox (the SerialNums to tick), B1/F1/D1 one slot per box
/// (its text, "true" or "false"), B2 one slot per row (the texts to list, in any order), E1 one
/// slot per CollectionBox (the SerialNums sorted into it), E2 one slot per CollectionBox (the
/// SerialNum placed in it).
/// </summary>
public class QuestionModel
{
    public string BaseType = string.Empty;
    public string QID = string.Empty;
    //用时(秒)
    public int LastTime;
    //是否答对
    public bool IsTrueOrFalse;
    public ContentModel[] Content = new ContentModel[0];
    //讲解
    public ContentModel[] Prompt;
    //正确答案
    public string[][] answer;

    private float startTime = -1;
    private float useTime;

    //开始计时
    public void Start()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// Adds the time since Start (a question may be visited several times) and grades the answers
    /// given: right only when every slot holds exactly its correct answers.
    /// </summary>
    public void Stop()
    {
        if (startTime >= 0)
        {
            useTime += Time.time - startTime;
            startTime = -1;
            LastTime = (int)useTime;
        }
        string[][] given = GetAnswer();
        IsTrueOrFalse = answer != null && answer.Length == given.Length;
        for (int i = 0; IsTrueOrFalse && i < given.Length; i++)
        {
            IsTrueOrFalse = SameSet(given[i], answer[i]);
        }
    }

    //回答的结果, e.g. [["B"]] or [["7"],["#3/4#"]]
    public string GetResult()
    {
        return JsonMapper.ToJson(GetAnswer());
    }

    //按答案格的形状取出所作答案
    protected virtual string[][] GetAnswer()
    {
        return new string[0][];
    }

    static bool SameSet(string[] a, string[] b)
    {
        if (b == null || a.Length != b.Length)
        {
            return false;
        }
        List<string> rest = new List<string>();
        foreach (string s in b)
        {
            rest.Add(s.Trim());
        }
        foreach (string s in a)
        {
            if (!rest.Remove(s.Trim()))
            {
                return false;
            }
        }
        return true;
    }

    //勾选为"true"的序号
    protected static string[][] Ticked(SelectionBoxModel[][] _box)
    {
        string[][] r = new string[_box.Length][];
        for (int i = 0; i < _box.Length; i++)
        {
            List<string> row = new List<string>();
            foreach (SelectionBoxModel m in _box[i])
            {
                if (m.result.GetResultStr() == "true")
                {
                    row.Add(m.SerialNum);
                }
            }
            r[i] = row.ToArray();
        }
        return r;
    }

    //每格一个答案格(空格为空)，或每行一个答案格
    protected static string[][] Filled(ResultModel[][] _rows, bool _perRow)
    {
        List<string[]> r = new List<string[]>();
        foreach (ResultModel[] row in _rows)
        {
            List<string> texts = new List<string>();
            foreach (ResultModel m in row)
            {
                string s = m.GetResultStr();
                if (_perRow)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        texts.Add(s);
                    }
                }
                else
                {
                    r.Add(string.IsNullOrEmpty(s) ? new string[0] : new string[] { s });
                }
            }
            if (_perRow)
            {
                r.Add(texts.ToArray());
            }
        }
        return r.ToArray();
    }

    protected static ResultModel[][] Results(FillBlanksRectModel[][] _rows)
    {
        return Array.ConvertAll(_rows, row => Array.ConvertAll(row, m => m.result));
    }
}

//单选
public class A1Model : QuestionModel
{
    public SelectionBoxModel[][] SelectionBox = new SelectionBoxModel[0][];
    protected override string[][] GetAnswer() { return Ticked(SelectionBox); }
}

//多选
public class A2Model : QuestionModel
{
    public SelectionBoxModel[][] SelectionBox = new SelectionBoxModel[0][];
    protected override string[][] GetAnswer() { return Ticked(SelectionBox); }
}

//填空
public class B1Model : QuestionModel
{
    public FillBlanksRectModel[][] FillBlanksRect = new FillBlanksRectModel[0][];
    protected override string[][] GetAnswer() { return Filled(Results(FillBlanksRect), false); }
}

//列举
public class B2Model : QuestionModel
{
    public FillBlanksRectModel[][] FillBlanksRect = new FillBlanksRectModel[0][];
    protected override string[][] GetAnswer() { return Filled(Results(FillBlanksRect), true); }
}

//判断
public class D1Model : QuestionModel
{
    public TrueOrFalseRectModel[][] SelectionBox = new TrueOrFalseRectModel[0][];
    protected override string[][] GetAnswer()
    {
        return Filled(Array.ConvertAll(SelectionBox, row => Array.ConvertAll(row, m => m.result)), false);
    }
}

//分类
public class E1Model : QuestionModel
{
    public CollectionBoxModel[] CollectionBox = new CollectionBoxModel[0];
    public ElementModel[] Element = new ElementModel[0];

    protected override string[][] GetAnswer()
    {
        return Array.ConvertAll(CollectionBox, m => m.result.GetResultArr().ToArray());
    }

    public ElementModel SerialNumToElement(string _serialNum)
    {
        return Array.Find(Element, m => m.SerialNum == _serialNum);
    }

    //还没有放进任何框的元素才画在原处
    public bool IsElementDraw(ElementModel _element)
    {
        return !Array.Exists(CollectionBox, m => m.result.GetResultArr().Contains(_element.SerialNum));
    }
}

//排序
public class E2Model : QuestionModel
{
    public CollectionBoxModel[] CollectionBox = new CollectionBoxModel[0];
    public ElementModel[] Element = new ElementModel[0];

    protected override string[][] GetAnswer()
    {
        return Filled(new ResultModel[][] { Array.ConvertAll(CollectionBox, m => m.result) }, false);
    }

    public ElementModel SerialNumToElement(string _serialNum)
    {
        return Array.Find(Element, m => m.SerialNum == _serialNum);
    }

    public bool IsElementDraw(ElementModel _element)
    {
        return !Array.Exists(CollectionBox, m => m.result.GetResultStr() == _element.SerialNum);
    }
}

//计算(键盘作答的格子，同填空)
public class F1Model : QuestionModel
{
    public FillBlanksRectModel[][] FillBlanksRect = new FillBlanksRectModel[0][];
    protected override string[][] GetAnswer() { return Filled(Results(FillBlanksRect), false); }
}

//一次任务的题目
public class TaskModel
{
    public QuestionModel[] questionModel;
}
