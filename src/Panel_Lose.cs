/*
 * Drives the defeat screen. init fades the backdrop in, then viewImg either offers a continue,
 * with a ten-second countdown run by Update, or plays the lose image and shows the result panel
 * 2.3 seconds later. Once the continue is declined, times out or is dismissed with Escape,
 * isContinued is set and hidwContinue loops back to viewImg, which then takes the lose branch.
 * continueGame spends 9 gold and messages the Controller object according to Vars.gameEnd_boom or
 * Vars.curMode, the mode number that setMission derives from the mission JSON.
 */
using UnityEngine;
using LitJson;

public class Panel_Lose : MonoBehaviour {

	public GameObject bg;
	public GameObject loseImg;
	public GameObject losePanel;
	public GameObject continuePanel;

	public UILabel curStage;
	public UILabel score;
	public UISprite mission;
	public UISprite star_1;
	public UISprite star_2;
	public UISprite star_3;

	public UISprite continueTimeImg;
	private UILabel time;
	private bool isContinued = false;

	public UILabel[] labels;
	/// <summary>
	/// labels must hold at least five entries; setContinuePanel later rewrites entries 3 and 4.
	/// </summary>
	private void setString(){
		if(Vars.andoidManager){
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang ["loseHeart"];
		labels[1].text = Ranguage.rang ["retry"];
		labels[2].text = Ranguage.rang ["failed"];
		labels[3].text = Ranguage.rang ["continue_1"];
		labels[4].text = Ranguage.rang ["continueScript_1"];
	}
	void Start () {
		setString();
		// In dungeon mode the three result slots show key sprites instead of stars.
		if(Vars.dungeon){
			star_1.spriteName = "golekey_big_2";
			star_2.spriteName = "golekey_big_2";
			star_3.spriteName = "golekey_big_2";
		}
		this.time = continueTimeImg.transform.FindChild ("Label").GetComponent<UILabel>();

		curStage.text = "LEVEL "+Vars.curStage;
		score.text = string.Empty + Vars.score;

		loseImg.SetActive (false);
		losePanel.SetActive (false);

	}

	private bool viewEnd = false;
	private float t = 0;
	private bool isTimed = false;
	/// <summary>
	/// Countdown: the fill is t/10 and the label shows 10 minus the whole seconds, so t = 3.4 shows
	/// 7; once t passes 10, the continue offer closes as if declined.
	/// </summary>
	void Update(){
		if(isTimed){
			t += Time.deltaTime;
			continueTimeImg.fillAmount = t/10;
			time.text = (10-(int)t).ToString();
			if(t > 10){
				isTimed = false;
				isContinued = true;
				hidwContinue ();
			}
		}
		// Escape returns to the menu only after the result panel is up; during the countdown it
		// declines the continue.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(viewEnd) GameObject.Find("Controller").SendMessage("backToMenu");
			if(isTimed){
				isTimed = false;
				isContinued = true;
				hidwContinue ();
			}
		}
	}
	// Use this for initialization
	void init () {
		bgAni ();
	}

	void bgAni(){
		TweenAlpha ta = bg.AddComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 0.7f;
		ta.duration = 1f;
		ta.enabled = true;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "viewImg";
	}

	void viewImg(){
		Destroy(bg.GetComponent<TweenAlpha>());
		// isContinued limits the continue offer to a single showing, and Vars.lineOut skips it
		// entirely.
		if(isContinued == false && Vars.lineOut == false){
			continuePanel.SetActive(true);
			continuePanel.transform.localPosition = new Vector3(0, 0, 0);
			continuePanel.animation.Play ("Panel_Up");
			// t is reset before isTimed starts the countdown, so every showing begins at 10.
			t = 0;
			setContinuePanel();
			isTimed = true;
			}else{
			
			loseImg.SetActive (true);
			loseImg.transform.localPosition = new Vector3(0, 67, 0);
			loseImg.animation.Play ("Panel_Up");
			// The image is lowered at 2 seconds and replaced by the result panel 0.3 seconds
			// later.
			Invoke ("hidwImg", 2f);
			Invoke ("viewPanel", 2.3f);
			}
	}

	void hidwContinue(){
		// viewImg runs after 0.3 seconds, giving Panel_Down time to play; callers set isContinued
		// first so that viewImg shows the lose path.
		Invoke ("viewImg", 0.3f);
		continuePanel.animation.Play ("Panel_Down");
	}


	void hidwImg(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_Failed"));
		loseImg.animation.Play ("Panel_Down");
	}

	/// <summary>
	/// Sets viewEnd, which enables Escape-to-menu in Update, and hides a TimeModeAni object if one
	/// is found.
	/// </summary>
	void viewPanel(){
		this.loseImg.SetActive (false);
		this.losePanel.SetActive (true);
		this.curStage.text = "LEVEL "+Vars.curStage;
		this.score.text = string.Empty + Vars.score;

		setMission ();

		this.losePanel.transform.localPosition = new Vector3(0,0,0);
		this.losePanel.animation.Play ("Panel_Up");
		Invoke ("bookAni", 1f);

		viewEnd = true;
		if(GameObject.Find("TimeModeAni")){
			GameObject.Find("TimeModeAni").SetActive(false);
		}
	}

	void bookAni(){
		GameObject.Find("CharHead").animation.Play("loseBookAni");
		Invoke ("bookHitSnd", 0.5f);
	}

	void bookHitSnd(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"), 0.3f);
	}

	void replayGame(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		// Remembers the failed stage for a retry, except in the tutorial, whose flag is cleared
		// either way.
		if(!Vars.isTutorial) Vars.retryLevel = Vars.curStage;
		Vars.isTutorial = false;
		if(Vars.dungeon){		
			Application.LoadLevel("Dungeon");
		}else{
			Application.LoadLevel("levelSelect");
		}
	}
	
	void shareGame(){
	}

	/// <summary>
	/// Reads entries 0 and 2 of the JSON array in Vars.missionData as the mission and target kinds
	/// and picks the mode icon. curMode runs from 1 to 9 as three times the mission index plus the
	/// target index plus one, so SHOOT with BUG gives 5; unmatched strings leave curMode unchanged.
	/// </summary>
	void setMission(){
		JsonData missionData = JsonMapper.ToObject (Vars.missionData);
		if(missionData[0].ToString() == "NONE" ) {
			if(missionData[2].ToString() == "CLEAR") { 
				mission.spriteName = "mode_1";
				Vars.curMode = 1;
			}
			if(missionData[2].ToString() == "BUG") { 
				mission.spriteName = "mode_1-1";
				Vars.curMode = 2;
			}
			if(missionData[2].ToString() == "STAR") { 
				mission.spriteName="mode_1-2";
				Vars.curMode = 3;
			}
		}
		if(missionData[0].ToString() == "SHOOT" ) { 
			if(missionData[2].ToString() == "CLEAR") { 
				mission.spriteName = "mode_2";
				Vars.curMode = 4;
			}
			if(missionData[2].ToString() == "BUG") { 
				mission.spriteName = "mode_2-1";
				Vars.curMode = 5;
			}
			if(missionData[2].ToString() == "STAR") { 
				mission.spriteName = "mode_2-2";
				Vars.curMode = 6;
			}
		}	
		if(missionData[0].ToString() == "TIMER" ) { 
			if(missionData[2].ToString() == "CLEAR") { 
				mission.spriteName = "mode_3";
				Vars.curMode = 7;
			}
			if(missionData[2].ToString() == "BUG") { 
				mission.spriteName = "mode_3-1";
				Vars.curMode = 8;
			}
			if(missionData[2].ToString() == "STAR") { 
				mission.spriteName = "mode_3-2";
				Vars.curMode = 9;
			}
		}
	}

	/// <summary>
	/// Fills as many slots as Vars.starComplete (1 to 3), and dungeon mode swaps in filled keys;
	/// any other value leaves the sprites as they are.
	/// </summary>
	void setStar(){
		if(Vars.starComplete == 1){
			this.star_1.spriteName="star_bg_fill";
			if(Vars.dungeon) this.star_1.spriteName="golekey_big_1";
		}
		
		if(Vars.starComplete == 2){
			this.star_1.spriteName="star_bg_fill";
			this.star_2.spriteName="star_bg_fill";
			if(Vars.dungeon) this.star_1.spriteName="golekey_big_1";
			if(Vars.dungeon) this.star_2.spriteName="golekey_big_1";
		}
		
		if(Vars.starComplete == 3){
			this.star_1.spriteName="star_bg_fill";
			this.star_2.spriteName="star_bg_fill";
			this.star_3.spriteName="star_bg_fill";
			if(Vars.dungeon) this.star_1.spriteName="golekey_big_1";
			if(Vars.dungeon) this.star_2.spriteName="golekey_big_1";
			if(Vars.dungeon) this.star_3.spriteName="golekey_big_1";
		}
	}

	public UISprite continue_countImg;
	public UISprite continue_timeImg;
	public UISprite continue_boomImg;
	public UILabel titleTxt;
	public UILabel scriptTxt;

	/// <summary>
	/// Picks the continue wording: games that ended by bomb are handled first, otherwise modes 4–6
	/// hide the time image and modes 7–9 use the timer text. It reads Vars.curMode as it stands
	/// when the offer opens, before viewPanel calls setMission.
	/// </summary>
	void setContinuePanel(){
		if(Vars.gameEnd_boom){
			Debug.Log("Vars.gameEnd_boom");
			this.continue_countImg.enabled = false;
			this.continue_timeImg.enabled = false;
			this.continue_boomImg.enabled = true;
			labels[3].text = Ranguage.rang ["continue_3"];
			labels[4].text = Ranguage.rang ["continueScript_3"];
		}else{
			this.continue_boomImg.enabled = false;
			if(Vars.curMode == 4 || Vars.curMode == 5 || Vars.curMode == 6){ 
				labels[3].text = Ranguage.rang ["continue_1"];
				labels[4].text = Ranguage.rang ["continueScript_1"];
				this.continue_timeImg.enabled = false;
			}
			if(Vars.curMode == 7 || Vars.curMode == 8 || Vars.curMode == 9){
				labels[3].text = Ranguage.rang ["continue_2"];
				labels[4].text = Ranguage.rang ["continueScript_2"];
			}
		}
	}

	/// <summary>
	/// Stops the countdown and moves the offer aside before checking gold, so a failed purchase
	/// leaves both paused until cancelContinue.
	/// </summary>
	void continueGame(){
		isTimed = false;
		this.continuePanel.transform.localPosition = new Vector3(1000, 0, 0);
		// A continue costs 9 gold, saved to PlayerPrefs right away; the bomb case returns early
		// and skips the analytics event.
		if(Vars.myGold >= 9){
			Vars.myGold -= 9;
			PlayerPrefs.SetInt("myGold", Vars.myGold);

			if(Vars.gameEnd_boom){
				this.continue_countImg.enabled = true;
				this.continue_timeImg.enabled = true;
				GameObject.Find("Controller").SendMessage("continueGame_boom");
				return;
			}else{
				if(Vars.curMode == 4 || Vars.curMode == 5 || Vars.curMode == 6) 	GameObject.Find("Controller").SendMessage("continueGame_shoot");
				if(Vars.curMode == 7 || Vars.curMode == 8 || Vars.curMode == 9) 	GameObject.Find("Controller").SendMessage("continueGame_time");
			}
			if(Vars.andoidManager && Vars.andoidManager.googleAnalytics != null) {
				Vars.andoidManager.googleAnalytics.LogEvent("ContinueGame","continue",Vars.curStage.ToString(),1);
			}
		}else{
			// Not enough gold: sets the flag and asks Controller and Panel_UI to handle the
			// purchase.
			Debug.Log("not enought Gold");
			Vars.isContinueNotGold = true;
			GameObject.Find("Controller").SendMessage("isBuyGold");
			GameObject.Find("Panel_UI").SendMessage("notEnoughtGold");
		}
	}
	/// <summary>
	/// Resumes the countdown where it paused, because t is not reset, and brings the offer back to
	/// the origin.
	/// </summary>
	void cancelContinue(){
		isTimed = true;
		this.continuePanel.transform.localPosition = new Vector3(0, 0, 0);
	}
	/// <summary>
	/// Declining directly takes the same route as a timeout.
	/// </summary>
	void closeContinuePanel(){
		isTimed = false;
		isContinued = true;
		hidwContinue ();
	}
}
