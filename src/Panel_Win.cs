/*
 * Drives the post-win screen. Once init runs, it fades in the background and shows a win banner,
 * then either hands off to the Controller's mission check or opens the result panel, which reveals
 * stars one by one, saves better scores and stars to PlayerPrefs, and may award a key with its own
 * short animation. Alongside this it runs a five-slot share reward cycle: one slot is active at a
 * time, it becomes claimable twelve hours after the last claim, and sharing grants that slot's
 * reward and moves on to the next slot. Timing is chained through tween callbacks, Invoke and a
 * coroutine, and viewEnd blocks the Escape key until the sequence settles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Panel_Win : MonoBehaviour {
	public GameObject bg;
	public GameObject winImg;
	public GameObject winPanel;
	
	public UILabel curStage;
	public UILabel score;
	public UISprite star_1;
	public UISprite star_2;
	public UISprite star_3;
	public UISprite blackBG;
	public UISprite highScore;
	
	
	public UISprite shareItemCursor;
	public GameObject[] shareItem;
	public GameObject shareBtn;
	public GameObject continueBtn;
	public GameObject front;
	
	public GameObject reviewPanel;
	private bool useItem= false;
	private bool viewEnd = false;
	
	public UILabel[] labels;
	
	//share item
	int chargeTime = 43200;//충전 시간 :12시간
	/// <summary>
	/// Copy of the last claim time, taken in setShareItem for the cursor check.
	/// </summary>
	int curItemTime;
	public Texture2D shareTexture;
	/// <summary>
	/// Set by review(); makes continueGame open the review panel instead of loading level select
	/// (normal stages only).
	/// </summary>
	private bool getReview;
	/// <summary>
	/// Set when a third star is newly earned on a normal stage; it keeps the front overlay on at
	/// the end of setStar so the key animation can use it.
	/// </summary>
	private bool isGetKey;
	
	public GameObject keyAniPanel;
	
	/// <summary>
	/// labels must be in Inspector order: win text, share, continue. Fonts are swapped only when
	/// the Android manager exists.
	/// </summary>
	void setString()
	{
		
	
		if(Vars.andoidManager != null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		
		
		labels[0].text = Ranguage.rang["winScript"];
		labels[1].text = Ranguage.rang["share"];
		labels[2].text = Ranguage.rang["continue"];
	}
	
	
	void Start () {
	
		
		setString();
	
		
		// In dungeon mode the three stars start as empty key icons, and setStar later swaps in the
		// filled key sprite; on the last normal stage the continue button is hidden.
		if(Vars.dungeon)
		{
			star_1.spriteName = "golekey_big_2";
			star_2.spriteName = "golekey_big_2";
			star_3.spriteName = "golekey_big_2";
			
			if(Vars.curStage == 15)
			{
				
			}
		}
		else if(Vars.curStage == Vars.totalStage)
		{
			continueBtn.SetActive(false);
		}
		
		
		
		curStage.text = "LEVEL "+Vars.curStage;
		score.text = ""+Vars.score;
				
		winImg.SetActive(false);
		winPanel.SetActive(false);
		if(reviewPanel != null)
		{
			reviewPanel.SetActive(false);
		}

		//shareItem check..
		Vars.shareItemNum = PlayerPrefs.GetInt("shareItemNum");
		// A stored slot below 1, including the 0 PlayerPrefs returns for a missing key, is reset
		// to slot 1 and saved, because slot numbers are used as index+1 into shareItem.
		if(Vars.shareItemNum < 1)
		{
			Vars.shareItemNum = 1;
			PlayerPrefs.SetInt("shareItemNum",Vars.shareItemNum);
		}
		
		Vars.shareItem_1_time = PlayerPrefs.GetInt("shareItem_1_time");
		
		// With no saved claim time, the time is backdated by one full charge period so the first
		// slot reads READY at once; this value is kept only in Vars, not saved.
		if(Vars.shareItem_1_time < 1 )
		{
			Vars.shareItem_1_time = curTimeToInt() - chargeTime;		
		}
				
	}
	
	/// <summary>
	/// Resets every slot to the dim look, then highlights only the active slot and starts a TimeTxt
	/// refresh once per second. shareItem needs at least five entries, since indices 0 to 4 are
	/// written directly.
	/// </summary>
	void setShareItem()
	{
		shareItemCursor.transform.localPosition = new Vector3(shareItem[Vars.shareItemNum-1].transform.localPosition.x,-16,0);
		
		//all item visible disable.
		
		for(int i=0;i< shareItem.Length;i++)
		{
			shareItem[i].GetComponent<UISprite>().spriteName = "share_icon_box_2";
			shareItem[i].transform.FindChild("timerBg").GetComponent<UISprite>().spriteName = "share_time_box_2";
			shareItem[i].transform.FindChild("img").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f,0.8f);
			shareItem[i].transform.FindChild("Label").GetComponent<UILabel>().text = "";
		}
		shareItem[0].transform.FindChild("Label").GetComponent<UILabel>().text = "READY";
		shareItem[1].transform.FindChild("Label").GetComponent<UILabel>().text = "READY";
		shareItem[2].transform.FindChild("Label").GetComponent<UILabel>().text = "READY";
		shareItem[3].transform.FindChild("Label").GetComponent<UILabel>().text = "READY";
		shareItem[4].transform.FindChild("Label").GetComponent<UILabel>().text = "READY";
		
		
		curItemTime = Vars.shareItem_1_time;								
		
		//남은 시간이 있으면 cursor disable..
		
		if(chargeTime - (curTimeToInt()-curItemTime) > 0)
		{
			shareItemCursor.enabled=false;
		}
		
		
		shareItem[Vars.shareItemNum-1].GetComponent<UISprite>().spriteName = "share_icon_box_1";
		shareItem[Vars.shareItemNum-1].transform.FindChild("timerBg").GetComponent<UISprite>().spriteName = "share_time_box_1";
		shareItem[Vars.shareItemNum-1].transform.FindChild("img").GetComponent<UISprite>().color = new Color(1,1,1,1);
		
		// The first repeat comes after 1 s, so the direct call below fills the label immediately.
		InvokeRepeating("TimeTxt",1.0f,1f);
		
		TimeTxt ();
	}
	
	void TimeTxt()
	{
		// Only the active slot shows a countdown; the other slots keep the READY text set in
		// setShareItem.
		shareItem[Vars.shareItemNum-1].transform.FindChild("Label").GetComponent<UILabel>().text = Convert_TimeText ( Vars.shareItem_1_time);
	}
	
	/// <summary>
	/// Whole seconds elapsed since a fixed UTC instant; every stored claim time uses this same
	/// scale.
	/// </summary>
	int curTimeToInt()
	{
		System.DateTime startTime = new System.DateTime(2014, 10, 30, 8, 0, 0,System.DateTimeKind.Utc);
		return (int)(System.DateTime.UtcNow - startTime).TotalSeconds;
	}
	
	
	//현재 시간에서 버튼 누른 시간 뺀다음 남은 시간 표시.
	public string Convert_TimeText (int itemtime)
	{
		
		
		// Example: lefttime 3725 gives Hour 1, Min (3725-3600)/60 = 2, Sec 5.
		int lefttime = chargeTime-(curTimeToInt()-itemtime);
		
		// Besides returning READY, this re-enables the cursor, so the per-second TimeTxt calls are
		// what bring the cursor back once the cooldown ends.
		if(lefttime <= 0 && !Vars.isTutorial)
		{
			shareItemCursor.enabled=true;			
			return "READY";
		}
		
		
		
		int Hour = (int)(lefttime / ((float)3600));
		int Min =(lefttime - Hour*3600) / 60;
		int Sec = (lefttime % 60);
		
		// Built in two passes: hours and minutes first, then that string joined with seconds, for
		// example 01:02 and then 01:02:05.
		string curTime = string.Format ("{00:00}:{1:00}", Hour, Min);
		curTime = string.Format ("{00:00}:{1:00}", curTime, Sec);
		// In the tutorial the slot always reads READY, with the cursor hidden.
		if(Vars.isTutorial)
		{
			shareItemCursor.enabled=false;
		
			curTime = "READY";
		
		}
		return curTime;
		
	}
	
	/// <summary>
	/// Disables the share button for this screen and dims the current slot. If the slot's cooldown
	/// has ended and this is not the tutorial, it grants the slot's reward, restarts the timer and
	/// advances to the next slot, saving both. The share intent opens whether or not a reward was
	/// granted.
	/// </summary>
	void shareScore()
	{		
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);	
		
		
		shareItemCursor.enabled = false;
		
		
		shareBtn.GetComponent<UISprite>().alpha = 0.5f;
		
		shareBtn.GetComponent<UIButtonMessage>().enabled = false;
		shareBtn.GetComponent<UIButtonScale>().enabled = false;
		
		//커서 꺼져..
	
		shareItem[Vars.shareItemNum-1].GetComponent<UISprite>().spriteName = "share_icon_box_2";
		shareItem[Vars.shareItemNum-1].transform.FindChild("timerBg").GetComponent<UISprite>().spriteName = "share_time_box_2";
		shareItem[Vars.shareItemNum-1].transform.FindChild("img").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f,0.8f);
		
		//이동하기..
	
		
		shareItemCursor.transform.localPosition = new Vector3(shareItem[Vars.shareItemNum-1].transform.localPosition.x,-16,0);
		
		//남았으면 실패..
		int lefttime = chargeTime-(curTimeToInt()-Vars.shareItem_1_time);
		if(lefttime <=0 && !Vars.isTutorial)
		{	
			//쿠폰 주기..
			switch(Vars.shareItemNum)
			{
				// Slots 1 to 3 give items 1 to 3, slot 4 gives item 0, and slot 5 gives one gold.
				case 1:
					Vars.myItem_1++;
					PlayerPrefs.SetInt ("myItem_1", Vars.myItem_1);
				break;
				
				case 2:
					Vars.myItem_2++;
					PlayerPrefs.SetInt ("myItem_2", Vars.myItem_2);
				break;
				
				case 3:
					Vars.myItem_3++;
					PlayerPrefs.SetInt ("myItem_3", Vars.myItem_3);
				break;
				
				case 4:
					Vars.myItem_0++;//vars 와 일치 시킴
					PlayerPrefs.SetInt ("myItem_0", Vars.myItem_0);
				break;
				
				case 5:
					Vars.myGold++;
					PlayerPrefs.SetInt ("myGold", Vars.myGold);
				break;
			}
						
					
			//시간 저장..
			//시간 리셋..charge time
			Vars.shareItem_1_time = curTimeToInt();
			PlayerPrefs.SetInt ("shareItem_1_time", Vars.shareItem_1_time);
				
				
			Vars.shareItemNum++;				
							
			// Slot 5 wraps around: 5 becomes 6, which becomes 1.
			if(Vars.shareItemNum == 6)
			{
				Vars.shareItemNum = 1;
			}
			PlayerPrefs.SetInt("shareItemNum",Vars.shareItemNum);//share time
		
			// The new slot's label updates at once; a fresh claim leaves 43200 s remaining, shown
			// as 12:00:00.
			TimeTxt ();
		}
		
		if(Vars.gpgManager != null)Vars.gpgManager.unlockAchievmnet (20, 1);
		if(Vars.gpgManager != null)Vars.gpgManager.unlockAchievmnet (21, 1);
	
		useItem = true;//다시 누를수 없게
		
		// Highlights whichever slot is now active: the next slot after a claim, otherwise the same
		// slot.
		shareItem[Vars.shareItemNum-1].GetComponent<UISprite>().spriteName = "share_icon_box_1";
		shareItem[Vars.shareItemNum-1].transform.FindChild("timerBg").GetComponent<UISprite>().spriteName = "share_time_box_1";
		shareItem[Vars.shareItemNum-1].transform.FindChild("img").GetComponent<UISprite>().color = new Color(1,1,1,1);
		shareItemCursor.transform.localPosition = new Vector3(shareItem[Vars.shareItemNum-1].transform.localPosition.x,-16,0);
		//이미지 바꾸고..
		GameObject.Find("Controller").SendMessage("itemCheck");
		
		
	
		AndroidSocialGate.StartShareIntent("Bubble Pop", "https://play.google.com/store/apps/details?id=com.lormelin.bubble_pop", "");	
		
	}
	
	/// <summary>
	/// After a short wait, reads a width×height block from the lower-left of the active render
	/// target into a new RGB texture, keeps it in shareTexture and shares it with the image
	/// attached.
	/// </summary>
	public IEnumerator TakeSnapshot(int width, int height)
	{
		yield return new WaitForSeconds(0.01f);
		
		Texture2D   texture = new Texture2D(width, height, TextureFormat.RGB24, true);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		shareTexture = texture;
		
	
		
		AndroidSocialGate.StartShareIntent("Bubble Pop", "https://play.google.com/store/apps/details?id=com.lormelin.bubble_pop", shareTexture, "");	
		
	}	
	
	
	
	void Update () {
		
		// Escape returns to the menu only after viewEnd is set, that is, once the star sequence or
		// the key animation has finished.
		if(Input.GetKeyDown(KeyCode.Escape) && viewEnd ==true)
		{
			GameObject.Find("Controller").SendMessage("backToMenu");
		}
	}
	
	/// <summary>
	/// Starting point of the win sequence; the chain continues through the bgAni callback into
	/// viewImg.
	/// </summary>
	void init()
	{
		highScore.enabled =false;
		
		bgAni();
		
	}
	
	void review()
	{
		getReview = true;
	}
	
	void bgAni()
	{
		// Fades bg alpha from 0 to 0.7 over 1 s and then calls viewImg on this object, which
		// removes the tween so a later run can add a fresh one.
		TweenAlpha alpha = bg.AddComponent<TweenAlpha>();
		alpha.from = 0;
		alpha.to = 0.7f;
		alpha.duration = 1;
		alpha.enabled = true;
		alpha.eventReceiver = gameObject;
		alpha.callWhenFinished = "viewImg";
	}
	void viewImg()
	{
		Destroy(bg.GetComponent<TweenAlpha>());
		
		winImg.SetActive(true);
		winImg.transform.localPosition = new Vector3(0, 67, 0);
		winImg.animation.Play("Panel_Up");
		
	
		// The banner drops at 2 s, and winCountCheck runs 0.3 s after that.
		Invoke("hidwImg",2);
		Invoke("winCountCheck",2.3f);
		
	}
	void hidwImg()
	{
		winImg.animation.Play("Panel_Down");
	}
	
	void winCountCheck()
	{
		// With an active mission type, the panel is not opened here: the background is only
		// faintly dimmed and the Controller receives winCountCheck instead.
		if(MissionData.m_type != MissionData.MissionType.NONE )
		{ 
			blackBG.alpha = 0.05f;
			GameObject.Find("Controller").SendMessage("winCountCheck", SendMessageOptions.DontRequireReceiver);
		
		}
		else
		{
			viewPanel ();
		}
	}
	
	/// <summary>
	/// Opens the result panel, starts the star coroutine and records progress. The tutorial
	/// disables sharing, dungeon and normal stages save to separate PlayerPrefs keys, and a new
	/// three-star result on a normal stage adds a key.
	/// </summary>
	void viewPanel()
	{
		
		setShareItem();
		
		blackBG.alpha = 0.8f;
		
		
		winImg.SetActive(false);
		winPanel.SetActive(true);
		curStage.text = "LEVEL "+Vars.curStage;
		
		// A negative stage number is shown as the tutorial.
		if(Vars.curStage < 0)
		{
			curStage.text = "TUTORIAL";
		}
		
		score.text = ""+Vars.score;
		
	
		
	
		StartCoroutine(setStar ());
		
		//2초 되면 winPanel 내려오면서 별 날라옴..
		winPanel.transform.localPosition = new Vector3(0,0, 0);
		winPanel.animation.Play("Panel_Up");
		
		//쥬토리얼 점수 처리..
		//dungeon은 점수 각각 따로 계산.
		if(Vars.isTutorial)
		{
			shareBtn.GetComponent<UISprite>().alpha = 0.5f;
						
			shareBtn.GetComponent<UIButtonMessage>().enabled = false;
			shareBtn.GetComponent<UIButtonScale>().enabled = false;
		}
		else if(Vars.dungeon)
		{
			// Only a strictly higher score is saved, and the whole array is rewritten as a list
			// ending in a comma, for example {120,0,300} becomes "120,0,300,".
			if(Vars.score > Vars.getDungeonScores[Vars.curStage-1])
			{
				Vars.getDungeonScores[Vars.curStage-1] = Vars.score;

				string data = "";
				for(int i=0;i< Vars.getDungeonScores.Length;i++)
				{
					data = data + Vars.getDungeonScores[i]+",";
				}
				PlayerPrefs.SetString("getDungeonScore",data);
			}
			
			// Stored star counts only ever rise.
			if(Vars.getDungeonStars[Vars.curStage] < Vars.starComplete)
			{
				Vars.getDungeonStars[Vars.curStage] = Vars.starComplete;

				string data = "";
				for(int i=0;i< Vars.getDungeonStars.Length;i++)
				{
					data = data + Vars.getDungeonStars[i]+",";
				}
				PlayerPrefs.SetString("getDungeonStar",data);
			}
		}
		//쥬토리얼과 던전 플레이에서는 이런 체크 같은거 안함..
		else
		{
			// Only normal stages show the high-score badge; dungeon best scores are saved without
			// it.
			if(Vars.score > Vars.getScores[Vars.curStage-1])
			{
				Vars.getScores[Vars.curStage-1] = Vars.score;
				
				highScore.enabled =true;
				
				//highscore visible...
				
				saveHigeScore();
			}
			
			if(Vars.getStars[Vars.curStage] < Vars.starComplete)
			{
				Vars.getStars[Vars.curStage] = Vars.starComplete;
				string data = "";
				for(int i=0;i< Vars.getStars.Length;i++)
				{
					data = data + Vars.getStars[i]+",";
				}
				PlayerPrefs.SetString("getStar",data);
				
				//key 획득..
				if(Vars.starComplete == 3)
				{
					Vars.key++;
					PlayerPrefs.SetInt("key",Vars.key);
					
					isGetKey = true;
					Invoke("getKeyAnimation",1.1f);
				}
			}
		}
	}
	
	/// <summary>
	/// Writes getScores as a comma-terminated list under the getScore key.
	/// </summary>
	void saveHigeScore()
	{
		string data = "";
		for(int i=0;i< Vars.getScores.Length;i++)
		{
			data = data + Vars.getScores[i]+",";
		}
		PlayerPrefs.SetString("getScore",data);
	}
	
	void viewReview()
	{
		// The panel is moved far off-screen rather than deactivated.
		gameObject.transform.localPosition = new Vector3(5000, 5000, 0);
		reviewPanel.SetActive(true);
	}
	
	/// <summary>
	/// Outside the tutorial, retryLevel is set to the next stage before loading Dungeon, showing
	/// the review panel or loading level select. In the tutorial, the first completion logs an
	/// analytics event once and sets the isTutorial pref; a UnityException from logging is ignored
	/// so the scene still loads.
	/// </summary>
	void continueGame()
	{
		
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	
		if(!Vars.isTutorial)
		{
			Vars.retryLevel = Vars.curStage+1;
			
			if(Vars.dungeon)
			{
				Application.LoadLevel("Dungeon");
				
				return;
			}		
			else if(getReview)
			{
				viewReview();
				return;
			}
		}
		else
		{
			//retry할수 없게..
			int getTuto = PlayerPrefs.GetInt("isTutorial");
			if(getTuto != 1)
			{
				try
				{
					if(Vars.andoidManager != null)
						Vars.andoidManager.googleAnalytics.LogEvent("Tutorial","End","StartGame",1);		
				}
				catch(UnityException)
				{
				}
				PlayerPrefs.SetInt("isTutorial",1);
			}
			Vars.isTutorial = false;
		
			Application.LoadLevel("levelSelect");
			return;//튜토리얼은 들어왔다가 나갈수 없게..
		}
		
		Application.LoadLevel("levelSelect");
		
	}
	
	
	
	void shareGame()
	{
	}
	
	/// <summary>
	/// Reveals stars at 0.3, 0.55 and 0.8 s, and each step refills the earlier stars. The front
	/// overlay turns off at the last earned star, except in the key case, where getKeyAnimation3
	/// turns it off. viewEnd is set after 0.8 s even with zero stars.
	/// </summary>
	IEnumerator setStar()
	{
		yield return new WaitForSeconds(0.3f);
		
		if(Vars.starComplete >= 1)
		{
			star_1.spriteName="star_bg_fill";
			if(Vars.dungeon) star_1.spriteName="golekey_big_1";
			
			
			star_1.gameObject.animation.Play("starAni");
			if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_1"), 1.0f);
			if(Vars.starComplete == 1)//마지막 별을 얻었을시..
			{
				front.SetActive(false);
			}
		}
		yield return new WaitForSeconds(0.25f);
		
		if(Vars.starComplete >= 2)
		{
			star_1.spriteName="star_bg_fill";
			star_2.spriteName="star_bg_fill";
			
			if(Vars.dungeon) star_1.spriteName="golekey_big_1";
			if(Vars.dungeon) star_2.spriteName="golekey_big_1";
			
			star_2.gameObject.animation.Play("starAni");
			if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_2"), 1.0f);			
			if(Vars.starComplete == 2)//마지막 별을 얻었을시..
			{
				front.SetActive(false);
			}
		}
		yield return new WaitForSeconds(0.25f);	
		if(Vars.starComplete == 3)//별이 올때 플레이 해야함..
		{
			
			star_1.spriteName="star_bg_fill";
			star_2.spriteName="star_bg_fill";
			star_3.spriteName="star_bg_fill";
			
			if(Vars.dungeon) star_1.spriteName="golekey_big_1";
			if(Vars.dungeon) star_2.spriteName="golekey_big_1";
			if(Vars.dungeon) star_3.spriteName="golekey_big_1";
			
			star_3.gameObject.animation.Play("starAni");
			if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_3"), 1.0f);
			
			if(Vars.starComplete == 3 && isGetKey == false)//마지막 별을 얻었을시..
			{
				//key를 얻으면 안끈다..
				if(front != null) front.SetActive(false);
			}
		}
		
		viewEnd = true;
	}
		
	/// <summary>
	/// Clears viewEnd, then slides the outer stars onto the middle star over 0.2 s. keyAniPanel
	/// then gets init, the stars hide for 0.3 s, and they return with the continue button enabled
	/// and viewEnd set again.
	/// </summary>
	void getKeyAnimation()
	{
		viewEnd = false;
		front.SetActive(true);
		TweenPosition pos = star_1.gameObject.AddComponent<TweenPosition>();
		pos.from = star_1.transform.localPosition;
		pos.to = star_2.transform.localPosition;
		pos.duration = 0.2f;
		
		TweenPosition pos2 = star_3.gameObject.AddComponent<TweenPosition>();
		pos2.from = star_3.transform.localPosition;
		pos2.to = star_2.transform.localPosition;
		pos2.duration = 0.2f;
			
		pos.enabled = true;
		pos2.enabled = true;
	
		Invoke("getKeyAnimation2",0.2f);
	}
	
	void getKeyAnimation2()
	{
		keyAniPanel.transform.localPosition = new Vector3 (0,0, 0);
		keyAniPanel.SendMessage("init");
		
		star_1.enabled = false;
		star_2.enabled = false;
		star_3.enabled = false;
		
		Invoke("getKeyAnimation3",0.3f);
	}
	
	void getKeyAnimation3()
	{
		star_1.enabled = true;
		star_2.enabled = true;
		star_3.enabled = true;
		// The outer stars go back to fixed layout positions, because the tweens moved them onto
		// the middle star.
		star_1.transform.localPosition = new Vector3(-148,321,0);
		star_3.transform.localPosition = new Vector3(148,321,0);
		
		
		continueBtn.GetComponent<UIButtonMessage>().enabled=true;
		continueBtn.GetComponent<UIButtonScale>().enabled=true;
		
		front.SetActive(false);
		viewEnd = true;
	}
}
