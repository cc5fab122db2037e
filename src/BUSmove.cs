/*
 * Moves this object with iTween toward a random point inside the min/max bounds, placing the point
 * somewhere new whenever a move completes, while the bus sprite flips between "1" and "2" every
 * 0.1 seconds.
 */
using UnityEngine;

/// <summary>
/// 公交车运动设置
/// </summary>
public class BUSmove : MonoBehaviour 
{
    public float x;
    public float y;
    public float speed = 200;
    public GameObject point;
    public UISprite bus;

    //移动使用的最小，大的点
    public float minx = -1024;
    public float maxx = 1024;
    public float miny = -1024;
    public float maxy = 1024;

    private int id = 0;
	void Start () 
    {
        UpdataPoint();
        InvokeRepeating("AnimationBUS", 0, 0.1f);
	}
	
	void Update () 
    {
        transform.LookAt(point.transform.position);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", point.transform.localPosition, "speed", speed, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete", "UpdataPoint"));
	}

    /// <summary>
    /// 更新下一次移动的点
    /// </summary>
    private void UpdataPoint()
    {
        // x and y fall in [minx, maxx] and [miny, maxy], by default ±1024 in point's local space.
        x = Random.Range(minx, maxx);
        y = Random.Range(miny, maxy);
        point.transform.localPosition = new Vector3(x, y, 0);
    }

    /// <summary>
    /// 公交车轮子运动
    /// </summary>
    private void AnimationBUS()
    {
        string[] BUSsprite = { "1", "2" };
        // id runs 0, 1, 0, 1, so the index stays inside the two-entry array.
        if (id >= 2)
        {
            id = 0; 
        }
        bus.spriteName = BUSsprite[id];
        id++;
    }
}
