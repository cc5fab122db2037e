/*
 * Builds the seven-day sign-in panel. Start parses the sign-in count from UserinfoApi into a day
 * number and makes that day's card the clickable prefab, with grey cards for the other days. It
 * then places the close button above the clickable card. Each card shows a number of fish that
 * grows with its day. Pressing the sign button calls signIn; on success the onSign delegates run,
 * the visible fish animate, and the DoAnswer scene loads.
 */
using UnityEngine;
using System.Collections;

public class Sign : MonoBehaviour {

    public GameObject table;
    public GameObject closeBtn;

    private GameObject[] card;
    private GameObject[] fish;
    private int signCount = 1;

	public System.Collections.Generic.List<EventDelegate> onSign = new System.Collections.Generic.List<EventDelegate>();

	void Start () {

        card = new GameObject[7];
        fish = new GameObject[7];

        string signInCountStr = UserinfoApi.GetInstance().getSignInCount(false);
        // The first character is dropped and the rest parsed, so a rest of "3" makes card index 2
        // the clickable one. A non-numeric rest throws.
        signCount = System.Convert.ToInt32(signInCountStr.Substring(1));

        for (int i = 0; i < card.Length; i++)
        {
            if (i == signCount - 1)
            {
                // 初始化为可点击卡片
                card[i] = GameUIManger.getInstance().getResource("Prefabs/sign/signItem", true);
                card[i].name = "signItme_" + i;
                card[i].transform.parent = table.transform;
                card[i].transform.localScale = Vector3.one;
                initSignItem(i);
            }
            else
            {
                // 初始化灰色不可点击卡片
                card[i] = GameUIManger.getInstance().getResource("Prefabs/sign/signNotItem", true);
                card[i].name = "signNotItem_" + i;
                card[i].transform.parent = table.transform;
                card[i].transform.localScale = Vector3.one;
                initSignNotItem(i);
            }
            // Set on every pass so the UITable lays out the new children.
            table.GetComponent<UITable>().repositionNow = true;
        }

        // 为叉号定位
        int offsetX = 130 + 234 * (signCount-1) - 1024 + 20;
        closeBtn.transform.localPosition = new Vector3(offsetX, 300, 0);

        closeBtn.SetActive(true);

        UIEventListener.Get(closeBtn).onClick += closeClick;
	}

    void initSignNotItem(int index)
    {
        UISprite day = card[index].transform.FindChild("day").GetComponent<UISprite>();
        GameObject gridFirst = card[index].transform.FindChild("GridFirst").gameObject;
        GameObject gridSecond = card[index].transform.FindChild("GridSecond").gameObject;

        // First-row fish fill slots from 0 and second-row fish from 4, so the first row holds at
        // most four.
        GameObject[] fishArr = new GameObject[7];
        // 初始化第一行鱼
        for (int i = 0; i < gridFirst.transform.childCount; i ++ )
        {
            fishArr[i] = gridFirst.transform.FindChild("fish_" + (i + 1).ToString()).gameObject;
        }
        // 初始化第二行鱼
        for (int i = 0; i < gridSecond.transform.childCount; i++)
        {
            fishArr[i+4] = gridSecond.transform.FindChild("fish_" + (i + 1).ToString()).gameObject;
        }
        // 显示鱼
        day.spriteName = "d_0" + (index+1).ToString();
        // Index+1 fish are shown, with slot 3 skipped for indexes 4 and 5. Example: index 4 shows
        // slots 0, 1, 2, 4 and 5, and index 6 shows all seven.
        int fishToShow = index;
        for (int i = 0; i < 7; i++ )
        {
            if (fishToShow >= 0)// 显示index个鱼
            {
                if ((index == 4 || index == 5) && i == 3)
                {
                    continue;
                }
                else
                {
                    fishArr[i].SetActive(true);
                    fishToShow--;
                }
            }
        }
    }

    /// <summary>
    /// Same layout as initSignNotItem, but the fish go into the shared fish array read by
    /// signClickCoroutine, and the sign button is wired to signClick.
    /// </summary>
    void initSignItem(int index)
    {
        UISprite day = card[index].transform.FindChild("day").GetComponent<UISprite>();
        GameObject gridFirst = card[index].transform.FindChild("GridFirst").gameObject;
        GameObject gridSecond = card[index].transform.FindChild("GridSecond").gameObject;
        GameObject btn = card[index].transform.FindChild("signBtn").gameObject;
        UIEventListener.Get(btn).onClick += signClick;

        // 初始化第一行鱼
        for (int i = 0; i < gridFirst.transform.childCount; i++)
        {
            fish[i] = gridFirst.transform.FindChild("fish_" + (i + 1).ToString()).gameObject;
        }
        // 初始化第二行鱼
        for (int i = 0; i < gridSecond.transform.childCount; i++)
        {
            fish[i + 4] = gridSecond.transform.FindChild("fish_" + (i + 1).ToString()).gameObject;
        }
        // 显示鱼
        day.spriteName = "lx_0" + (index + 1).ToString();
        int fishToShow = index;
        for (int i = 0; i < 7; i++)
        {
            if (fishToShow >= 0)// 显示index个鱼
            {
                if ((index == 4 || index == 5) && i == 3)
                {
                    continue;
                }
                else
                {
                    fish[i].SetActive(true);
                    fishToShow--;
                }
            }
        }
    }


    /// <summary>
    /// Nothing happens when signIn returns false.
    /// </summary>
    void signClick(GameObject go)
    {
        if (!UserinfoApi.GetInstance().signIn()) return;
		EventDelegate.Execute(onSign);
        StartCoroutine(signClickCoroutine());
    }

    IEnumerator signClickCoroutine()
    {
        // 播放鱼动画，此处存在定时器
        SingleFish[] sfs = new SingleFish[signCount];
        int count = 0;
        float delay = 0f;
        foreach (GameObject go in fish)
        {
            if (go.activeSelf == true)
            {
                // The nth visible fish starts 0.15n s later, give or take 0.03 s, and the scene
                // loads 1.5 s after the last start. With three fish, DoAnswer loads after about
                // 1.95 s.
                delay = 0.15f * (count + 1) + Random.Range(-0.03f, 0.03f);
                go.GetComponent<SingleFish>().fishAnimate(1, delay, 1f);
                count++;
            }
        }
        // 开始答题
        yield return new WaitForSeconds(delay + 1.5f);
        StartDoAnswer();
    }

    void closeClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    private void StartDoAnswer()
    {
        Application.LoadLevel("DoAnswer");
    }

}
