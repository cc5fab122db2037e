/*
 * Switches a connecting line between three textures, grey, green and blue, by activating one
 * GameObject and deactivating the other two. Each setter checks every reference for null, so an
 * unassigned texture is skipped instead of throwing. The three methods are independent and can be
 * called in any order; the last call decides which line shows.
 */
using UnityEngine;  
 /// <summary>
 /// 知识结构连线
 /// </summary>
public class KnowledgePointLine : MonoBehaviour
{
    public UITexture greyLine;
    public UITexture greenLine;
    public UITexture blueLine; 
    public void SetGreyLine()
    {
        if (greyLine != null)
        {
            greyLine.gameObject.SetActive(true); 
        }
        if (greenLine != null)
        {
            greenLine.gameObject.SetActive(false); 
        }
        if (blueLine != null)
        {
            blueLine.gameObject.SetActive(false); 
        } 
    }
    public void SetGreenLine()
    {
        if (greyLine != null)
        {
            greyLine.gameObject.SetActive(false);
        }
        if (greenLine != null)
        {
            greenLine.gameObject.SetActive(true);
        }
        if (blueLine != null)
        {
            blueLine.gameObject.SetActive(false);
        }
    }
    public void SetBlueLine()
    {
        if (greyLine != null)
        {
            greyLine.gameObject.SetActive(false);
        }
        if (greenLine != null)
        {
            greenLine.gameObject.SetActive(false);
        }
        if (blueLine != null)
        {
            blueLine.gameObject.SetActive(true);
        } 
    }
}
