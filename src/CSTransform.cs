/*
 * Extension method that moves a Transform to a new world X while keeping its current world Y and
 * Z.
 */
using UnityEngine;

public static class CSTransform
{
    /// <summary>
    /// 设置物体的X轴
    /// </summary>
    public static void SetX(this Transform transform, float x)
    {
        Vector3 pos = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = pos;
    }
}
