/*
 * Builds the error summary view: a scrollable list of knowledge points that have wrong answers,
 * and a layered chart of why answers were wrong. getKnowledgeData gathers each Meta with a
 * non-zero error count from ShareData, sorts the list and sets the bar scale. creatKnowledgeWindow
 * then destroys the previous rows, makes one prefab row per entry, and calls
 * refreshKnowledgeWindow to fill in icons, strength sliders, bars and titles. Start and UpdateData
 * run these two steps in that order, because the rows are built from metaInfoList. Clicking a row
 * icon turns the row's name back into a list index and opens the challenge window for that point,
 * while Update switches between the summary and the no-data panel every frame.
 */
using System.Collections.Generic;
using DataModel;
using UnityEngine;

public class KnowGeneralize : MonoBehaviour
{
    [System.Serializable]
	public class GeneraModel
	{
		public UITexture knowIcon;
		public UILabel knowName;
		public UISprite errorImage;
		public UILabel errorNum;
		public UISprite strengthImage;
		public UISlider strengSlider;
		public Meta metaInfo;
	}

	[System.Serializable]
	public class DataMapModel
	{
		public UILabel ctzsLabel;
		public UISprite wfxImage;
		public UILabel wfxLabel;
		public UISprite mzwImage;
		public UILabel mzwLabel;
		public UISprite bljImage;
		public UILabel bljLabel;
		public UISprite jscwImage;
		public UILabel jscwLabel;
		public UISprite dtmhImage;
		public UILabel dtmhLabel;
	}

	/// <summary>
	/// One entry per row made by AddItemPoint, holding the widgets found in that row's prefab;
	/// creatKnowledgeWindow uses it to destroy the old rows.
	/// </summary>
	private List<GeneraModel> generaList = new List<GeneraModel>();
	public List<Meta> metaInfoList = new List<Meta>();
	public DataMapModel mapModel;
	private HomeModel homeModel;
	public Transform parentTrans;
	public UIScrollView scrollView;
	public ItemKnowGroup knowGrounp;
	/// <summary>
	/// Pixels of bar width per wrong answer, set from the largest count; when the list is empty it
	/// keeps its previous value.
	/// </summary>
	private float size = 0f;
	private int maxErrNum = 0;
	/// <summary>
	/// Position in metaInfoList of the last clicked row, read later by showTabsOne; it stays -1
	/// until a click.
	/// </summary>
	private int index = -1;
	public LearnStateInfo learnInfo;
	public GameObject NoDateUI;

	private void Start()
	{
	    getKnowledgeData();
		creatKnowledgeWindow();
	}

	public void UpdateData()
	{
		getKnowledgeData();
		creatKnowledgeWindow();
	}

	public void getKnowledgeData()
	{
		learnInfo = ShareData.getInstance().learnInfoModel;
		// The list is built anew on each call, so UpdateData does not append the same points again.
		metaInfoList.Clear();
		for (int i = 0; i < ShareData.getInstance().unitMetaModel.Length; i++)
		{
			// Only points with a non-zero error count are listed.
			for (int j = 0; j < ShareData.getInstance().unitMetaModel[i].metaData.ToArray().Length; j++)
			{
				if (ShareData.getInstance().unitMetaModel[i].metaData[j].errProblemNum != 0)
				{
					metaInfoList.Add(ShareData.getInstance().unitMetaModel[i].metaData[j]);
				}
			}
		}
		if (metaInfoList.Count > 0)
		{
			metaInfoList.Sort(new KnowCompare());
			maxErrNum = metaInfoList[0].errProblemNum;
			// A max of 7 gives 107.14 pixels per error. metaInfoList is sorted first so index 0
			// holds the largest count.
			size = 750f / maxErrNum;
		}
		// The scroll view only scrolls when there are six or more rows.
		if (metaInfoList.Count > 5)
		{
			scrollView.enabled = true;
		}
		else
		{
			scrollView.enabled = false;
		}
	}

	private void creatKnowledgeWindow()
	{
		// The rows of an earlier call are removed before the list's rows are made again.
		foreach (GeneraModel row in generaList)
		{
			// knowIcon is the direct child named Icon, so its parent is the row root that
			// AddItemPoint instantiated.
			Object.Destroy(row.knowIcon.transform.parent.gameObject);
		}
		generaList.Clear();
		for (int i = 0; i < metaInfoList.Count; i++)
		{
			AddItemPoint(parentTrans, 0, i, metaInfoList[i]);
		}
		// Asks the grid to lay out the new rows on its next update.
		parentTrans.GetComponent<UIGrid>().repositionNow = true;
		refreshKnowledgeWindow();
	}

	private void refreshKnowledgeWindow()
	{
		refreshPieImage();
		// With no learn info and some rows present, the rows keep their prefab look;
		// refreshPieImage has already returned early in that case too.
		if (learnInfo == null && generaList.Count > 0)
		{
			return;
		}
		for (int i = 0; i < generaList.Count; i++)
		{
			Meta metaInfo = generaList[i].metaInfo;
			CacheManager cacheManager = new CacheManager();
			// A new CacheManager for each row loads the icon into knowIcon, using the MD5 of the
			// icon name under Config.ImageAssestPath as the path.
			cacheManager.LoadImage(Config.ImageAssestPath + Encryption.GetMd5(metaInfo.icon), metaInfo.icon, generaList[i].knowIcon, this, true);
			cacheManager = null;
			// forgetLevel 1 or 2 shows a half slider, 3 or 4 a full one, and any other value, 0
			// included, a 0.1 slider.
			if (metaInfo.forgetLevel == 1.0 || metaInfo.forgetLevel == 2.0)
			{
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_2";
				generaList[i].strengSlider.value = 0.5f;
			}
			else if (metaInfo.forgetLevel == 3.0 || metaInfo.forgetLevel == 4.0)
			{
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_1";
				generaList[i].strengSlider.value = 1f;
			}
			else
			{
				generaList[i].strengthImage.enabled = true;
				generaList[i].strengthImage.spriteName = "jyqd_line_2";
				generaList[i].strengSlider.value = 0.1f;
			}
			if (metaInfo.errProblemNum != 0)
			{
				generaList[i].errorImage.enabled = true;
				generaList[i].errorNum.enabled = true;
				generaList[i].errorNum.text = string.Empty + metaInfo.errProblemNum;
				// The row with the largest count gets the full 750-pixel bar. Other rows scale by
				// size, with a floor of 40 pixels so the number label still fits. For example,
				// with size 107.14 and 2 errors the bar is 214 pixels.
				if (metaInfo.errProblemNum == maxErrNum)
				{
					generaList[i].errorNum.transform.localPosition = new Vector3(-760f, 0f);
					generaList[i].errorImage.SetDimensions(750, 20);
				}
				else
				{
					float length = size * metaInfo.errProblemNum;
					if (length < 40f)
					{
						length = 40f;
					}
					// The count label sits at the bar's left end, at minus its length, just as the
					// max row puts it at -760 beside a 750 bar.
					generaList[i].errorNum.transform.localPosition = new Vector3(-1f * length, 0f);
					generaList[i].errorImage.SetDimensions((int)length, 20);
				}
			}
			else
			{
				generaList[i].errorImage.enabled = false;
				generaList[i].errorNum.enabled = false;
			}
			string text = metaInfo.title;
			if (text.Contains("\\n"))
			{
				// A literal backslash-n pair in the title is removed here, so the name shows on
				// one line.
				text = text.Replace("\\n", string.Empty);
			}
			generaList[i].knowName.text = text;
			generaList[i].knowName.MakePixelPerfect();
		}
	}

	public void refreshPieImage()
	{
		if (mapModel == null)
		{
			return;
		}
		if (learnInfo == null)
		{
			return;
		}
		if (learnInfo.errProblemNum == 0)
		{
			// With no wrong answers only the first chart image stays on, and the total reads 0.
			mapModel.wfxImage.gameObject.SetActive(true);
			mapModel.bljImage.gameObject.SetActive(false);
			mapModel.mzwImage.gameObject.SetActive(false);
			mapModel.jscwImage.gameObject.SetActive(false);
			mapModel.dtmhImage.gameObject.SetActive(false);
			mapModel.ctzsLabel.text = "0";
		}
		else
		{
			mapModel.wfxImage.gameObject.SetActive(true);
			mapModel.bljImage.gameObject.SetActive(true);
			mapModel.mzwImage.gameObject.SetActive(true);
			mapModel.jscwImage.gameObject.SetActive(true);
			mapModel.dtmhImage.gameObject.SetActive(true);
			// Each fill is 1 minus the running sum of the earlier shares. With untreated 0.2,
			// careless reading 0.3, calculation 0.1 and meaning 0.25, the fills are 1.0, 0.8, 0.5,
			// 0.4 and 0.15.
			double fill = 1.0;
			mapModel.wfxImage.fillAmount = (float)fill;
			fill -= learnInfo.untreatedPrecent;
			mapModel.dtmhImage.fillAmount = (float)fill;
			fill -= learnInfo.uncarefulReadPrecent;
			mapModel.jscwImage.fillAmount = (float)fill;
			fill -= learnInfo.calculateErrorPrecent;
			mapModel.bljImage.fillAmount = (float)fill;
			fill -= learnInfo.notUnderstandMeanPrecent;
			mapModel.mzwImage.fillAmount = (float)fill;
			// [666666] and [-] are NGUI color tags that gray the count after each category name.
			mapModel.wfxLabel.text = "未分析： [666666]" + learnInfo.untreated + "[-]";
			mapModel.mzwLabel.text = "没掌握知识点： [666666]" + learnInfo.notUnderstandMeta + "[-]";
			mapModel.bljLabel.text = "不理解题意： [666666]" + learnInfo.notUnderstandMean + "[-]";
			mapModel.jscwLabel.text = "计算错误： [666666]" + learnInfo.calculateError + "[-]";
			mapModel.dtmhLabel.text = "读题马虎： [666666]" + learnInfo.uncarefulRead + "[-]";
			mapModel.ctzsLabel.text = string.Empty + learnInfo.errProblemNum;
			mapModel.wfxLabel.MakePixelPerfect();
			mapModel.mzwLabel.MakePixelPerfect();
			mapModel.bljLabel.MakePixelPerfect();
			mapModel.jscwLabel.MakePixelPerfect();
			mapModel.dtmhLabel.MakePixelPerfect();
			mapModel.ctzsLabel.MakePixelPerfect();
		}
	}

	private void AddItemPoint(Transform _parent, int _index, int index, Meta _know)
	{
		if (_know == null)
		{
			return;
		}
		GameObject itemPoint = Object.Instantiate(Resources.Load("Prefabs/ItemPoint/ItemKnow")) as GameObject;
		// The name is the position in metaInfoList, not in generaList, so OnClickPoint finds the
		// right Meta even after a null entry was skipped.
		itemPoint.name = string.Empty + index;
		itemPoint.transform.parent = _parent;
		// Setting transform.parent keeps the world transform, so local position and scale are
		// reset to fit the grid.
		itemPoint.transform.localPosition = Vector3.zero;
		itemPoint.transform.localScale = Vector3.one;
		GeneraModel generaModel = new GeneraModel();
		generaModel.knowIcon = itemPoint.transform.FindChild("Icon").GetComponent<UITexture>();
		UIEventListener.Get(generaModel.knowIcon.gameObject).onClick += OnClickPoint;
		generaModel.errorImage = itemPoint.transform.FindChild("leftImage/Foreground").GetComponent<UISprite>();
		generaModel.errorNum = itemPoint.transform.FindChild("leftImage/toicpNum").GetComponent<UILabel>();
		generaModel.strengthImage = itemPoint.transform.FindChild("rightImage/Foreground").GetComponent<UISprite>();
		generaModel.knowName = itemPoint.transform.FindChild("rightImage/knowName").GetComponent<UILabel>();
		generaModel.strengSlider = itemPoint.transform.FindChild("rightImage").GetComponent<UISlider>();
		generaModel.metaInfo = _know;
		generaList.Add(generaModel);
	}

	private void OnClickPoint(GameObject go)
	{
		// The clicked object is the Icon, whose parent carries the index set in AddItemPoint.
		index = int.Parse(go.transform.parent.name);
		Debug.Log("index" + index);
		if (metaInfoList.Count > index)
		{
			knowGrounp.showTabsWindow(0);
			// A zero-delay Invoke runs showTabsOne after the click handler has returned, once the
			// tab switch has been requested.
			Invoke("showTabsOne", 0f);
		}
	}

	private void showTabsOne()
	{
		// CancelInvoke stops every pending Invoke on this component, not only this one.
		CancelInvoke();
		Meta model = metaInfoList[index];
		KnowledgeManager.EselfClass.Background.SetActive(true);
		KnowledgeManager.EselfClass.StartChallenge.SetActive(true);
		KnowledgeManager.meta = model;
		KnowledgeManager.EselfClass.StartChallenge.GetComponent<JLstartChallenge>().SetMeta(model);
	}

	private int getIndex(string _name)
	{
		// Parses the text after the first m, so for item12 it returns 12. With no m, IndexOf gives
		// -1 and the whole name is parsed.
		string s = _name.Substring(_name.IndexOf("m") + 1);
		return int.Parse(s);
	}

	public Texture getTexture(string _path)
	{
		Texture texture = (Texture)Resources.Load(_path);
		return texture;
	}

	public void refreshUIGrid()
	{
		// Does nothing while parentTrans is unset.
		if (parentTrans != null)
		{
			parentTrans.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	private void Update()
	{
		// This runs every frame, toggling the summary and the no-data panel; without learn info
		// the no-data panel shows.
		if (learnInfo == null || learnInfo.errProblemNum == 0)
		{
			// The child is looked up by name on every frame.
			base.gameObject.transform.FindChild("showGeneralize").gameObject.SetActive(false);
			NoDateUI.SetActive(true);
		}
		else
		{
			base.gameObject.transform.FindChild("showGeneralize").gameObject.SetActive(true);
			NoDateUI.SetActive(false);
		}
	}
}
