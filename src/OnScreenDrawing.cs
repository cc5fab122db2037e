using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 手写板: each press and drag on the board is kept as one stroke, a list of screen points.
/// </summary>
public class OnScreenDrawing : MonoBehaviour
{
    public List<List<Vector3>> lines = new List<List<Vector3>>();

    void Start()
    {
        UIEventListener.Get(gameObject).onPress += OnPressBoard;
        UIEventListener.Get(gameObject).onDrag += OnDragBoard;
    }

    void OnPressBoard(GameObject go, bool isPress)
    {
        if (isPress)
        {
            List<Vector3> line = new List<Vector3>();
            line.Add(Input.mousePosition);
            lines.Add(line);
        }
    }

    void OnDragBoard(GameObject go, Vector2 delta)
    {
        if (lines.Count == 0)
        {
            return;
        }
        List<Vector3> line = lines[lines.Count - 1];
        line.Add(line[line.Count - 1] + new Vector3(delta.x, delta.y, 0));
    }

    //清除笔迹
    public void Clear()
    {
        lines.Clear();
    }
}
