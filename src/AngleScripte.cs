/*
 * Each frame turns A about z by Yuan's fill (0.25 gives -90 degrees) and hides A once that fill is
 * zero or less.
 */
using UnityEngine;

/// <summary>
/// 错误记录进度条旋转图片
/// </summary>
public class AngleScripte : MonoBehaviour
{
    public UISprite Yuan;
    public GameObject A;
	void Update () 
    {
        A.transform.eulerAngles = new Vector3(0, 0, -Yuan.fillAmount * 360);
        if (Yuan.fillAmount <= 0)
        {
            A.SetActive(false);
        }
        else
        {
            A.SetActive(true);
        }	
	}
}
