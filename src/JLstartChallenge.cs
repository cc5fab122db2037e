/*
 * Runs a reusable knowledge-point start panel with two views: a detail view for one point and a
 * topic view with tiles for its linked points. SetMeta is the entry: it destroys the previous
 * tiles, stores the Meta field, builds linked tiles from the point's comma-separated higher ids,
 * fills labels, textures and medal state, sets the button looks, wires click handlers and plays
 * the opening clip. The handlers read the stored Meta, so it must be set before any button is
 * clicked. The tile array on Topic_Windows must be sized by KnowledgePoint_Contact before the
 * per-index setters fill it. KnowCompare orders metas by wrong-problem count, highest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Plays named clips through the legacy animation component on its own GameObject, so that object
/// needs the clips StartAnimation, StartChallengeAnimation and StartChallengeAnimationBack.
/// </summary>
public class JLstartChallenge : MonoBehaviour {

    public KnowLedgeWindows KnowLedge_Windows;
    public TopicWindows Topic_Windows;
    /// <summary>
    /// The prefab must contain the children Texture_Title, Texture_Medal and Label_Title_Nmae,
    /// because InstantiateKnowleget looks them up by these exact names.
    /// </summary>
    public GameObject Prefabs_KnowledgePiont;
    /// <summary>
    /// Assigned in SetMeta and read by every button handler; the review, challenge and browse
    /// handlers do nothing with it while it is null.
    /// </summary>
    public DataModel.Meta Meta;
    public GameObject bgObj;
    /// <summary>
    /// The same curve shapes both the alpha tween and the scale tween in AwardAnimtion.
    /// </summary>
    public AnimationCurve Animation;

    //知识点相关知识点
    public TopicWindows.KnowledgePointContact InstantiateKnowleget(GameObject Main_KnwledgePoint, Vector3 postion) {
        // Setting transform.parent keeps the world transform, so the local position and scale are
        // written afterwards to place the tile in the topic window's own space.
        TopicWindows.KnowledgePointContact _Data = new TopicWindows.KnowledgePointContact();
        _Data.Main_KnwledgePoint = (GameObject)Instantiate(Main_KnwledgePoint);
        _Data.Main_KnwledgePoint.transform.parent = Topic_Windows.MainWindows.transform;
        _Data.Main_KnwledgePoint.transform.localPosition = postion;
        _Data.Main_KnwledgePoint.transform.localScale = new Vector3(1, 1, 1);
        _Data.Main_KnwledgePoint.transform.Rotate(new Vector3(1, 1, 1), 0);

        // If a named child is missing, FindChild returns null and GetComponent throws;
        // KnowledgePoint_Contact catches this and logs it.
        _Data.Knwledge_Title = _Data.Main_KnwledgePoint.transform.FindChild("Texture_Title").GetComponent<UITexture>();
        _Data.Knwledge_Attained = _Data.Main_KnwledgePoint.transform.FindChild("Texture_Medal").GetComponent<UITexture>();
        _Data.Knwledge_Title_Name = _Data.Main_KnwledgePoint.transform.FindChild("Label_Title_Nmae").GetComponent<UILabel>();

        return _Data;
    }
    public void AwardAnimtion() {
        // A zero-length alpha tween makes the medal invisible at once, and the scale is set to
        // zero before the object is activated, so it cannot flash at full size. Both 0.3 s tweens
        // then grow it from 0 to 1. It runs as the callback after the award texture has
        // downloaded.
        TweenAlpha.Begin(KnowLedge_Windows.Medallion_GameObj, 0f, 0f);
        KnowLedge_Windows.Medallion_GameObj.SetActive(true);
        KnowLedge_Windows.Medallion_GameObj.transform.localScale = Vector3.zero;
        KnowLedge_Windows.Medallion_GameObj.transform.rotation = Quaternion.identity;
        TweenAlpha _alpha = UITweener.Begin<TweenAlpha>(KnowLedge_Windows.Medallion_GameObj, 0.3f);
        _alpha.animationCurve = Animation;
        _alpha.from = 0;
        _alpha.to = 1;
        TweenScale _scale = UITweener.Begin<TweenScale>(KnowLedge_Windows.Medallion_GameObj, 0.3f);
        _scale.animationCurve = Animation;
        _scale.from = new Vector3(0, 0, 0);
        _scale.to = Vector3.one;
      
    }
    //知识点相关知识点
    //顶部事件注册
    public void TopicListener()
    {
        // Plain assignment replaces any handler left from an earlier SetMeta call, so reopening
        // the panel does not stack handlers; the += line then adds the close sound.
        UIEventListener.Get(Topic_Windows.Button_Close.gameObject).onClick = Event_Button_OnClick_Close;
        UIEventListener.Get(Topic_Windows.Button_Close.gameObject).onClick += Event_Button_OnClick_Close_Audio;
        UIEventListener.Get(Topic_Windows.Button_KnowledgePoint.gameObject).onClick = Event_Button_OnClick_KnowledgePoint;
    }
    //加载完毕后加载事件
    public void KnowledgeListener() {
        UIEventListener.Get(KnowLedge_Windows.Button_Close.gameObject).onClick = Event_Button_OnClick_Close;
        UIEventListener.Get(KnowLedge_Windows.Button_Close.gameObject).onClick += Event_Button_OnClick_Close_Audio;
        // As in TopicListener, each '=' resets the delegate before '+=' adds the click sound.
        UIEventListener.Get(KnowLedge_Windows.Button_KnowledgePoint_Contact.gameObject).onClick = Event_Button_OnClick_Knowledge_Contact;
        UIEventListener.Get(KnowLedge_Windows.Button_Review.gameObject).onClick = Event_Button_OnClick_Reciew;
        UIEventListener.Get(KnowLedge_Windows.Button_Review.gameObject).onClick += Event_Button_OnClick_BeganAudio;
        // Challenge is only wired when the point was reviewed or attempted at least once, matching
        // the disabled state set in ButtonListAction; otherwise the handler of an earlier point is
        // removed.
        if (Meta.isReview >= 1 || Meta.taskNum >= 1) {
            UIEventListener.Get(KnowLedge_Windows.Button_Challenge.gameObject).onClick = Event_Buttion_OnClick_Challeng;
            UIEventListener.Get(KnowLedge_Windows.Button_Challenge.gameObject).onClick += Event_Button_OnClick_OpenAudio;
        } else {
            UIEventListener.Get(KnowLedge_Windows.Button_Challenge.gameObject).onClick = null;
        }

        if (Meta.errProblemNum > 0) {
            UIEventListener.Get(KnowLedge_Windows.Button_Coach.gameObject).onClick = Event_Buttion_OnClick_Coach;
            UIEventListener.Get(KnowLedge_Windows.Button_Coach.gameObject).onClick += Event_Button_OnClick_OpenAudio;
        } else {
            UIEventListener.Get(KnowLedge_Windows.Button_Coach.gameObject).onClick = null;
        }
        // The browse-all button is only usable when Config.test is 1; otherwise it is hidden.
        if (KnowLedge_Windows.Button_Browse.gameObject != null) {
            if (Config.test == 1) {
                UIEventListener.Get(KnowLedge_Windows.Button_Browse.gameObject).onClick = Event_Button_OnClick_Browse;
            } else {
                KnowLedge_Windows.Button_Browse.gameObject.SetActive(false);
            }
        }
    }

    //设置标题
    public void Get_Title_Texture(string url) {
        // The same URL is requested twice through two separate WWW objects, one for each view's
        // title texture.
        StartCoroutine(wwwLoadData.LoadTexture(new WWW(url), KnowLedge_Windows.Texture_Title));
        StartCoroutine(wwwLoadData.LoadTexture(new WWW(url), Topic_Windows.Texture_Title));
    }
    //标题获得什么积分
    public void Get_Title_Attained(int Level) {
        // All three overlays are hidden first because the panel is reused across points. Level 3
        // shows Forget, and level 4 shows Silk and Forget. Both download Meta.award into the medal
        // and then run AwardAnimtion, which activates it again. Any level other than 2, 3 or 4
        // leaves Level_Texture null.
        KnowLedge_Windows.Medallion_GameObj.SetActive(false);
        KnowLedge_Windows.Forget_GameObj.SetActive(false);
        KnowLedge_Windows.Silk_GameObj.SetActive(false);

        Texture Level_Texture = null;
        switch (Level) {
            case 2:
                KnowLedge_Windows.Medallion_GameObj.SetActive(false);
                Level_Texture = (Texture)Resources.Load("JLStartChallenge/fail");
                break;
            case 3:
                KnowLedge_Windows.Medallion_GameObj.SetActive(false);
                KnowLedge_Windows.Silk_GameObj.SetActive(false);
                KnowLedge_Windows.Forget_GameObj.SetActive(true);
                StartCoroutine(wwwLoadData.LoadTexture(new WWW(Meta.award), KnowLedge_Windows.Medallion_Texture, AwardAnimtion));
                Level_Texture = (Texture)Resources.Load("JLStartChallenge/success");
                break;
            case 4:
                KnowLedge_Windows.Medallion_GameObj.SetActive(false);
                KnowLedge_Windows.Silk_GameObj.SetActive(true);
                KnowLedge_Windows.Forget_GameObj.SetActive(true);
                Level_Texture = (Texture)Resources.Load("JLStartChallenge/five-star");            
                StartCoroutine(wwwLoadData.LoadTexture(new WWW(Meta.award), KnowLedge_Windows.Medallion_Texture, AwardAnimtion));
                break;
        }

        // When no case matched, the null texture clears any badge left from an earlier point.
        KnowLedge_Windows.Texture_Attained.mainTexture = Level_Texture;
        Topic_Windows.Texture_Attained.mainTexture = Level_Texture;
        KnowLedge_Windows.Texture_Attained.MakePixelPerfect();
        Topic_Windows.Texture_Attained.MakePixelPerfect();
        Level_Texture = null;


    }

    //设置知识点名称，得到奖章，以及所在课本页面
    public void Get_Title_Lable(string text, string Page, int level) {

        // Levels below 3 place the page label at y 50 and the title at y 90; level 3 and above
        // move them down to y -30 and y 8.
        if (level < 3) {
            KnowLedge_Windows.Label_Page_Name.transform.localPosition = new Vector3(0, 50, 0);
            KnowLedge_Windows.Label_Title_Name.transform.localPosition = new Vector3(0, 90, 0);
        } else {
            KnowLedge_Windows.Label_Page_Name.transform.localPosition = new Vector3(0, -30, 0);
            KnowLedge_Windows.Label_Title_Name.transform.localPosition = new Vector3(0, 8, 0);
        }
        KnowLedge_Windows.Label_Page_Name.text = Page;
        KnowLedge_Windows.Label_Page_Name.MakePixelPerfect();
        KnowLedge_Windows.Label_Title_Name.text = text;
        KnowLedge_Windows.Label_Title_Name.MakePixelPerfect();
        // The topic view's title receives the same text, but without the page label.
        Topic_Windows.Lable_Title_Name.text = text;
        Topic_Windows.Lable_Title_Name.MakePixelPerfect();
    }

    //设置已经挑战多少次
    public void Get_Challenge_Num(string name) {
        KnowLedge_Windows.Lable_Challenge_Num.text = name;
    }
    //设置有多少道错题
    public void Get_Wrong_Num(string name) {
        KnowLedge_Windows.Lable_Wrong_Num.text = name;
    }
    //没有被打标的错题

    public void Get_Unlabeled_Num(int num)
    {
        // Example: with num 3 the badge shows "+3". With num 0 it is hidden, although its label is
        // still set to "+0".
        KnowLedge_Windows.Sprite_Unlabeled.gameObject.SetActive(true);
        if (num <= 0) {
            KnowLedge_Windows.Sprite_Unlabeled.gameObject.SetActive(false);
        }
        KnowLedge_Windows.Lable_Unlabeled_Num.text = "+" + num;
    }
    //是否显示初学者提示
    public void Get_Initial_Tips(int Num) {
        // A taskNum of zero or less counts as never challenged, so the beginner tip is shown.
        if (Num <= 0) {
            KnowLedge_Windows.Initial_GameObj.gameObject.SetActive(true);
        } else {
            KnowLedge_Windows.Initial_GameObj.gameObject.SetActive(false);
        }
    }
    //是否牢固了
    public void Get_Attained(int Level, int Num) {
        // Runs after Get_Title_Attained in RefreshStartSetData, so its Forget setting wins. With
        // at least one challenge, level 2 shows the challenge tip and hides Forget; any other
        // level shows Forget. With Num at 0 nothing besides the tip is touched.
        KnowLedge_Windows.ChallengeTips_GameObj.SetActive(false);
        if (Num > 0) {
            if (Level == 2) {
                KnowLedge_Windows.Forget_GameObj.SetActive(false);
                KnowLedge_Windows.Initial_GameObj.SetActive(false);
                KnowLedge_Windows.ChallengeTips_GameObj.SetActive(true);
              
            } else {
                KnowLedge_Windows.Forget_GameObj.SetActive(true);
                KnowLedge_Windows.Initial_GameObj.SetActive(false);
                KnowLedge_Windows.ChallengeTips_GameObj.SetActive(false);
            }
        }
    }
    //设置忘记速度
    public void Get_Forget_Speed(float Level) {
        KnowLedge_Windows.Slider_Forget.value = Level;
    }

    //按钮主事件
    public void Event_Button_OnClick_Knowledge_Contact(GameObject go) {
        // Plays the clip that switches to the linked-points view; the handler below plays the clip
        // that switches back.
        animation.Play("StartChallengeAnimation");
    }
    public void Event_Button_OnClick_KnowledgePoint(GameObject go) {
        animation.Play("StartChallengeAnimationBack");
    }
    //关联知识点按钮
    public void ButtonAction(UIButton Button, bool Action)
    {
        // The button must have a child Background with a UISprite and a label at
        // Background/Label_Title_Name. True gives a yellow sprite, a brown label and an enabled
        // UIButton; false gives green and dark green and disables the UIButton component.
        // KnowledgeListener nulls the matching click handlers using the same conditions.
        UISprite Sprite = Button.transform.Find("Background").GetComponent<UISprite>();
        UILabel Lable = Button.transform.Find("Background/Label_Title_Name").GetComponent<UILabel>();
        if (Action) {
            Sprite.spriteName = "yellow_btn";
            Lable.color = new Color(0.4f, 0.19f, 0f, 1f);
            Button.normalSprite = "yellow_btn";
        } else {
            Sprite.spriteName = "green_btn";
            Lable.color = new Color(0.08f, 0.25f, 0f, 1f);
            Button.normalSprite = "green_btn";
        }
        Button.enabled = Action;
    }

    public void ButtonListAction(DataModel.Meta _Mode) {
       
        // All three are made active first so no disabled look carries over from the previous
        // point. Example: isReview 0, taskNum 0 and errProblemNum 2 disable Challenge and leave
        // Coach active.
        ButtonAction(KnowLedge_Windows.Button_Review, true);
        ButtonAction(KnowLedge_Windows.Button_Challenge, true);
        ButtonAction(KnowLedge_Windows.Button_Coach, true);
        if (_Mode.isReview < 1 && _Mode.taskNum < 1) {
            ButtonAction(KnowLedge_Windows.Button_Challenge, false);
        }
        if (_Mode.errProblemNum <= 0) {
            ButtonAction(KnowLedge_Windows.Button_Coach, false);
        }
      
    }
    //点击音效
    public void Event_Button_OnClick_BeganAudio(GameObject go) {
        MusicManager.getInstance().PlayAudion(AudioConfig.Play_AudioClip(AudioConfig.BeganToChallengeAudioPath), false);
    }
    public void Event_Button_OnClick_OpenAudio(GameObject go) {
        MusicManager.getInstance().PlayAudion(AudioConfig.Play_AudioClip(AudioConfig.OpenAuioPath), false);
    }

    //点击进行练习
    public void Event_Button_OnClick_Reciew(GameObject go) {
        // Sets the static quick-review mode before showing the quick-review window for this Meta.
        // The panel is closed even when Meta is null.
        if (Meta != null) {
            TipsCreation("Prefabs/Tips/JL_Quick_Review_Tips");
            QuickReview.quickType = QuickReview.QuickType.XUESHEN;
            GameUIManger.getInstance().showQuickReview(true, Meta);
        }
        Event_Button_OnClick_Close(go);
    }

    //挑战科目
    public void Event_Buttion_OnClick_Challeng(GameObject go) {
        if (Meta == null) {
            return;
        }
        // Writes the static answer mode and return page before creating the challenge tip, then
        // closes the panel.
        AnswerManager.curr = CurrentWindow.DOANSWER;
        GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
        TipsCreation("Prefabs/Tips/JL_Challenge_Tips");
        Event_Button_OnClick_Close(go);
    }
    //教练
    public void Event_Buttion_OnClick_Coach(GameObject go) {
        // Without a network connection it shows the alert and closes the panel without opening the
        // guide.
        if (testThread.networkstatus == testThread.NETWORKSTATUS.NONETWORK) {
            GameUIManger.getInstance().showAlert(true, Config.E_NO_NETWORK, string.Empty, string.Empty, null);
            Event_Button_OnClick_Close(go);
            return;
        }
        // Example: noSolveErrProblem 2 and errProblemNum 5 give the text "新增2道错题，共5道错题". The guide
        // also receives the textures currently shown on the detail view and the point id.
        if (Meta.errProblemNum > 0) {
            AnswerManager.curr = CurrentWindow.WRONGTITLE;
            Wrong_Topic_Guide_Tips _Guide = TipsCreation("Prefabs/Tips/JL_Wrong_Topic_Guide_Tips").GetComponent<Wrong_Topic_Guide_Tips>();
            _Guide.StartInit(Meta.noSolveErrProblem, "新增" + Meta.noSolveErrProblem + "道错题，共" + Meta.errProblemNum + "道错题");
            _Guide.GetData(KnowLedge_Windows.Texture_Title.mainTexture, KnowLedge_Windows.Texture_Attained.mainTexture, "新增" + Meta.noSolveErrProblem + "道错题，共" + Meta.errProblemNum + "道错题", Meta.id);
            Event_Button_OnClick_Close(go);
        }
    }
    //所有考题
    public void Event_Button_OnClick_Browse(GameObject go) {
        if (Meta == null) {
            return;
        }
        // Same flow as the challenge handler, but with the browse-all answer mode.
        AnswerManager.curr = CurrentWindow.QUESTIONBROWSEALL;
        GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
        TipsCreation("Prefabs/Tips/JL_Challenge_Tips");
        Event_Button_OnClick_Close(go);
    }
    //设置知识点所具有的关联知识点
    public void KnowledgePoint_Contact(int num)
    {
        // Any exception, including a null prefab or missing child, is logged, leaving the array
        // partly filled.
        try
        {
            // Destroys the tiles from the previous call before the array is replaced.
            for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
            {
                Destroy(Topic_Windows.KnowledgePoint_Contact[a].Main_KnwledgePoint.gameObject);
            }
            // Layouts exist for 0 to 5 linked points; above 5 the array is left empty, so later
            // setters fail inside their own try blocks.
            Topic_Windows.KnowledgePoint_Contact = new TopicWindows.KnowledgePointContact[num];
            // Each layout holds exactly num positions placed around x = 0. Example: num 2 gives
            // tiles at (-160, -340) and (160, -340).
            switch (num)
            {
                case 0:
                    break;
                case 1:
                    Vector3[] Point1 = { new Vector3(0, -380, 0) };
                    for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
                    {
                        Topic_Windows.KnowledgePoint_Contact[a] = InstantiateKnowleget(Prefabs_KnowledgePiont, Point1[a]);
                    }
                    break;
                case 2:
                    Vector3[] Point2 = { new Vector3(-160, -340, 0), new Vector3(160, -340, 0) };
                    for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
                    {
                        Topic_Windows.KnowledgePoint_Contact[a] = InstantiateKnowleget(Prefabs_KnowledgePiont, Point2[a]);
                    }
                    break;
                case 3:
                    Vector3[] Point3 = { new Vector3(-300, -260, 0), new Vector3(0, -380, 0), new Vector3(300, -250, 0) };
                    for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
                    {
                        Topic_Windows.KnowledgePoint_Contact[a] = InstantiateKnowleget(Prefabs_KnowledgePiont, Point3[a]);
                    }
                    break;
                case 4:
                    Vector3[] Point4 = { new Vector3(-300, -260, 0), new Vector3(-120, -360, 0), new Vector3(110, -360, 0), new Vector3(300, -250, 0) };
                    for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
                    {
                        Topic_Windows.KnowledgePoint_Contact[a] = InstantiateKnowleget(Prefabs_KnowledgePiont, Point4[a]);
                    }
                    break;
                case 5:
                    Vector3[] Point5 = { new Vector3(-300, -260, 0), new Vector3(-160, -340, 0), new Vector3(0, -380, 0), new Vector3(160, -340, 0), new Vector3(300, -250, 0) };
                    for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++)
                    {
                        Topic_Windows.KnowledgePoint_Contact[a] = InstantiateKnowleget(Prefabs_KnowledgePiont, Point5[a]);
                    }
                    break;
                default:
                    Debug.LogError("相关知识点超出数量" + num);
                    Topic_Windows.KnowledgePoint_Contact = new TopicWindows.KnowledgePointContact[0];
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    //关闭
    public void Event_Button_OnClick_Close(GameObject go) {
        // Hides the shared background owned by KnowledgeManager.EselfClass. Deactivating this
        // object also stops coroutines it started, such as pending texture downloads.
        KnowledgeManager.EselfClass.Background.SetActive(false);
        gameObject.SetActive(false);
    }

    //播放音乐
    public void Event_Button_OnClick_Close_Audio(GameObject go) {
        MusicManager.getInstance().PlayAudion(AudioConfig.Play_AudioClip(AudioConfig.CloseAudioPath), true);
    }

    //设置关联知识点内容
    public void Get_Title_KnowledgeContact(int _index, DataModel.Meta _Mode) {
        try
        {
            // An index past the array, for example when more than five links emptied it, throws
            // here and the icon URL is logged.
            StartCoroutine(wwwLoadData.LoadTexture(new WWW(_Mode.icon), Topic_Windows.KnowledgePoint_Contact[_index].Knwledge_Title));
        }catch(Exception e)
        {
            Debug.LogError(e);
            Debug.LogError(_Mode.icon);
        }
    }
    //关联知识点的名称
    public void Get_Title_Nmae_KnowledgeContact(int _index, DataModel.Meta _Mode) {
        try
        {
            // Titles carry a literal backslash-n. Here it becomes a real line break, while
            // RefreshStartSetData removes it instead. Example: "A\nB" shows as two lines on the
            // tile.
            string str = _Mode.title;
            if (str.Contains("\\n"))
                str = str.Replace("\\n", "\n");
            Topic_Windows.KnowledgePoint_Contact[_index].Knwledge_Title_Name.text = str;
            Topic_Windows.KnowledgePoint_Contact[_index].Knwledge_Title_Name.MakePixelPerfect();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    //关联知识点获得积分
    public void Get_Attained_KnowledgeContact(int _index, DataModel.Meta _Mode) {
        try
        {
            Texture Level_Texture = null;
            // Uses the same level-to-texture mapping as Get_Title_Attained, without the medal;
            // other levels clear the texture.
            switch (_Mode.level)
            {
                case 2:
                    Level_Texture = (Texture)Resources.Load("JLStartChallenge/fail");
                    break;
                case 3:
                    Level_Texture = (Texture)Resources.Load("JLStartChallenge/success");
                    break;
                case 4:
                    Level_Texture = (Texture)Resources.Load("JLStartChallenge/five-star");
                    break;
            }
            Topic_Windows.KnowledgePoint_Contact[_index].Knwledge_Attained.mainTexture = Level_Texture;
            Topic_Windows.KnowledgePoint_Contact[_index].Knwledge_Attained.MakePixelPerfect();
            Level_Texture = null;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

    }

    //设置知识点的关联知识点内容
    public void KnowledgeModelContactSetData(DataModel.Meta _know) {
        // Example: higher "12,15,20" creates three tiles, and index a is filled from the meta for
        // id a. A null or empty string creates no tiles. If a looked-up meta is null, each setter
        // throws on it and logs the error in its own catch.
        if (_know.higher != null && _know.higher.Length > 0) {
            string[] higherIds = _know.higher.Split(',');
            KnowledgePoint_Contact(higherIds.Length);
            for (int a = 0; a < higherIds.Length; a++) {
                DataModel.Meta linkedMeta = ShareData.getInstance().getMeta(higherIds[a]);
                Get_Title_KnowledgeContact(a, linkedMeta); 
                Get_Title_Nmae_KnowledgeContact(a, linkedMeta);
                Get_Attained_KnowledgeContact(a, linkedMeta);
                linkedMeta = null;
            }
        }
    }
    //设置开始面板数据
    public void RefreshStartSetData(DataModel.Meta _know) {
        // Get_Title_Attained must come before Get_Attained so the latter's overlay changes take
        // effect. Example page text: beginpage 12 gives "课本第12页".
        Get_Title_Texture(_know.icon);
        Get_Title_Lable(_know.title.Replace("\\n", string.Empty), "课本第" + _know.beginpage.ToString() + "页", _know.level);
        Get_Challenge_Num("已挑战" + _know.taskNum + "次");
        Get_Wrong_Num("共" + _know.errProblemNum + "道错题");
        Get_Unlabeled_Num(_know.noSolveErrProblem);
        Get_Title_Attained(_know.level);
        Get_Attained(_know.level, _know.taskNum);
        Get_Forget_Speed((float)_know.forgetLevel);
        Get_Initial_Tips(_know.taskNum);
    }

    /// <summary>
    /// Resets rotation and shows the detail view while hiding the topic view.
    /// </summary>
    void InitAnimation() {
        transform.rotation = Quaternion.identity;
        KnowLedge_Windows.MainWindows.gameObject.SetActive(true);
        Topic_Windows.MainWindows.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removes the tile objects from the previous point; the array itself is replaced later in
    /// KnowledgePoint_Contact.
    /// </summary>
    void CloseKnowContact() {
        for (int a = 0; a < Topic_Windows.KnowledgePoint_Contact.Length; a++) {
            Destroy(Topic_Windows.KnowledgePoint_Contact[a].Main_KnwledgePoint);
        }
    }

    /// <summary>
    /// The object is activated before the setters because Unity refuses to start coroutines on an
    /// inactive object. Meta is assigned before KnowledgeListener, which reads it.
    /// </summary>
    public void SetMeta(DataModel.Meta _know) {
       
        CloseKnowContact();
        animation.Stop("StartChallengeAnimationBack");
        gameObject.SetActive(true);
        Meta = _know;
        //第一步
        KnowledgeModelContactSetData(_know);
        //第二步
        RefreshStartSetData(_know);
        //第三步
        ButtonListAction(_know);
        //第四步
        KnowledgeListener();
        // Uses '=' like KnowledgeListener, so the close and back handlers are replaced rather than
        // stacked.
        TopicListener();
        animation.Play("StartAnimation");
       
    }
    //创建书或者进度条提示
    public GameObject TipsCreation(string TipsPrefabs) {
        // The tip is parented under the object at path UI Root/Camera/Anchor and its scale reset
        // to 1. The instance is returned so callers can fetch components from it.
        GameObject Tips = (GameObject)Instantiate((GameObject)Resources.Load(TipsPrefabs));
        Tips.transform.parent = GameObject.Find("UI Root/Camera/Anchor").transform;
        Tips.transform.localScale = new Vector3(1, 1, 1);

        return Tips;
    }
}

public class KnowCompare : IComparer<DataModel.Meta>
{
    /// <summary>
    /// Sorts in descending order. Example: a with 5 and b with 2 gives 2.CompareTo(5) = -1, so a
    /// comes first.
    /// </summary>
    public int Compare(DataModel.Meta a, DataModel.Meta b)
    {
        return b.errProblemNum.CompareTo(a.errProblemNum);
    }
};
