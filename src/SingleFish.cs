/*
 * Plays a floating "+N" popup. init records the starting height, sets the timings, and shows the
 * count label and panel at the given alpha. The coroutine then waits for the delay and fades the
 * object out while moving it up. init must run first so that startY is read before the tween moves
 * the object.
 */
using UnityEngine;
using System.Collections;

public class SingleFish : MonoBehaviour
{
    
    public Vector3 startVect;
    public int fishNum ;
    public float startY;
    public float startDelay ;
    public float endDelay;
    public float intervalDelay ;
    public float stepY ;
    TweenPosition ta;
    EventDelegate ev;
    GameObject fish;
    GameObject num;

    public SingleFish(Vector3 vc , int fNum)
    {
        startVect = vc;
        fishNum = fNum;
    }
	// Use this for initialization
	void Start () {
	
	}
    void init(int fNum,float startAlpha)
    {
        startY = gameObject.transform.localPosition.y;
        startDelay = 0.6f;
        endDelay = 1.0f;
        intervalDelay = 0.2f;
        // Rise distance in local units. With startY at 100, the tween ends at 140.
        stepY = 40;
        fishNum = fNum;
        Transform num = gameObject.transform.FindChild("num");
        if (num != null)
        {
            Common.setActive(num.gameObject, true);
            num.GetComponent<UILabel>().text = "+" + fishNum.ToString();
        }

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = startAlpha;
        }
        Common.setActive(gameObject, true);

        
    }
    public void fishAnimate(int fNum = 0, float delay = 0, float startAlpha = 0.0f)
    {
        StartCoroutine(fishAnimateCoroutine(fNum, delay, startAlpha));
    }
    IEnumerator fishAnimateCoroutine(int fNum, float delay , float startAlpha)
    {
        init(fNum,startAlpha);
        yield return new WaitForSeconds(delay);
        // One easing curve is shared by both tweens. It starts slowly, covering 0.36 of the way at
        // 73% of the time, then speeds up to the end.
        AnimationCurve ac =new AnimationCurve(new Keyframe(0, 0, 0, 0),new Keyframe(0.7300878f, 0.3578571f, 1.603173f, 1.603173f),new Keyframe(1, 1, 3.402775f, 3.402775f)) ;
        TweenAlpha ta =  TweenAlpha.Begin(gameObject, endDelay, 0);
        ta.animationCurve = ac;
       TweenPosition tp =  GameUIManger.startTweenPositionY(gameObject, startY, startY + stepY, endDelay);
       tp.animationCurve = ac;

    }
}
