using UnityEngine;

/// <summary>
/// The persistent UI manager: one DontDestroyOnLoad object (with RequestMono) that opens the shared
/// windows. Each window is a prefab from Resources, made once under the current scene's
/// "UI Root/Camera/Anchor" (so it goes with the scene), shown and hidden by its show method.
/// </summary>
public class GameUIManger : MonoBehaviour
{
	public static GameUIManger instance;
	public static GameUIManger getInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GameUIManger");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GameUIManger>();
			if (RequestMono.instance == null)
				go.AddComponent<RequestMono>();
		}
		return instance;
	}

	public enum LastWindow { HAILISHUXUE, XUEXIPINGGU }
	public LastWindow lastPage;
	public bool LastUnit;

	public GameObject DoAnswer, KeyBoard, KeyMini, WhiteBoard, Explain, WrongTopic, Recur, VersionsObj;
	GameObject alertObj, loadingObj, taskFinish, recurQuestion, quickReview, wipeOut, wrongDetail,
		unitTest, setting, guidance, feedbox, feedboxMange, feedBackground, e1Tips, e2Tips;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Loads and instantiates the prefab at path under parent (the UI root when null), named after the prefab.</summary>
	GameObject load(string path, Transform parent = null)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load(path));
		go.name = path.Substring(path.LastIndexOf('/') + 1);
		go.transform.parent = parent != null ? parent : GameObject.Find("UI Root/Camera/Anchor").transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>Shows the window (made once from path, with the script T) or hides it; returns its T (null when hidden and never made).</summary>
	T window<T>(bool show, ref GameObject win, string path) where T : Component
	{
		if (show && win == null)
			win = load(path);
		if (win == null)
			return null;
		win.SetActive(show);
		return win.GetComponent<T>();
	}

	public void showAlert(bool show, string text, string title = "", string iknow = "", UIEventListener.VoidDelegate vd = null)
	{
		Alert alert = window<Alert>(show, ref alertObj, "Prefabs/Alert");
		if (show)
			alert.alert(text, title, iknow, vd);
	}
	public GameObject getAlert()
	{
		if (alertObj == null)
		{
			alertObj = load("Prefabs/Alert");
			alertObj.SetActive(false);
		}
		return alertObj;
	}
	public void showLoading(bool show, string text)
	{
		LoadingAnima loading = window<LoadingAnima>(show, ref loadingObj, "Prefabs/Loading");
		if (show)
			loading.SetLabel(text, true);
	}
	public GameObject getResource(string path, bool instantiate)
	{
		return instantiate ? (GameObject)Instantiate(Resources.Load(path)) : (GameObject)Resources.Load(path);
	}

	// StartPage windows
	/// <summary>The book picker: JLSelectVersion sits on the window's child VersionCase; opening slides it in.</summary>
	public void showVersionsCaseObj(bool show, int type)
	{
		bool opening = show && (VersionsObj == null || !VersionsObj.activeSelf);
		window<Transform>(show, ref VersionsObj, "Prefabs/Versions/VersionsCase");
		if (opening)
		{
			// the picker's script, asked for so that the window carries it (it draws itself in Start)
			VersionsObj.transform.FindChild("VersionCase").GetComponent<JLSelectVersion>();
			startTweenPositionX(VersionsObj, -2048, -258, 0.8f);
		}
	}
	public void showQuickReview(bool show, DataModel.Meta meta)
	{
		QuickReview review = window<QuickReview>(show, ref quickReview, "Prefabs/QuickReview/QuickReview");
		if (show)
			review.setData(meta);
	}
	public void showWipeOut(bool show, DataModel.Meta meta)
	{
		WipeOut wipe = window<WipeOut>(show, ref wipeOut, "Prefabs/Tips/WipeOut");
		if (show)
			wipe.refreshWipeOut(meta);
	}
	public void showWrongDetail(bool show, DataModel.Meta meta)
	{
		WrongDetail detail = window<WrongDetail>(show, ref wrongDetail, "Prefabs/Tips/WrongDetail");
		if (show)
			detail.setData(meta);
	}
	public void showUnitTest(bool show, DataModel.UnitMetaAll unit)
	{
		if (show)
			UnitTest.unitModel = unit;
		window<UnitTest>(show, ref unitTest, "Prefabs/ItemPoint/UnitTestWindow");
	}
	public void showSetting(bool show)
	{
		window<Setting>(show, ref setting, "Prefabs/Setting/Setting");
	}
	public void showGuidance(bool show)
	{
		window<Guidance>(show, ref guidance, "Prefabs/Guidance/Guidance");
	}
	/// <summary>The feedback box is made anew on each opening, so its text starts afresh.</summary>
	public void showFeedbox(bool show, string pid)
	{
		if (!show && feedbox != null)
		{
			Destroy(feedbox);
			feedbox = null;
		}
		if (show)
			window<Feedback>(true, ref feedbox, "Prefabs/Feedback/Feedback")._pid = pid;
	}
	public void showFeedboxMange(bool show)
	{
		window<FeedBoxMange>(show, ref feedboxMange, "Prefabs/Feedback/FeedBoxMange");
	}
	/// <summary>The feedback bus that the scene holds (a prefab copy only where the scene has none).</summary>
	public void showFeedBackgroundbox(bool show, string pid)
	{
		FeedBackground bus = feedBackground == null ? FindObjectOfType<FeedBackground>() : null;
		if (bus != null)
			feedBackground = bus.gameObject;
		window<FeedBackground>(show, ref feedBackground, "Prefabs/Feedback/FeedBackground");
	}

	// DoAnswer windows
	public void showDoAnswer(bool show)
	{
		window<AnswerManager>(show, ref DoAnswer, "Prefabs/DoAnswer/DoAnswerWindow");
	}
	/// <summary>Closing the task-finish window goes back to the answer window under it.</summary>
	public void showTaskFinishs(bool show)
	{
		window<TheTranscript>(show, ref taskFinish, "Prefabs/TaskFinish/TaskFinish");
		if (!show && DoAnswer != null)
			DoAnswer.SetActive(true);
	}
	/// <summary>The wrong-question list, with the point's content in its header when given; closing it goes back to the answer window under it.</summary>
	public void ShowWrongListWindow(bool show, Wrong_Topic_Guide_Tips.WrongContent content)
	{
		WrongTopicTutoring list = window<WrongTopicTutoring>(show, ref WrongTopic, "Prefabs/WrongTopic/WrongTopic");
		if (show && content != null)
			list.setData(content);
		if (!show && DoAnswer != null)
			DoAnswer.SetActive(true);
	}
	public void showKyeBoard(bool show)
	{
		window<keyBoardNew>(show, ref KeyBoard, "KeyBoard/KeyBoard");
	}
	/// <summary>Shows the fraction keyboard at the world position pos.</summary>
	public void showKeyMini(bool show, Vector3 pos)
	{
		window<MinKeyBoardNew>(show, ref KeyMini, "KeyBoard/KeyMini");
		if (show)
			KeyMini.transform.position = pos;
	}
	public void showWhiteBoard(bool show)
	{
		OnSereenFuntion board = window<OnSereenFuntion>(show, ref WhiteBoard, "Prefabs/DoAnswer/WhiteBoard");
		// the board's drawing script, asked for so that the window carries it beside OnSereenFuntion
		if (board != null)
			board.GetComponent<OnScreenDrawing>();
	}
	public void showExplain(bool show)
	{
		window<Explain>(show, ref Explain, "Prefabs/DoAnswer/Explain");
	}
	public void ShowE1Tips(bool show, Transform parent)
	{
		showTips(show, ref e1Tips, parent, "E1");
	}
	public void ShowE2Tips(bool show, Transform parent)
	{
		showTips(show, ref e2Tips, parent, "E2");
	}
	/// <summary>A first-use guide of a question type, laid over the question's panel.</summary>
	void showTips(bool show, ref GameObject tips, Transform parent, string type)
	{
		if (show)
		{
			tips = load("Prefabs/Tips/" + type + "Tips", parent);
			tips.GetComponent<TipsClose>().subject_type = type;
		}
		else if (tips != null)
			tips.SetActive(false);
	}
	/// <summary>The pause window (it stops the clock and removes itself on play).</summary>
	public void StopWindowsUI(string time)
	{
		load("Prefabs/DoAnswer/StopWindows").GetComponent<StopWindows>().GetTime(time);
	}
	public void showRecur(bool show)
	{
		window<Recur>(show, ref Recur, "Prefabs/Recur/Recur");
	}
	public void showRecurQuestion(bool show)
	{
		window<Transform>(show, ref recurQuestion, "Prefabs/Recur/RecurQuestion");
	}

	// tween helpers: each sets the start value, tweens to the end value and, when given, calls
	// the callback method on target by name when the tween ends.
	static T finish<T>(T tween, MonoBehaviour target, string callback) where T : UITweener
	{
		// set on every call: Begin reuses the object's tween, which may still hold an earlier callback
		tween.SetOnFinished(delegate { if (target != null && !string.IsNullOrEmpty(callback)) target.SendMessage(callback); });
		return tween;
	}
	public static TweenPosition startTweenPositionX(GameObject go, float from, float to, float duration, MonoBehaviour target = null, string callback = null)
	{
		Vector3 p = go.transform.localPosition;
		go.transform.localPosition = new Vector3(from, p.y, p.z);
		return finish(TweenPosition.Begin(go, duration, new Vector3(to, p.y, p.z)), target, callback);
	}
	public static TweenPosition startTweenPositionY(GameObject go, float from, float to, float duration, MonoBehaviour target = null, string callback = null)
	{
		Vector3 p = go.transform.localPosition;
		go.transform.localPosition = new Vector3(p.x, from, p.z);
		return finish(TweenPosition.Begin(go, duration, new Vector3(p.x, to, p.z)), target, callback);
	}
	public static TweenPosition startTweenPositionY(Transform t, float from, float to, float duration, MonoBehaviour target = null, string callback = null)
	{
		return startTweenPositionY(t.gameObject, from, to, duration, target, callback);
	}
	public static TweenScale startTweenScale(GameObject go, float from, float to, float duration, MonoBehaviour target = null, string callback = null)
	{
		go.transform.localScale = Vector3.one * from;
		return finish(TweenScale.Begin(go, duration, Vector3.one * to), target, callback);
	}
	public static TweenAlpha startTweenAlpha(GameObject go, float from, float to, float duration, MonoBehaviour target = null, string callback = null)
	{
		TweenAlpha tween = TweenAlpha.Begin(go, duration, to);
		tween.from = from;
		return finish(tween, target, callback);
	}
	public static TweenHeight startTweenHeight1(Transform t, int from, int to, float duration, MonoBehaviour target = null, string callback = null)
	{
		UIWidget widget = t.GetComponent<UIWidget>();
		widget.height = from;
		return finish(TweenHeight.Begin(widget, duration, to), target, callback);
	}
}
