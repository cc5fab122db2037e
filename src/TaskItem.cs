/*
 * Groups a task entry's title and time labels, two state sprites and its button in one
 * Inspector-serializable field.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour
{
    [System.Serializable]
    public class UIdisplay
    {
        public UILabel title;

        public UILabel topicTime;

        public UISprite topicState1;
        public UISprite topicState2;

        //完成按钮
        public GameObject button;
    }

    public UIdisplay UI;

    // Use this for initialization
    void Start()
    {
    }
}
