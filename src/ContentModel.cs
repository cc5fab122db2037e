using System.Collections.Generic;

/// <summary>
/// 题目中的一块内容. type: 1 文字, 2/3 图片, 9 线, 12 分割线 (5, 6, 7 快速复习节点的背景、标题、关闭).
/// text is shown when value is null; w and h are read as whole pixels.
/// </summary>
public class ContentModel
{
    public int type;
    public float x;
    public float y;
    public float w;
    public float h;
    public string value;
    public string text;
    public float angle;
    public bool stretch;
    public int layers;
    public int Anchor;
    public float size;
    public DataModel.LabelColor color;
    public string mp3;
}

//选择框(A1, A2)
public class SelectionBoxModel
{
    public string SerialNum = string.Empty;
    public int x;
    public int y;
    public int w;
    public int h;
    public ResultModel result = new ResultModel();
}

//填空格. keyType 1, 2 用大键盘, 3 用分数小键盘
public class FillBlanksRectModel
{
    public int x;
    public int y;
    public int w;
    public int h;
    public int keyType;
    public ResultModel result = new ResultModel();
}

//判断滑条
public class TrueOrFalseRectModel
{
    public int x;
    public int y;
    public ResultModel result = new ResultModel();
}

//放元素的框(E1 归类框, E2 排序位)
public class CollectionBoxModel
{
    public int x;
    public int y;
    public int w;
    public int h;
    public string name;
    public ResultModel result = new ResultModel();
}

//可拖动的元素
public class ElementModel
{
    public string SerialNum = string.Empty;
    public int x;
    public int y;
    public int w;
    public int h;
    public ContentModel[] contentModel = new ContentModel[0];
}

//快速复习的选项
public class OptionModel
{
    public string text;
    public int x;
    public int y;
    public int w;
    public int h;
}

//快速复习的节点
public class NodeModel
{
    public int x;
    public int y;
    public int w;
    public int h;
    public ContentModel[] contentModel;
}

//复线
public class ConnectionModel
{
}

/// <summary>
/// 作答结果. value holds one answer ("true"/"false", the typed text, an element's SerialNum);
/// arr holds the SerialNums dropped into an E1 box, with each one's place {x, y, w, h}.
/// </summary>
public class ResultModel
{
    public string value = string.Empty;
    public List<string> arr = new List<string>();
    public Dictionary<string, int[]> location = new Dictionary<string, int[]>();

    public void SetResult(string _value)
    {
        value = _value;
    }

    public string GetResultStr()
    {
        return value;
    }

    public List<string> GetResultArr()
    {
        return arr;
    }

    public void SetResultArr(string _serialNum, int _x, int _y, int _w, int _h)
    {
        if (!arr.Contains(_serialNum))
        {
            arr.Add(_serialNum);
        }
        location[_serialNum] = new int[] { _x, _y, _w, _h };
    }

    public void RemoveResultArr(string _serialNum)
    {
        arr.Remove(_serialNum);
        location.Remove(_serialNum);
    }

    public int[] GetLocation(string _serialNum)
    {
        return location[_serialNum];
    }
}
