/*
 * On click, starts question browsing on a BrowseQuestionOne component; if none is assigned, Start
 * takes one from the parent object.
 */
using UnityEngine;

public class BrowseButton : MonoBehaviour
{
    public BrowseQuestionOne browseQuestionOne;  //题目浏览
    // Use this for initialization
    void Start()
    {
        if (browseQuestionOne == null)
        {
            browseQuestionOne = transform.parent.GetComponent<BrowseQuestionOne>();
        }
    }

    void OnClick()
    {
        if (browseQuestionOne != null)
        {
            browseQuestionOne.OnQuestionBrowseoneOneStart();
        }
    }
}
