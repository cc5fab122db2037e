/*
 * Shows one knowledge point node: its icon, frame, lock, badge, title and number, plus a staggered
 * pop-in animation. Set_Mode is the entry point: it stores the Meta, starts loading the icon and
 * award textures from local files, maps meta.level 0 to 4 onto a StateEnum, and fills in the title
 * and number. SetStateEnum and UI_UpdateEnum apply the state's texture, size and overlays, then
 * the lock and the unsolved-error badge; the texture loads call UI_UpdateEnum again when they
 * finish, so late textures still appear. A click stores the Meta in KnowledgeManager and opens
 * either the wipe-out view or the challenge window.
 */
using UnityEngine;
using DataModel;

[System.Serializable]
public class KnowPoint : MonoBehaviour 
{
	public StateEnum TheCurrentState; 
	public UIDisplay UI;

	/// <summary>
	/// Seconds before AnimationSize runs; SetAnimationDelayTime sets it from the point's ID.
	/// </summary>
	public float DelayTime;

	public Texture Texture_Weidabiao;  //未大标
	public Texture Texture_Weixue;     //未学
	public Texture Texture_Defaul;     //默认
	public Texture Texture_Award;      //奖励

	public ItemGroup itemGroup;
	public Meta meta;

	public GameObject metaWindow;

    public void SetStateEnum(StateEnum _State)
    {
        TheCurrentState = _State;
        UI_UpdateEnum();
    }

	public void UI_UpdateEnum()
	{
		switch(TheCurrentState) 
		{ 
			case StateEnum.unstudied:        //这是未学状态
			UI_Unstudied();
			break;

			case StateEnum.DefaultKnowledge: //这是默认状态 - 显示知识小图标
			UI_DefaulKnowledge();
			break;
			
			case StateEnum.EmptyKnowledge:	   //这是未达标状态
			UI_EmptyKnowledge();
			break;

			case StateEnum._Uptostandard:      //这是达标状态
			UI_Uptostandard();
			break;
			
			case StateEnum._5Starstandard:	   //这是5星达标状态	
			UI_5Starstandard();
			break;
			
			case StateEnum.Invisible:	       //不显示
			UI_Invisible();
			break;
		}
        // These run after the state method, which hides LockIcon and Promp, so the lock and badge
        // follow meta in every state.
        UI_SpiderWeb();
		UI_ErrProblemNum(); //显示红叉题数量
	}


	//蜘蛛网解锁
	private void UI_SpiderWeb()
	{
		if (meta.isSpiderweb == 1)
		{
			UI.LockIcon.gameObject.SetActive(true);
		}
		else
		{
			UI.LockIcon.gameObject.SetActive(false);
		}
	}



	//红叉的题数
	private void UI_ErrProblemNum()
	{
		UI.Promp.gameObject.SetActive(false);
		if(meta.noSolveErrProblem > 0)
		{
			UI.Promp.gameObject.SetActive(true);
			// For 3 unsolved wrong answers the badge reads +3.
			UI.UIPrompLabel.text = "+"+meta.noSolveErrProblem.ToString();
			return;
		}
	}

	private void UI_Unstudied()
	{
		// Unstudied and default points show the default icon at 60 percent alpha and at the full
		// 202 size.
		UI.BackIcon.color = new Color(1f, 1f, 1f, 0.6f);
		UI.BackIcon.mainTexture = Texture_Defaul;
		UI.BackIcon.SetDimensions(202,202);
		UI.Texture_Back.gameObject.SetActive(false);
		UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(false);
		UI.AwardIcon.gameObject.SetActive(false);
		UI.Promp.gameObject.SetActive(false);
	}

	private void UI_DefaulKnowledge()	   //这是默认状态 - 显示知识小图标
	{
		UI.BackIcon.color      = new Color(1f, 1f, 1f, 0.6f);
		UI.BackIcon.mainTexture= Texture_Defaul;
		UI.BackIcon.SetDimensions(202,202);
		UI.Texture_Back.gameObject.SetActive(false);
		UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(false);
		UI.AwardIcon.gameObject.SetActive(false);
		UI.Promp.gameObject.SetActive(false);
	}
	
	private void UI_EmptyKnowledge()	   //这是未达标状态
	{
		UI.BackIcon.color       = new Color(1f, 1f, 1f, 1f);
		UI.BackIcon.mainTexture = Texture_Weidabiao;
		UI.BackIcon.SetDimensions(202,202);
		UI.Texture_Back.gameObject.SetActive(false);
		UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(false);
		UI.AwardIcon.gameObject.SetActive(false);
		UI.Promp.gameObject.SetActive(false);
	}

	private void UI_Uptostandard()	       //这是达标状态
	{
		UI.BackIcon.color       = new Color(1f, 1f, 1f, 1f);
		UI.BackIcon.mainTexture = Texture_Award;
		// Award states use a smaller 154 icon over the Texture_Back frame.
		UI.BackIcon.SetDimensions(154,154);
		UI.Texture_Back.gameObject.SetActive(true);
		UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(false);
		UI.AwardIcon.gameObject.SetActive(false);
		UI.Promp.gameObject.SetActive(false);
	}
	
	private void UI_5Starstandard()	   //这是5星达标状态		
	{
		UI.BackIcon.color       = new Color(1f, 1f, 1f, 1f);
		UI.BackIcon.mainTexture = Texture_Award;
		UI.BackIcon.SetDimensions(154,154);
		UI.Texture_Back.gameObject.SetActive(true);
		UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(true);
		UI.AwardIcon.gameObject.SetActive(true);
		UI.Promp.gameObject.SetActive(false);
	}
	
	private void UI_Invisible()	           //不显示
	{
        UI.Texture_Back.gameObject.SetActive(false);
        UI.LockIcon.gameObject.SetActive(false);
		UI.SpinIcon.gameObject.SetActive(false);
		UI.AwardIcon.gameObject.SetActive(false);
		UI.Promp.gameObject.SetActive(false);
        UI.Texture_Back.gameObject.SetActive(false);

        // Here textures still follow meta.level, but levels 0 and 1 use Texture_Weixue at full
        // alpha and level 4 adds the spin and award icons; any other level keeps the previous
        // texture.
        if (meta.level == 0)
        {
            UI.BackIcon.SetDimensions(202, 202);
            UI.Texture_Back.gameObject.SetActive(false);
            UI.BackIcon.color = new Color(1f, 1f, 1f, 1f);
            UI.BackIcon.mainTexture = Texture_Weixue;
        }
        else if (meta.level == 1)
        {
            UI.BackIcon.SetDimensions(202, 202);
            UI.Texture_Back.gameObject.SetActive(false);
            UI.BackIcon.color = new Color(1f, 1f, 1f, 1f);
            UI.BackIcon.mainTexture = Texture_Weixue;
        }
        else if (meta.level == 2)
        {
            UI.BackIcon.SetDimensions(202, 202);
            UI.Texture_Back.gameObject.SetActive(false);
            UI.BackIcon.color = new Color(1f, 1f, 1f, 1f);
            UI.BackIcon.mainTexture = Texture_Weidabiao;
        }
        else if (meta.level == 3)
        {
            UI.BackIcon.SetDimensions(154, 154);
            UI.Texture_Back.gameObject.SetActive(true);
            UI.BackIcon.color = new Color(1f, 1f, 1f, 1f);
            UI.BackIcon.mainTexture = Texture_Award;
        }
        else if (meta.level == 4)
        {
            UI.BackIcon.SetDimensions(154, 154);
            UI.Texture_Back.gameObject.SetActive(true);
            UI.BackIcon.color = new Color(1f, 1f, 1f, 1f);
            UI.BackIcon.mainTexture = Texture_Award;
            UI.SpinIcon.gameObject.SetActive(true);
            UI.AwardIcon.gameObject.SetActive(true);
        }
	}

	public void Set_Mode(Meta _meta,int _ID,bool _visible = true,bool _animation = true)
	{
		meta = _meta;

		// Loads only when no default texture is set, for example one assigned in the inspector;
		// the file URL is built from Config.BookAssestPath, the book id and the bookimg folder,
		// and written back into meta.icon.
		if(meta.icon != string.Empty && Texture_Defaul == null)
		{
			meta.icon = "file:///"+ Config.BookAssestPath+"/"+meta.bookid+"/bookimg/"+meta.icon;
			// UI_UpdateEnum runs after the load, so the current state is applied again with the
			// new texture.
			StartCoroutine(wwwLoadData.LoadTexture(new WWW(meta.icon), (texture) => {
				Texture_Defaul = texture;
			}, UI_UpdateEnum));
		}
		
		// Points at level 3 or above with no award name get a fixed award file.
		if(meta.award == string.Empty && meta.level >= 3)
		{
			meta.award = "award_j_33_500.png";
		}
		
		if(meta.award != string.Empty  && Texture_Award == null)
		{
			meta.award = "file:///"+ Config.AwardAssestPath+"/"+meta.award;
			StartCoroutine(wwwLoadData.LoadTexture(new WWW(meta.award), (texture) => {
				Texture_Award = texture;
			}, UI_UpdateEnum));
		}

		if(_visible)
		{
			if(meta.level == 0)
		    {
				SetStateEnum(StateEnum.unstudied);
		    }
			else if(meta.level == 1)
			{
				SetStateEnum(StateEnum.DefaultKnowledge);
			}
			else if(meta.level == 2)
			{
				SetStateEnum(StateEnum.EmptyKnowledge); 
			}
			else if(meta.level == 3)
			{
				SetStateEnum(StateEnum._Uptostandard); 
			}
			else if(meta.level == 4)
			{
				SetStateEnum(StateEnum._5Starstandard);
			}
			else
			{
				// A level outside 0 to 4 logs an error and applies no state, so the lock and badge
				// are not refreshed either.
				Debug.LogError("错误");
			}
		}
		else
		{
		   SetStateEnum(StateEnum.Invisible);
		}

		Set_UITitle();
		Set_UITitle_ID(_ID);
		
		if(_animation)
		{
			// The point joins the manager's animation list only when both links exist; the
			// animation plays either way.
			if (itemGroup != null && itemGroup.knowledgeManager != null)
			{
				itemGroup.knowledgeManager.animationKnowPoint.Add(this);

			}
			Set_Animation_Size();
			
		}
		
	}
	
	public void Set_UITitle()
	{
		string metaTitle = meta.title;
		if(metaTitle.Contains("\\n"))
		{
			// A literal backslash-n pair becomes a real line break for the label.
			metaTitle = metaTitle.Replace("\\n","\n");
		}
		UI.PointLabel.text = metaTitle;
		UI.PointLabel.MakePixelPerfect();
		
		string tempStr = meta.title+string.Empty;
		if(tempStr.Contains("\\n"))
		{
			tempStr = meta.title.Substring(0,meta.title.IndexOf("\\n"));
		}
		int pos = 0;
		if (metaTitle.Contains("\n"))
		{
			string[] Strs = metaTitle.Split('\n');
			// Shifts the ID sprite left by half the first line, at 24 pixels per character, using
			// integer division: a 5-character line gives 24*5/-2 = -60.
			pos = 24*(Strs[0].Length)/(-2);
		}
		else
		{
			pos = 24*(tempStr.Length)/(-2);
		}

		UI.IDSprite.transform.localPosition = new Vector3(pos,0,0);
	}
	
	public void Set_UITitle_ID(int ID)
	{
		// IDs are zero-based, so ID 0 shows as 1.
		UI.UILableID.text = string.Empty+(ID+1);
	}
	
	public void SetAnimationDelayTime(int ID)
	{
		// ID 3 waits 0.2 seconds, so the points appear one after another.
		DelayTime = (ID+1)*0.05f;
	}
	
	public void Set_Animation_Size()
	{
		Tranform_Init();
		Invoke("AnimationSize",DelayTime);
	}
	
	public void Tranform_Init()
	{
		
		gameObject.GetComponent<Collider>().enabled = false;
		transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		TweenAlpha.Begin(this.gameObject,0,0);
		// CancelInvoke drops any AnimationSize still pending from an earlier call; it must come
		// before the new Invoke in Set_Animation_Size, or that call would be cancelled too.
		CancelInvoke();	
	}
	
	private void AnimationSize()
	{
		// The collider comes back with the animation, so clicks reach the point only once it
		// starts to grow.
		gameObject.GetComponent<Collider>().enabled = true;
		// Alpha goes from 0 to 1 over one second and scale from 0.3 to 1 over half a second.
		TweenAlpha.Begin(this.gameObject,1,1);
		TweenScale.Begin(this.gameObject,0.5f,new Vector3(1f,1f,1f));
	}
	
	//创建一个界面窗体
	public void CreateMetaWindow(Meta model)
	{
        KnowledgeManager.EselfClass.Background.SetActive(true);
        KnowledgeManager.EselfClass.StartChallenge.GetComponent<JLstartChallenge>().SetMeta(model);
	}
	
	private void OnClick()
	{
        // KnowledgeManager.meta is set before branching, so it holds the clicked point on both
        // paths.
        KnowledgeManager.meta = meta;

        // A point with isSpiderweb 1, which shows the lock icon, goes to the wipe-out view instead
        // of the challenge window.
        if (meta.isSpiderweb == 1)
        {
            GameUIManger.getInstance().showWipeOut(true, meta);
        }
        else
        {
            Debug.Log(meta.id);
            CreateMetaWindow(meta);
        }
	}
}
