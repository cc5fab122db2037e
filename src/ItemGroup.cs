/*
 * Builds one unit's group in the knowledge list. InitItemGroup fills the title and page labels,
 * and CreateItemPoint and CreateItemUnitTest instantiate prefabs under the grid. SetKnowPointData
 * then gives each created point its meta and mode, and a click on the unit test opens it through
 * GameUIManger. In code, knowledgeManager is set only by CreateItemPoint when the prefab has a
 * KnowPoint, so without an inspector value SetKnowPointData and OnClickUnitTest return early until
 * such a point exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGroup : MonoBehaviour
{

    public List<KnowPoint> knowPoint = new List<KnowPoint>();
    public KnowledgeManager knowledgeManager;
    public UISprite titleSprite;
    public UILabel unitName;
    public UILabel unitPage;
    public UIGrid grid;
    public UnitObject unitTest;
    public void InitItemGroup(DataModel.UnitMetaAll model)
    {
        if (model == null)
        {
            return;
        }
        unitName.text = model.title;
        unitName.MakePixelPerfect();
        // The title background widens by 32 per character on top of 284; a 5-character title gives
        // 284 + 160 = 444 by 43.
        titleSprite.SetDimensions(284 + model.title.Length * 32, 43);
        unitPage.text = model.pages;
        unitPage.MakePixelPerfect();
    }

    public void CreateItemPoint(KnowledgeManager knowledgeManager, int pointIndex, int unitIndex)
    {
        GameObject gmObj = Instantiate(Resources.Load("Prefabs/ItemPoint/ItemPoint")) as GameObject;
        // Names the object unitIndex + "Point" + pointIndex, so unit 2, point 3 gives "2Point3";
        // the unit-test object is named the same way and its name goes to geitemGroupId on click.
        gmObj.name = unitIndex + "Point" + pointIndex;
        gmObj.transform.parent = grid.transform;
        gmObj.transform.localPosition = Vector3.zero;
        gmObj.transform.localScale = Vector3.one;//重置大小为(1,1,1)
        if (gmObj.transform.GetComponent<KnowPoint>())//将知识点放进集合
        {
            KnowPoint knp = gmObj.transform.GetComponent<KnowPoint>();
            knp.itemGroup = this;
            knowPoint.Add(knp);
            this.knowledgeManager = knowledgeManager;
        }
        if (grid != null)
        {
            // Asks the UIGrid to lay out its children again so the new point takes its place.
            grid.repositionNow = true;
        }
    }

    public void SetKnowPointData(DataModel.Meta[] meta)
    {
        if (knowPoint.Count <= 0)
        {
            return;
        }

        if (knowledgeManager == null)
        {
            return;
        }

        //设置所有知识点的状态

        for (int i = 0; i < knowPoint.Count; i++)
        {
            
                // meta is indexed together with knowPoint, so it needs at least as many entries. A
                // point whose beginpage is after the user's curpage gets false as the third
                // argument, and true as the fourth only when prepage is 0. Any other point gets
                // true, true. For example, curpage 10, beginpage "12" and prepage 5 give false,
                // false.
                if (ShareData.getInstance().userEduModel.curpage < int.Parse(meta[i].beginpage))
                {
                   
                    if (ShareData.getInstance().userEduModel.prepage == 0)
                    {
                        knowPoint[i].Set_Mode(meta[i], knowledgeManager.Know_ID, false, true);

                    }
                    else { 
                       
                            knowPoint[i].Set_Mode(meta[i], knowledgeManager.Know_ID, false,false);
                      
                    }
               }
               else
               {
                   
                    knowPoint[i].Set_Mode(meta[i], knowledgeManager.Know_ID, true, true);
                  
               }
            // Know_ID is a counter on the shared KnowledgeManager, so every group using that
            // manager hands out the next value in call order.
            knowledgeManager.Know_ID++;

        }
    }

    public void CreateItemUnitTest(int pointIndex, int unitIndex)
    {
        GameObject gmObj = Instantiate(Resources.Load("Prefabs/ItemPoint/UnitTest")) as GameObject;
        gmObj.name = unitIndex + "Point" + pointIndex;
        gmObj.transform.parent = grid.transform;
        if (gmObj.GetComponent<UnitObject>())
        {
            unitTest = gmObj.GetComponent<UnitObject>();
        }

        // The handler reads the clicked object's name, so the name set above must be kept.
        UIEventListener.Get(gmObj).onClick += OnClickUnitTest;//单元测试
    }

    public void DisplayKnowPoint(bool Show)
    {
        if (knowPoint.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < knowPoint.Count; i++)
        {
            knowPoint[i].gameObject.SetActive(Show);

        }
    }

    void OnClickUnitTest(GameObject go) {

        if (knowledgeManager == null)
        {

            return;


        }

        int id = knowledgeManager.geitemGroupId(go.name);
        // The value from geitemGroupId is used directly as the index into unitMeta, and that entry
        // is passed to showUnitTest.
        DataModel.UnitMetaAll unitMeta = knowledgeManager.unitMeta[id];
        GameUIManger.getInstance().showUnitTest(true,unitMeta);
   
    }
}
