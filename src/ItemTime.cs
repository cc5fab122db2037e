/*
 * Draws one day cell of a time chart from a TimeItem. It shows the day number, a highlight when
 * curDay is 1 and a weekday badge for weekType 1 or 2. A bar's sprite follows high, and its
 * visibility and height follow height.
 */
using UnityEngine;
using DataModel;

public class ItemTime : MonoBehaviour
{

    public GameObject backData;
    public UILabel dataNumber;
    public UISprite dataWeek;
    public UISprite itemLine;
    TimeItem timeItem;
    void Start()
    {

    }

    public void showItemTime(TimeItem _item)
    {
        timeItem = _item;
        dataNumber.text = "" + _item.day;
        dataNumber.MakePixelPerfect();
        if (_item.curDay == 1)
        {
            backData.SetActive(true);
        }
        else
        {
            backData.SetActive(false);
        }
        if (_item.weekType == 1)
        {
            dataWeek.gameObject.SetActive(true);
            dataWeek.spriteName = "z_6";
        }
        else if (_item.weekType == 2)
        {
            dataWeek.gameObject.SetActive(true);
            dataWeek.spriteName = "z_7";
        }
        else
        {
            dataWeek.gameObject.SetActive(false);
        }

        if (_item.high == 1)
        {
            itemLine.spriteName = "time2";
        }
        else
        {
            itemLine.spriteName = "time";
        }

        // A height of 0 hides the bar, and a height above 0 and below 2 shows a 26×2 bar. Any
        // other value, including 2 and above or a negative number, starts at 2 and tweens toward
        // height over 0.5 s, with this object and "CallBack" passed along.
        if (_item.height == 0)
        {
            itemLine.gameObject.SetActive(false);
        }
        else if (_item.height > 0 && _item.height < 2)
        {
            itemLine.gameObject.SetActive(true);
            itemLine.SetDimensions(26, 2);

        }
        else
        {
            itemLine.gameObject.SetActive(true);
            itemLine.SetDimensions(26, 2);
            GameUIManger.startTweenHeight1(itemLine.transform, 2, _item.height, 0.5f, this, "CallBack");
        }

    }

    void CallBack()
    {
        // Removes the TweenHeight component from the bar.
        Destroy(itemLine.GetComponent<TweenHeight>());
    }

}
