/*
 * Runs the cat level-up popup, where the player spends skulls to raise Vars.catLevel up to a cap
 * of 20, and each new level is saved to PlayerPrefs at once. Start loads the saved skulls and
 * level and caches the widgets by scene name; init then fills the labels, bomb icons and gauge
 * from the current level. levelUpCheck charges the cost from getReqSkull and calls levelUp, which
 * blocks further level-ups through inLevelUp until a delayed LevelUpEnd. At levels 5, 10, 15 and
 * 20, levelUp also starts a chain of timed tween callbacks that flies a bomb sprite to the centre
 * and on to the next slot, ending in checkCurrentBomb.
 */
using UnityEngine;

public class Panel_LevelUp : MonoBehaviour {

	public GameObject skull;
	public GameObject bgBlack;
	public GameObject exitBtn;
	public GameObject levelUpBtn;
	public GameObject notEnoughSkull;
	private UILabel skullCount;
	private UILabel level;
	private UISprite curBomb;
	private UILabel curBombRange;
	private UISprite levelGuage;
	private UILabel reqSkullCount;

	/// <summary>
	/// Gauge target on a 0–510 scale, the level times 25.5, so level 20 reaches the full 510;
	/// Update grows the fill toward it.
	/// </summary>
	private float maxGuagePos;

	private UISprite bomb1;
	private UISprite bomb2;
	private UISprite bomb3;
	private UISprite bomb4;
	private UISprite bomb5;

	/// <summary>
	/// One sprite is reused for every tier-unlock flight; its tweens are added and destroyed for
	/// each leg.
	/// </summary>
	private UISprite bomb_ani;
	
	public UISprite levelUpEnable;
	public TweenScale levelUpEnableSkullTween;
	public GameObject sasaLabel_1;
	public GameObject sasaLabel_2;
	public UILabel[] labels;
	/// <summary>
	/// Expects labels to hold at least four entries, filled in this order from the localized table.
	/// </summary>
	private void setString(){
		if(Vars.andoidManager != null){
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang ["range"];
		labels[1].text = Ranguage.rang ["notEnoughSkull"];
		labels[2].text = Ranguage.rang ["notScriptSkull"];
		labels[3].text = Ranguage.rang ["buySkull"];
	}
	/// <summary>
	/// Lights the level-up hint whenever the skulls cover the cost of the current level; for
	/// example, level 3 needs 7, so 7 or more skulls turn it on.
	/// </summary>
	private void checkLevelUpEnabled(){
		if(Vars.skull >= getReqSkull()){
			levelUpEnable.enabled = true;
			levelUpEnableSkullTween.enabled = true;
		}else{
			levelUpEnable.enabled = false;
			levelUpEnableSkullTween.enabled = false;
			
		}
		// At the level cap the level-up button is shifted 1000 units down; the shift is relative,
		// so each call made at level 20 moves it again.
		if(Vars.catLevel == 20){
			levelUpBtn.transform.localPosition += new Vector3(0,-1000,0);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Only x is scaled by Vars.screenWid, so these three widgets keep their designed y while
		// spreading with the screen width.
		exitBtn.transform.localPosition = new Vector3 (exitBtn.transform.localPosition.x*Vars.screenWid, exitBtn.transform.localPosition.y, 0);
		sasaLabel_1.transform.localPosition = new Vector3 (sasaLabel_1.transform.localPosition.x*Vars.screenWid, sasaLabel_1.transform.localPosition.y, 0);
		sasaLabel_2.transform.localPosition = new Vector3 (sasaLabel_2.transform.localPosition.x*Vars.screenWid, sasaLabel_2.transform.localPosition.y, 0);
		setString();
		bgBlack.SetActive (false);
		Vars.skull = PlayerPrefs.GetInt("skull");
		this.skullCount = skull.transform.FindChild ("Label").GetComponent<UILabel>();
		
		Vars.catLevel = PlayerPrefs.GetInt("catLevel");

		// A missing key reads as 0, so a fresh save starts at level 1, and that value is written
		// back immediately.
		if(Vars.catLevel <= 0)Vars.catLevel = 1;
		PlayerPrefs.SetInt("catLevel", Vars.catLevel);
		checkLevelUpEnabled();

		// These lookups find objects by scene name, so the objects must be active at this point;
		// init and levelUp use every cached widget without null checks.
		this.level = GameObject.Find("currentCatLevel").GetComponent<UILabel>();
		this.curBomb = GameObject.Find("currentBombImg").GetComponent<UISprite>();
		this.curBombRange = GameObject.Find("currentBombRange").GetComponent<UILabel>();
		this.levelGuage = GameObject.Find("currentLevelGuage").GetComponent<UISprite>();
		this.reqSkullCount = GameObject.Find("reqSkullCount").GetComponent<UILabel>();

		this.bomb1 = GameObject.Find("bombImg_1").GetComponent<UISprite>();
		this.bomb2 = GameObject.Find("bombImg_2").GetComponent<UISprite>();
		this.bomb3 = GameObject.Find("bombImg_3").GetComponent<UISprite>();
		this.bomb4 = GameObject.Find("bombImg_4").GetComponent<UISprite>();
		this.bomb5 = GameObject.Find("bombImg_5").GetComponent<UISprite>();

		this.bomb_ani = GameObject.Find("bomb_ani").GetComponent<UISprite>();
	}

	void Update(){
		// Advances the fill by 0.01 per frame until it reaches the target; for example, going from
		// level 4 (0.2) to level 5 (0.25) takes about five frames.
		if (this.levelGuage != null && this.levelGuage.fillAmount < this.maxGuagePos/510f){
			this.levelGuage.fillAmount += 0.01f;
		}
	}

	/// <summary>
	/// Rebuilds the whole panel from the current level; the gauge is set straight to its target, so
	/// Update has nothing to animate when the panel opens.
	/// </summary>
	void init(){
		this.notEnoughSkull.SetActive (false);

		// Higher-tier icons stay hidden below their level; the thresholds 5, 10, 15 and 20 match
		// the ones checkCurrentBomb uses to show them again.
		if(Vars.catLevel < 5){
			this.bomb2.enabled = false;
			this.bomb2.color = new Color(1, 1, 1);	
		}

		if(Vars.catLevel < 10){
			this.bomb3.enabled = false;
			this.bomb3.color = new Color(1, 1, 1);	
		}

		if(Vars.catLevel < 15){
			this.bomb4.enabled = false;
			this.bomb4.color = new Color(1, 1, 1);	
		}

		if(Vars.catLevel < 20){
			this.bomb5.enabled = false;
			this.bomb5.color = new Color(1, 1, 1);
		}


		this.skullCount.text = Vars.skull.ToString();
		this.level.text = "Lv."+Vars.catLevel.ToString();
		this.curBomb.spriteName = getBombName();
		this.curBomb.MakePixelPerfect();

		// MakePixelPerfect sets the sprite's native size, so the scale is forced back to 0.4
		// afterwards; levelUp repeats the same pair of calls.
		this.curBomb.transform.localScale = new Vector3(0.4f, 0.4f, 1);

		this.curBombRange.text = "X "+getBombRange();
		this.levelGuage.fillAmount = (Vars.catLevel * 25.5f)/510f;
		this.maxGuagePos = Vars.catLevel * 25.5f;
		this.reqSkullCount.text = getReqSkull().ToString();
		// The skull counter is hidden here and shown 0.3 seconds later by skullView, together with
		// the not-enough-skull popup.
		this.skull.SetActive (false);
		Invoke ("skullView", 0.3f);
		checkCurrentBomb();
	}

	void reset(){
		Vars.catLevel = 1;
		PlayerPrefs.SetInt("catLevel", Vars.catLevel);
		init();
	}

	void skullView(){
		this.notEnoughSkull.SetActive (true);
		this.skull.SetActive (true);
	}

	private bool inLevelUp = false;

	/// <summary>
	/// Ignored while a level-up animation is running and at the cap of 20.
	/// </summary>
	void levelUpCheck(){
		if(this.inLevelUp) return;

		if(Vars.catLevel == 20) return ;
		if(Vars.skull >= getReqSkull()) {
			// The cost is read before levelUp raises the level, so the player pays for the level
			// being left: at level 3 with 10 skulls, 7 are spent and level 4 is reached with 3
			// left.
			Vars.skull -= getReqSkull();
			PlayerPrefs.SetInt("skull", Vars.skull);
			levelUp ();
			// Re-evaluated after the level change, so the hint reflects the cost of the new level.
			checkLevelUpEnabled();
			this.skullCount.text = Vars.skull.ToString();
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_cat"), 0.3f);
		}else{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
			// The popup is shown by moving it to (0, -30) and playing Panel_Up;
			// closeNotEnoughSkullPanel hides it by moving it to x -1200.
			this.notEnoughSkull.transform.localPosition = new Vector3(0, -30, 0);
			this.notEnoughSkull.animation.Play("Panel_Up");
		}
	}

	void closeNotEnoughSkullPanel(){
		this.notEnoughSkull.transform.localPosition = new Vector3(-1200, -30, 0);
	}

	void buySkull(){
		Vars.UI.buySkull();
		closeNotEnoughSkullPanel ();
		gameObject.transform.localPosition = new Vector3(-2000, 0, 0);
	}



	void LevelUpEnd(){
		this.inLevelUp = false;
	}

	/// <summary>
	/// Sets inLevelUp first, so levelUpCheck rejects further taps until LevelUpEnd runs.
	/// </summary>
	void levelUp(){
		this.inLevelUp = true;
		Vars.catLevel += 1;
		PlayerPrefs.SetInt("catLevel", Vars.catLevel);
		this.maxGuagePos = Vars.catLevel * 25.5f;
		this.curBombRange.text = "X "+getBombRange();
		this.level.text = "Lv."+Vars.catLevel.ToString();
		this.curBomb.spriteName = getBombName();
		this.curBomb.MakePixelPerfect();
		this.curBomb.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		this.reqSkullCount.text = getReqSkull().ToString();


		// Tier levels get a 2.5 second lock that covers the bomb flight starting at 1.3 seconds;
		// other levels unlock after 0.5 seconds. The flying sprite and the shaking icon belong to
		// the previous tier, so reaching level 5 uses boom_1 and bomb1.
		if(Vars.catLevel == 5){
			bomb_ani.spriteName = "boom_1";
			this.bomb1.animation.Play("bomb_shake");
			Invoke("bomb_animation", 1.3f);
			Invoke ("LevelUpEnd", 2.5f);
		}else if(Vars.catLevel == 10){
			bomb_ani.spriteName = "boom_2";
			this.bomb2.animation.Play("bomb_shake");
			Invoke("bomb_animation", 1.3f);
			Invoke ("LevelUpEnd", 2.5f);
		}else if(Vars.catLevel == 15){
			bomb_ani.spriteName = "boom_3";
			this.bomb3.animation.Play("bomb_shake");
			Invoke("bomb_animation", 1.3f);
			Invoke ("LevelUpEnd", 2.5f);
		}else if(Vars.catLevel == 20) {
			bomb_ani.spriteName = "boom_4";
			this.bomb4.animation.Play("bomb_shake");
			Invoke("bomb_animation", 1.3f);
			Invoke ("LevelUpEnd", 2.5f);
		}else{
			Invoke("LevelUpEnd", 0.5f);
		}
		// Achievement progress is reported on every successful level-up, but only when
		// Vars.gpgManager is set.
		if(Vars.gpgManager != null){
			Vars.gpgManager.unlockAchievmnet(6, 1);
		}
	}

	/// <summary>
	/// First flight leg: fades the black backdrop to 0.8 alpha, then moves bomb_ani from the
	/// previous tier's slot to (0, 150) while scaling it to 1; when the move finishes it calls
	/// bombNextMotion.
	/// </summary>
	void bomb_animation(){
		bgBlack.SetActive (true);

		bgBlack.GetComponent<TweenAlpha>().from = 0;	
		bgBlack.GetComponent<TweenAlpha>().to = 0.8f;
		bgBlack.GetComponent<TweenAlpha>().duration = 0.3f;
		bgBlack.GetComponent<TweenAlpha>().enabled = true;
		
		// The starting x for each tier is -276, -142, 6 and 150 for levels 5, 10, 15 and 20; any
		// other level keeps the current position.
		if(Vars.catLevel == 5){
			bomb_ani.transform.localPosition = new Vector3(-276, -314, 0);
		}if(Vars.catLevel == 10){
			bomb_ani.transform.localPosition = new Vector3(-142, -314, 0);
		}if(Vars.catLevel == 15){
			bomb_ani.transform.localPosition = new Vector3(6, -314, 0);
		}if(Vars.catLevel == 20){
			bomb_ani.transform.localPosition = new Vector3(150, -314, 0);
		}
		// Fresh tween components are added for each leg, so the previous leg's components must
		// already be destroyed, or GetComponent could return the old one.
		TweenPosition tp = bomb_ani.gameObject.AddComponent<TweenPosition>();
		tp.from = bomb_ani.transform.localPosition;
		tp.to = new Vector3(0, 150, 0);
		tp.duration = 0.5f;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "bombNextMotion";
		tp.enabled = true;

		TweenScale ts = bomb_ani.gameObject.AddComponent<TweenScale>();
		ts.from = bomb_ani.transform.localScale;
		ts.to = new Vector3(1, 1, 1);
		ts.duration = 0.45f;
		ts.enabled = true;
	}

	void bombNextMotion(){
		// Removes the finished first-leg tweens before bomb_ani switches motion through its own
		// changeMotion handler.
		Destroy(bomb_ani.gameObject.GetComponent<TweenPosition>());
		Destroy(bomb_ani.gameObject.GetComponent<TweenScale>());

		bomb_ani.SendMessage("changeMotion");
	}

	/// <summary>
	/// Second flight leg: moves bomb_ani to the next slot (x -145, 6, 155 or 298 for levels 5 to
	/// 20), shrinks it to 0.5 and fades the backdrop back to 0; when the move finishes it calls
	/// bombNextMotion2.
	/// </summary>
	void bombAniEnd(){
		TweenPosition tp = bomb_ani.gameObject.AddComponent<TweenPosition>();
		tp.from = bomb_ani.transform.localPosition;
		
		if(Vars.catLevel == 5){
			tp.to = new Vector3(-145, -335, 0);
		}if(Vars.catLevel == 10){
			tp.to = new Vector3(6, -335, 0);
		}if(Vars.catLevel == 15){
			tp.to = new Vector3(155, -335, 0);
		}if(Vars.catLevel == 20){
			tp.to = new Vector3(298, -335, 0);
		}
		tp.duration = 0.5f;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "bombNextMotion2";
		tp.enabled = true;

		TweenScale ts = bomb_ani.gameObject.AddComponent<TweenScale>();
		ts.from = bomb_ani.transform.localScale;
		ts.to = new Vector3(0.5f, 0.5f, 1);
		ts.duration = 0.45f;
		ts.enabled = true;
		
		bgBlack.GetComponent<TweenAlpha>().from = 0.8f;
		bgBlack.GetComponent<TweenAlpha>().to = 0f;
		bgBlack.GetComponent<TweenAlpha>().duration = 0.45f;
		bgBlack.GetComponent<TweenAlpha>().enabled = true;
	}

	/// <summary>
	/// Ends the sequence: hides the backdrop, removes the tweens, parks bomb_ani at (-561, -424)
	/// and enables the icon of the newly reached tier.
	/// </summary>
	void bombNextMotion2(){
		bgBlack.SetActive (false);
		Destroy(bomb_ani.gameObject.GetComponent<TweenPosition>());
		Destroy(bomb_ani.gameObject.GetComponent<TweenScale>());
		
		bomb_ani.transform.localPosition = new Vector3(-561, -424, 0);
		
		checkCurrentBomb();
	}

	/// <summary>
	/// Cumulative: each threshold the level has reached enables its icon and marks its check box,
	/// so level 12 turns on tiers 2 and 3. The checkBox objects are found by scene name on every
	/// call.
	/// </summary>
	void checkCurrentBomb(){
		if(Vars.catLevel >= 5){
			this.bomb2.enabled = true;
			GameObject.Find("checkBox2").GetComponent<UISprite>().spriteName = "level_meter_on";
		}
		if(Vars.catLevel >= 10){
			this.bomb3.enabled = true;
			GameObject.Find("checkBox3").GetComponent<UISprite>().spriteName = "level_meter_on";
		}
		if(Vars.catLevel >= 15){
			this.bomb4.enabled = true;
			GameObject.Find("checkBox4").GetComponent<UISprite>().spriteName = "level_meter_on";
		}
		if(Vars.catLevel >= 20){
			this.bomb5.enabled = true;
			GameObject.Find("checkBox5").GetComponent<UISprite>().spriteName = "level_meter_on";
		}
		if(Vars.catLevel >= 25) {
		
		}
	}

	/// <summary>
	/// Gives the cost of leaving the current level, not of reaching it. Levels 21 to 29 cost 30,
	/// and any level outside 1 to 29 yields 0, which the skull check always passes.
	/// </summary>
	int getReqSkull ( ){
		int req = 0;
		switch(Vars.catLevel){
		case 1: req = 2; break;
		case 2: req = 5; break;
		case 3: req = 7; break;
		case 4: req = 10; break;
		case 5: req = 10; break;
		case 6: req = 12; break;
		case 7: req = 14; break;
		case 8: req = 16; break;
		case 9: req = 17; break;
		case 10: req = 20; break;
		case 11: req = 25; break;
		case 12: req = 30; break;
		case 13: req = 32; break;
		case 14: req = 34; break;
		case 15: req = 36; break;
		case 16: req = 38; break;
		case 17: req = 40; break;
		case 18: req = 40; break;
		case 19: req = 45; break;
		case 20: req = 50; break;

		case 21: req = 30; break;
		case 22: req = 30; break;
		case 23: req = 30; break;
		case 24: req = 30; break;
		case 25: req = 30; break;
		case 26: req = 30; break;
		case 27: req = 30; break;
		case 28: req = 30; break;
		case 29: req = 30; break;
			}
		return req;
	}

	/// <summary>
	/// Picks the tier by five-level band: 1–4 give boom_1 and 5–9 give boom_2, up to boom_5 for
	/// 20–34; level 0 or below and 35 or above give an empty sprite name.
	/// </summary>
	string getBombName(){
		string bombName = string.Empty;
		if(Vars.catLevel > 0 && Vars.catLevel < 5) {
			bombName = "boom_1";
		}else if(Vars.catLevel >= 5 && Vars.catLevel < 10){
			bombName = "boom_2";
		}else if(Vars.catLevel >= 10 && Vars.catLevel < 15){
			bombName = "boom_3";
		}else if(Vars.catLevel >= 15 && Vars.catLevel < 20){
			bombName = "boom_4";
		}else if(Vars.catLevel >= 20 && Vars.catLevel < 25){
			bombName = "boom_5";
		}else if(Vars.catLevel >= 25 && Vars.catLevel < 30){
			bombName = "boom_5";
		}else if(Vars.catLevel >= 20 && Vars.catLevel < 35){
			bombName = "boom_5";
		}
		return bombName;
	}

	/// <summary>
	/// Uses the same bands as getBombName and returns range text 1 to 5, or empty outside 1–34; for
	/// example, level 12 shows X 3.
	/// </summary>
	string getBombRange(){
		string bombRange = string.Empty;
		if(Vars.catLevel > 0 && Vars.catLevel < 5) {
			bombRange = "1";
		}else if(Vars.catLevel >= 5 && Vars.catLevel < 10){
			bombRange = "2";
		}else if(Vars.catLevel >= 10 && Vars.catLevel < 15){
			bombRange = "3";
		}else if(Vars.catLevel >= 15 && Vars.catLevel < 20){
			bombRange = "4";
		}else if(Vars.catLevel >= 20 && Vars.catLevel < 25){
			bombRange = "5";
		}else if(Vars.catLevel >= 25 && Vars.catLevel < 30){
			bombRange = "5";
		}else if(Vars.catLevel >= 20 && Vars.catLevel < 35){
			bombRange = "5";
		}
		return bombRange;
	}

	/// <summary>
	/// Hides the skull widgets at once, then waits 0.5 seconds for the Panel_Down animation before
	/// moving the panel aside through Vars.UI.popupHide.
	/// </summary>
	void close(){
		notEnoughSkull.SetActive (false);
		this.skull.SetActive (false);
		gameObject.animation.Play ("Panel_Down");

		Invoke ("closePanel", 0.5f);
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}

	void closePanel(){
		Vars.UI.popupHide (gameObject, new Vector3(-2000, 0, 0));
	}
}
