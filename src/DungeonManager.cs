/*
 * Runs the dungeon map scene. Awake restores the saved dungeon stage (at least 1) and scales the
 * map and side buttons by the screen-width factor. Start parses the saved per-stage key counts,
 * moves panels off screen and scrolls the map toward the current stage. makeMap enables buttons up
 * to that stage, labels them and draws key icons, then checkRetry reopens a pending retry and
 * manages ad state. Update refreshes counters each frame and handles the back key, the option menu
 * auto-close timer and changes in the Google Play login.
 */
using UnityEngine;
using System.Collections;

public class DungeonManager : MonoBehaviour
{
	public GameObject map;
	public GameObject stageBtnPref;
	public Transform btns;

	public GameObject cloudBtn;

	public UILabel label;
	/// <summary>
	/// Its target is set in Start from the current stage button's height, which scrolls the map
	/// there.
	/// </summary>
	public SpringPanel spring;
	/// <summary>
	/// curPoint is the marker that slides between stages and shows the player's name and picture;
	/// curPointAni sits on the stage button itself.
	/// </summary>
	public UISprite curPoint, curPointAni;

	public GameObject selectStagePanel;
	public GameObject shopPanel;
	public GameObject optionPanel;
	public GameObject levelUpPanel;
	public GameObject keyShopPanel;
	public GameObject exitPanel;
	public GameObject savePanel;

	public UIAtlas atlas;
	public UILabel catLevelTxt;
	public UILabel totalKey;

	public UISprite velrovo;

	public UIScrollView scrollMap;
	/// <summary>
	/// Highlights for the three boss difficulties: the chosen one is at alpha 1, the others at 0.5.
	/// </summary>
	public UISprite diffy_1, diffy_2, diffy_3;
	public GameObject selectBossPanel;

	public UILabel[] exit_labels;
	/// <summary>
	/// True while the exit panel is on screen; Update's back-key branch toggles it and
	/// closeExitPanel clears it.
	/// </summary>
	bool exitView = false;
	int[] btnPosX = new int[]{-74, 44, 179, 148, -118, -197, -148, 293, 293, 210, 282, 169, 67, -144, -267, -115, 204, 229, 114, -99, -232, -194, -22, 62, -84, -235, -169, -322, -210, -62, 55, 212, 264, 350, 167, 34, -144, -131, -56, -50, -215, -212, -33, 95, 249, 275, 179, 51, -103, -303, -166, -47, 47, 184, 4, -88, -184, -89, 50, 148, 251, 67, 2,
		92, 291, 95, -64, -252, -230, -116, -8, 39, 159, 20, -104, -31, -78, 99, 89, 129, -68, -169, -70, 27, 184, 237, 109, 78, 175, 264, -81, 0, -31, -184, -171, -144, -251, -129, 32, 162, 137, 291, 299, 198, 291, 236, 4, -183, -303, -210, -6, 153, -34, -102, -260, -238, -112, 36, 74, 191, 252, 310, 240, 274, 167, 72, -154, -295, -268, -238, -278, -140, -62, 130, 258, 333, 269, 220, 55, -104,
		-205, -290, -170, 70, 125, 309, 166, 20, -181, -330, -154, 13, 169, 190, 41, -100, 62, 293, 181, 233, 36, -109, -249, -316, -170, -228, -17, 181, 269, 184, 83, -18, -220, -338, -262, -81, -26, 96, 252, 282, 128, -19, -138, -246, -285, -39, 125, 274, 333, 203, -38, -254, -92, 102, 333, 29, -165, 16, 55, -96, -287, -62, 99, 239, 156, -36, -268, -99, 104, 299, 207, 205, 111, 0,
		-85, -137, -249, -249, -114, 70, 181, 36, -70, -105, 85, 225, 170, 70, 124, 194, 100, 194, 275, 140, 54, -85, -169, -262, -272, -256, -137, -155, -57, -16, 85, 194, 140, 124, 124, 15, -57, -169, -256, -319, -291, -291};

	int[] btnPosY = new int[]{-1976, -1956, -1975, -1860, -1819, -1763, -1678, -1827, -1732, -1592, -1529, -1394, -1440, -1506, -1457, -1387, -1322, -1159, -1145, -1242, -1248, -1007, -891, -811, -749, -718, -653, -599, -528, -462, -621, -760, -617, -563, -431, -377, -321, -217, -270, -148, -121, 25, -31, -56, -92, 56, 69, 69, 44, 123, 119, 156, 230, 262, 318, 404, 495, 531, 453, 396, 495, 588, 665, 713, 721, 818, 817, 852, 948, 908, 902, 1019, 1046, 1120,
		1296, 1383, 1466, 1424, 1502, 1615, 1613, 1669, 1719, 1784, 1822, 1921, 1944, 2031, 2076, 2213, 2013, 2117, 2240, 2364, 2476, 2619, 2681, 2738, 2725, 2627, 2512, 2501, 2701, 2755, 2846, 2996, 2901, 2884, 3097, 3176, 3095, 3151, 3205, 3338, 3342, 3434, 3455, 3348, 3472, 3431, 3289, 3369, 3552, 3671, 3738, 3632, 3619, 3603, 3751, 3852, 3934, 3980, 3841, 3887, 3895, 4088, 4186,
		4257, 4153, 4115, 4190, 4283, 4313, 4336, 4455, 4508, 4566, 4601, 4469, 4455, 4590, 4734, 4689, 4810, 4830, 4843, 4943, 4980, 5006, 5088, 5059, 5029, 5010, 5102, 5145, 5280, 5238, 5190, 5311, 5438, 5471, 5438, 5462, 5462, 5584, 5558, 5663, 5609, 5652, 5763, 5799, 5864, 5831, 5958, 6049, 6049, 6012, 5908, 5984, 6243, 6214, 6285, 6356, 6368, 6471, 6497, 6525, 6593, 6693, 6735,
		6800, 6824, 6867, 6902, 7058, 6974, 7004, 7112, 7209, 7219, 7437, 7545, 7599, 7599, 7502, 7355, 7464, 7599, 7638, 7692, 7692, 7786, 7816, 7894, 7948, 7967, 8054, 8084, 8174, 8276, 8406, 8460, 8537, 8575, 8514, 8432, 8317, 8378, 8460, 8550, 8575, 8731, 8748, 8677, 8650, 8694, 8802, 8918, 9036, 9078, 9012, 9036, 9115, 9212, 9319, 9319 };

	/// <summary>
	/// Multiplies the map scale and each side button's x by Vars.screenWid, keeping y. For example,
	/// a button at x 200 with screenWid 1.2 moves to x 240. GameObject.Find only sees active
	/// objects, so every named button must be active when Awake runs.
	/// </summary>
	void checkSize(){
		map.transform.localScale = new Vector3(Vars.screenWid, Vars.screenWid, 1);

		GameObject btn = GameObject.Find("shopBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x*Vars.screenWid , btn.transform.localPosition.y, 0);
		
		btn = GameObject.Find("battleBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x*Vars.screenWid , btn.transform.localPosition.y, 0);
		
		btn = GameObject.Find("keyShopBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x*Vars.screenWid , btn.transform.localPosition.y, 0);
		
		btn = GameObject.Find("optionMenuBtn");
		// The option button is first reset to a fixed base, so its x is scaled from -354 (to
		// -424.8 at 1.2) rather than from the scene value.
		btn.transform.localPosition = new Vector3(-354 , -603, 0);
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x*Vars.screenWid , btn.transform.localPosition.y , 0);

		btn = GameObject.Find("catBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x*Vars.screenWid , btn.transform.localPosition.y , 0);
	}
	
	/// <summary>
	/// Marks dungeon mode and loads the saved stage. A missing key reads as 0, which is raised to 1
	/// and written back so later reads agree.
	/// </summary>
	void Awake(){
		Vars.dungeon = true;
		Vars.dungeonStage = PlayerPrefs.GetInt("dungeonStage");
		if(Vars.dungeonStage < 1){
			Vars.dungeonStage = 1;
			PlayerPrefs.SetInt("dungeonStage", Vars.dungeonStage);
		}
		checkSize();
	}

	/// <summary>
	/// Reports stars gained since the last recorded step to achievements 13 and 14 as an increment,
	/// then moves the step up so they are not reported twice; with 10 total and a step of 7, both
	/// get 3.
	/// </summary>
	void getVars(){
		if(Vars.star_prevStep < Vars.totalStar){
			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(13, Vars.totalStar - Vars.star_prevStep);
			}
			
			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(14, Vars.totalStar - Vars.star_prevStep);
			}
			Vars.star_prevStep = Vars.totalStar;
		}
	}

	void setExitString(){
	}

	void onDragStart () {
	}
	
	void onDragFinished () {
	}

	void Start(){
		scrollMap.onDragStart = new UIScrollView.OnDragStart(onDragStart);
		scrollMap.onDragFinished = new UIScrollView.OnDragFinished(onDragFinished);


		// Difficulty 1 starts highlighted to match bossHp being reset to 0 below.
		diffy_1.alpha = 1;
		diffy_2.alpha = 0.5f;
		diffy_3.alpha = 0.5f;

		// x 1000 parks the boss panel off screen; singleGame moves it to the origin.
		selectBossPanel.transform.localPosition = new Vector3(1000,0,0);

		// Zero scale keeps the option buttons invisible until the open animation plays;
		// optionClick activates their backdrop.
		Btns.transform.localScale = new Vector3(0f,0f,0);
		BtnsBg.SetActive(false);
		
		// The saved value is a comma-separated list of per-stage key counts; a missing key gives
		// an empty string.
		string getDungeonStar = PlayerPrefs.GetString("getDungeonStar");
		Debug.Log("getDungeonStar : "+getDungeonStar);

		Vars.bossHp = 0;

		// With no saved data every stage count becomes 0; totalDungeonStar is left as it was.
		if(getDungeonStar == string.Empty){
			for(int i=0;i<Vars.getDungeonStars.Length;i++){
				Vars.getDungeonStars[i] = 0;
			}
		}
		else{
			Vars.totalDungeonStar = 0;
			// Only pieces below split.Length-1 are read, so the last piece is dropped. "1,2,3,"
			// gives stages 0 to 2 the values 1, 2 and 3 and a total of 6. Later stages keep their
			// values, and a non-numeric piece makes int.Parse throw.
			string[] split = getDungeonStar.Split(","[0]);
			for(int i=0;i<Vars.getDungeonStars.Length;i++){
				if(i < split.Length-1){
					Vars.getDungeonStars[i] = int.Parse(split[i]);
					Vars.totalDungeonStar += int.Parse(split[i]);
				}
			}
		}

		Debug.Log("totalDungeonStar = "+Vars.totalDungeonStar);

		Vars.lastHeartChargeTime = PlayerPrefs.GetInt("lastHeartChargeTime");
		// 0, which is also the value for a missing key, skips the heart charge count.
		if(Vars.lastHeartChargeTime > 0){
			Vars.UI.getChargeHeartCount();
		}

		// Reports the star gain since the last step to achievements 13 and 14 as an increment,
		// then moves the step up so it is not reported twice.
		if(Vars.star_prevStep < Vars.totalStar){
			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(13, Vars.totalStar - Vars.star_prevStep);
			}
			
			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(14, Vars.totalStar - Vars.star_prevStep);
			}
			Vars.star_prevStep = Vars.totalStar;
		}

		setExitString();

		Singleton<AudioManager>.Instance.PlayMusic(Vars.snd.getSnd("bgm_main"), 0.3f);
		Vars.starComplete = 0;
		
		// Panels start at their off-screen resting spots, the same ones hideAllPanel uses.
		selectStagePanel.transform.localPosition = new Vector3(1000,0,0);

		shopPanel.transform.localPosition = new Vector3(-1000,-1500,0);

		//googlePlay login check.
		if(Vars.googlePlayAuth == "connected" && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			// A saved connected flag together with a live connection restores the logged-in state
			// at once instead of waiting for Update.
			isGooglePlayLogin = true;
			googlePlayLogin();
		}

		// Clamps a saved stage above 15 to 15, drops any pending retry, persists the value and
		// opens the key shop.
		if(Vars.dungeonStage > 15)
		{
			Vars.dungeonStage = 15;
			Vars.retryLevel = 0;
			PlayerPrefs.SetInt("dungeonStage", Vars.dungeonStage);
			openKeyShop();
		}

		// The scroll target is the vertical gap between button 1 and the current button (capped at
		// button 13), times screenWid, plus 300. For example, button 1 at y 0, button 8 at y -900
		// and screenWid 1.2 give 900*1.2+300 = 1380. Stages 1 to 5 keep the map at 0.
		if(Vars.dungeonStage > 5){
			float posY = 0.0f;
			if(Vars.dungeonStage > 13){
				posY = GameObject.Find("singleBtn1").transform.localPosition.y - GameObject.Find("singleBtn13").transform.localPosition.y;
				posY *= Vars.screenWid;
				posY += 300.0f;
				spring.target.y = posY;
			}
			else{
				posY = GameObject.Find("singleBtn1").transform.localPosition.y - GameObject.Find("singleBtn"+Vars.dungeonStage).transform.localPosition.y;
				posY *= Vars.screenWid;
				posY += 300.0f;
				spring.target.y = posY;
			}
			spring.enabled = true;
		}
		else{
			spring.target.y = 0;
			spring.enabled = true;
		}

		// With a live connection, asks gpgManager to load scores and resets viewRanking.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			if(Vars.gpgManager != null){
				Vars.gpgManager.LoadScore();
			}
			Vars.viewRanking = 0;
		}
	}

	/// <summary>
	/// The singleBtn objects must still be active when makeMap runs, because it finds them by name.
	/// </summary>
	void init(){
		GameObject.Find("Panel_LevelUp").SendMessage("checkLevelUpEnabled");
		curPointAni.animation.Play("pointAni");
		makeMap();
	}

	void makeMap(){
		// Starts at 1 because buttons are named from singleBtn1; index 0 of getDungeonStars is not
		// drawn. A button must exist for every index below the array length.
		for(int i=1;i < Vars.getDungeonStars.Length;i++){
			GameObject showBtn = GameObject.Find("singleBtn"+i);

			showBtn.GetComponent<UIButtonMessage>().target = gameObject;
			// Any stage holding keys gets the cleared board sprite.
			if(Vars.getDungeonStars[i] > 0){
				showBtn.GetComponent<UISprite>().spriteName = "mode_board_"+1;
			}
			makeStageLabel(showBtn.transform, i);

			// The marker sits 15 units above the current button and its animation sits on the
			// button itself.
			if(Vars.dungeonStage == i)
			{
				Debug.Log("dungeonStage : "+Vars.dungeonStage);
				curPoint.transform.localPosition = GameObject.Find("singleBtn"+Vars.dungeonStage).transform.localPosition + new Vector3(0,15,0);
				curPointAni.transform.localPosition = GameObject.Find("singleBtn"+Vars.dungeonStage).transform.localPosition;
			}

			// Buttons past the current stage are deactivated; GameObject.Find then no longer
			// returns them.
			if(Vars.dungeonStage < i)
			{
				GameObject.Find("singleBtn"+i).SetActive(false);
			}
		}

		checkRetry();
	}

	/// <summary>
	/// Adds a child label with the stage number 30 units below the button, using the font of the
	/// scene label. It then adds 1, 2 or 3 key icons from the stage's count; a count above 3 adds
	/// none.
	/// </summary>
	void makeStageLabel(Transform t , int i){
		GameObject o = new GameObject();
		o.name = "stageLabel";
		UILabel ul = o.AddComponent<UILabel>();
		o.transform.parent = t.transform;
		o.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		o.transform.localPosition = new Vector3(0,-30,0);
		ul.trueTypeFont = label.trueTypeFont;
		ul.fontSize = 30;	
		ul.fontStyle = FontStyle.BoldAndItalic;
		ul.color = new Color(1,1,1);
		ul.applyGradient = false;
		ul.supportEncoding = false;
		ul.overflowMethod = UILabel.Overflow.ResizeFreely;
		ul.depth = 9;
		ul.text = ""+i;
		ul.effectStyle = UILabel.Effect.Outline;
		ul.effectDistance = new Vector2(1.5f,1.5f);
		ul.effectColor = new Color(0,0,0.3f);

		// Two icons sit at x -11 and 11. Three spread to -18 and 17, with the middle icon at depth
		// 4 so it draws above the others at 3.
		if(Vars.getDungeonStars[i] > 0){
			if(Vars.getDungeonStars[i] == 1){
				makeStar(t, "star_level_2", new Vector3(0,34,0), 3);
			}
			if(Vars.getDungeonStars[i] == 2){
				makeStar(t, "star_level_1", new Vector3(-11,31,0), 3);
				makeStar(t, "star_level_3", new Vector3(11,31,0), 3);
			}
			if(Vars.getDungeonStars[i] == 3){
				makeStar(t, "star_level_1", new Vector3(-18,31,0), 3);
				makeStar(t, "star_level_3", new Vector3(17,31,0), 3);
				makeStar(t, "star_level_2", new Vector3(0,34,0), 4);
			}
		}
	}

	/// <summary>
	/// Creates a child sprite from the shared atlas, sizes it pixel-perfect, then applies the given
	/// depth and local position.
	/// </summary>
	void makeStar(Transform t, string spriteName, Vector3 pos, int depth){
		GameObject o = new GameObject();
		o.name = "goldkey";
		UISprite us = o.AddComponent<UISprite>();
		o.transform.parent = t.transform;
		o.transform.localScale = new Vector3(1,1,1);
		us.atlas = atlas;
		us.spriteName = "golekey_sm_1";
		us.MakePixelPerfect();
		us.depth = depth;
		us.transform.localPosition = pos;
	}

	/// <summary>
	/// Coroutine that tweens the marker over 1.5 seconds from 15 units above button i-1 to 15 above
	/// t, while the animated marker jumps straight to t. After the same wait it sets t's board
	/// sprite from StageType of i-1, enables the button and labels it. The tween calls moveEnd when
	/// done, and button i-1 must be active for the Find to succeed.
	/// </summary>
	IEnumerator curPointMove(Transform t,int i){
		curPointAni.transform.localPosition = t.localPosition;

		TweenPosition tp = curPoint.gameObject.AddComponent<TweenPosition>();
		tp.from = GameObject.Find("singleBtn"+(i-1)).transform.localPosition + new Vector3(0,15,0);
		tp.to = t.localPosition + new Vector3(0,15,0);
		tp.duration = 1.5f;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "moveEnd";
		tp.enabled = true;
		yield return new WaitForSeconds(1.5f);
		t.GetComponent<UISprite>().spriteName = "mode_board_"+StageType.type(i-1);
		t.GetComponent<UIButtonMessage>().enabled = true;
		makeStageLabel(t,i);
	}

	/// <summary>
	/// Runs when the marker tween finishes: handles a pending retry and ads, then unlocks
	/// achievement 11 only when clearLevel is exactly 99.
	/// </summary>
	void moveEnd(){
		checkRetry();

		//if all stages are cleared, unlock the achievement.
		if(Vars.clearLevel == 99){
			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(11, 1);
			}
		}
	}

	void Update(){
	
		// Counters are rewritten every frame, so they follow changes made by any panel.
		totalKey.text = Vars.totalDungeonStar.ToString();
	
		catLevelTxt.text = "Lv."+Vars.catLevel.ToString();
	
		// Back key order: an open popup is closed first; otherwise the exit panel toggles, with
		// the banner shown while it is open. The player panel is closed in every case when it is
		// found.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Vars.UI.isPopup){
				Vars.UI.allPopUpHide();
			}
			else if(exitView){
				exitView = false;
				velrovo.gameObject.SendMessage("stopAni");
				closeExitPanel();
			}
			else{
				exitView = true;
				exitPanel.transform.localPosition = new Vector3(0,0,0);
				velrovo.gameObject.SendMessage("startAni");
				if(Vars.banner != null){
					Vars.banner.Show();
				}
			}

			if(GameObject.Find("Panel_players")){
				GameObject.Find("Panel_players").SendMessage("close");
			}
		}

		// Catches a connection made after Start; isGooglePlayLogin keeps this from firing again on
		// every frame.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && !isGooglePlayLogin){
			isGooglePlayLogin = true;
			googlePlayLogin();
		}

		// Counts down the auto-close; on reaching 0 it calls openOptionMenu, which toggles and so
		// closes an open menu.
		if(hideTime > 0){
			hideTime-=Time.deltaTime;
			if(hideTime <= 0){
				openOptionMenu();
			}
		}
		// A lost connection after login restores the logged-out layout and clears the saved flag.
		if(isGooglePlayLogin && GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED){
			googlePlayLogOut();
		}
	}

	void closeExitPanel(){
		if(Vars.banner != null){
			Vars.banner.Hide();
		}
		exitView = false;
		exitPanel.transform.localPosition = new Vector3(5000,0,0);
	}

	/// <summary>
	/// Sends sendAlarm to the AndroidManager object, then quits the application.
	/// </summary>
	void exitGame(){
		GameObject.Find("AndroidManager").SendMessage("sendAlarm");
		Application.Quit();
	}

	/// <summary>
	/// Reopens a stage flagged for retry and clears the flag. Then it makes sure one banner exists
	/// and is hidden, and preloads an interstitial if none is ready. It shows one once playTime
	/// reaches 4 with an ad ready and clearLevel at least 11, then resets playTime to 0.
	/// </summary>
	void checkRetry(){
		Debug.Log("Vars.retryLevel "+Vars.retryLevel);
		if(Vars.retryLevel != 0){
			singleGame(GameObject.Find("singleBtn"+Vars.retryLevel));
			Vars.retryLevel = 0;
		}

		if(Vars.banner == null){
			Vars.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.MEDIUM_RECTANGLE);
		}

		if(Vars.banner != null){
			Vars.banner.Hide();
		}

		if(!Vars.IsInterstisialsAdReady){
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		}

		if(Vars.playTime >= 4 && Vars.IsInterstisialsAdReady && Vars.clearLevel >= 11){
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
			Vars.playTime = 0;
		}
	}

	/// <summary>
	/// With no hearts, offers the heart purchase instead of a stage. Otherwise the stage number is
	/// parsed after the 9-character name prefix ("singleBtn12" gives 12). Stage 15 in dungeon mode
	/// opens the boss panel and other stages open the stage panel; each is sent setStage only after
	/// curStage is set and the levels are loaded.
	/// </summary>
	void singleGame(GameObject obj){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		if(Vars.myHeart == 0){
			Vars.UI.buyHeartPanel();
		}
		else{
			int roadLevel = int.Parse(obj.name.Substring(9,obj.name.Length - 9));
			Vars.curStage = roadLevel;

			Singleton<Levels>.Instance.Load();

			if(Vars.dungeon && roadLevel == 15){				
				selectBossPanel.SendMessage("setStage");					
				selectBossPanel.transform.localPosition = new Vector3(0,0,0);
			}
			else{
				selectStagePanel.SendMessage("setStage");					
				selectStagePanel.transform.localPosition = new Vector3(0,0,0);
			}
		}
	}
	
	/// <summary>
	/// Difficulty is the first character of the button name: "2…" gives 2. Level 1 is free; levels
	/// 2 and 3 need 5 and 12 gold and set bossHp to 1 and 2. Without enough gold, the panel is
	/// hidden and the gold warning shown, and bossHp and the highlights stay unchanged. Gold is
	/// checked here but not spent.
	/// </summary>
	void bossSelect(GameObject obj){
		int difficulty = int.Parse(obj.name.Substring(0,1));
		
		if(difficulty == 1){
			Vars.bossHp = 0;
			diffy_1.alpha = 1;
			diffy_2.alpha = 0.5f;
			diffy_3.alpha = 0.5f;
		}
		
		if(difficulty == 2){
			if(Vars.myGold >= 5){
				Vars.bossHp = 1;
				diffy_1.alpha = 0.5f;
				diffy_2.alpha = 1;
				diffy_3.alpha = 0.5f;
			}
			else{
				selectBossPanel.transform.localPosition = new Vector3(1000,0,0);
				Vars.UI.notEnoughtGold();
			}
		}
		
		if(difficulty == 3){
			if(Vars.myGold >= 12){
				Vars.bossHp = 2;
				diffy_1.alpha = 0.5f;
				diffy_2.alpha = 0.5f;
				diffy_3.alpha = 1;
			}
			else{
				selectBossPanel.transform.localPosition = new Vector3(1000,0,0);
				Vars.UI.notEnoughtGold();
			}
		}
	}

	void openMapTool(){
		Application.LoadLevel("mapTool");
	}

	void itemShop(){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		shopPanel.transform.localPosition = new Vector3(0,0,0);
		shopPanel.SendMessage("init");
	}

	void openItemShop(){
		Vars.UI.buyItem();
	}

	/// <summary>
	/// Leaves dungeon mode before loading level select, as gotoBattle does but without the click
	/// sound.
	/// </summary>
	void openDongeon(){
		Vars.dungeon = false;
		Application.LoadLevel("levelSelect");
	}
	
	public GameObject[] optionMenus;

	/// <summary>
	/// Whether the option menu is open; openOptionMenu flips it.
	/// </summary>
	bool isOpened = false;
	/// <summary>
	/// Set once a connection has been handled so login runs once per connection; logout clears it.
	/// </summary>
	bool isGooglePlayLogin = false;

	/// <summary>
	/// Seconds left before the open menu closes itself; 0 means no countdown.
	/// </summary>
	float hideTime = 0;

	/// <summary>
	/// The option button group and its backdrop, driven by the open and close animations.
	/// </summary>
	public GameObject Btns, BtnsBg;
	void optionClick(GameObject obj){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		obj.animation.Play("BTN_ANIM");

		BtnsBg.SetActive(true);

		openOptionMenu();
	}

	/// <summary>
	/// Toggles the option menu; opening starts a 5-second auto-close. When logged in, entries 0, 1,
	/// 3 and 4 spread over the arc and entry 2 sits at the origin; when logged out, entries 0 to 2
	/// spread and 3 and 4 sit at the origin. googlePlayLogin and googlePlayLogOut repeat these
	/// layouts for an open menu, so change all three together.
	/// </summary>
	void openOptionMenu(){
		if(isOpened){
			hideTime = 0;
			Btns.animation.Play("OPTION_CLOSE");
			BtnsBg.animation.Play("OPTION_BG_CLOSE");
			isOpened = false;
		}
		else{
			hideTime = 5;

			if(isGooglePlayLogin){
				cloudBtn.SetActive(true);
				
				optionMenus[0].transform.localPosition = new Vector3(87,329,0);
				optionMenus[1].transform.localPosition = new Vector3(199,285,0);
				optionMenus[2].transform.localPosition = new Vector3(0,0,0);
				optionMenus[3].transform.localPosition = new Vector3(285,199,0);
				optionMenus[4].transform.localPosition = new Vector3(329,87,0);
			}
			else{
				cloudBtn.SetActive(false);
				
				optionMenus[0].transform.localPosition = new Vector3(87,329,0);
				optionMenus[1].transform.localPosition = new Vector3(245,245,0);
				optionMenus[2].transform.localPosition = new Vector3(329,87,0);
				optionMenus[3].transform.localPosition = new Vector3(0,0,0);
				optionMenus[4].transform.localPosition = new Vector3(0,0,0);
			}
			isOpened = true;
			Btns.animation.Play("OPTION_OPEN");
			BtnsBg.animation.Play("OPTION_BG_OPEN");
		}
	}
	
	/// <summary>
	/// Removes any existing position tween first so two tweens never drive the same transform, then
	/// tweens over 0.2 seconds from the current position.
	/// </summary>
	void addTween(GameObject obj, Vector3 to){
		Object.Destroy(obj.GetComponent<TweenPosition>());
		
		TweenPosition tp = obj.AddComponent<TweenPosition>();
		tp.from = obj.transform.localPosition;
		tp.to = to;
		tp.duration = 0.2f;
		tp.enabled = true;
	}

	void openOption(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		// Resets the auto-close so the menu stays open while it is in use.
		hideTime = 5;
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}

		Vars.UI.popupShow(optionPanel, new Vector3(0,0,0));
		optionPanel.SendMessage("init");
	}

	void googlePlay(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		hideTime = 5;
		Vars.gpgManager.ConncetButtonPress();
	}

	/// <summary>
	/// Persists the connected flag so Start can restore it and unlocks achievement 17. The layout
	/// and cloud button change here only for an open menu; openOptionMenu applies them otherwise.
	/// </summary>
	void googlePlayLogin(){
		if(isOpened){
			cloudBtn.SetActive(true);
			optionMenus[0].transform.localPosition = new Vector3(87,329,0);
			optionMenus[1].transform.localPosition = new Vector3(199,285,0);
			optionMenus[2].transform.localPosition = new Vector3(0,0,0);
			optionMenus[3].transform.localPosition = new Vector3(285,199,0);
			optionMenus[4].transform.localPosition = new Vector3(329,87,0);
		}

		isGooglePlayLogin = true;
		Vars.googlePlayAuth = "connected";
		PlayerPrefs.SetString("googlePlayAuth", Vars.googlePlayAuth);

		if(Vars.gpgManager != null){
			Vars.gpgManager.unlockAchievmnet(17, 1);
		}
	}

	/// <summary>
	/// Hides the cloud button, returns an open menu to the logged-out layout and clears the saved
	/// flag so Start will not restore the login.
	/// </summary>
	void googlePlayLogOut(){
		cloudBtn.SetActive(false);
		if(isOpened){
			optionMenus[0].transform.localPosition = new Vector3(87,329,0);
			optionMenus[1].transform.localPosition = new Vector3(245,245,0);
			optionMenus[2].transform.localPosition = new Vector3(329,87,0);
			optionMenus[3].transform.localPosition = new Vector3(0,0,0);
			optionMenus[4].transform.localPosition = new Vector3(0,0,0);
		}

		Vars.googlePlayAuth = string.Empty;
		PlayerPrefs.SetString("googlePlayAuth", Vars.googlePlayAuth);
		isGooglePlayLogin = false;
	}

	void moreGames(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		hideTime = 5;
		Vars.gpgManager.openMoreGames();
	}

	void leaderBoard(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		hideTime = 5;
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			Vars.gpgManager.showLeaderBoard();
		}
	}

	void achivement(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		hideTime = 5;
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			Vars.gpgManager.showAchievementsUI();
		}
	}

	/// <summary>
	/// Each opening counts one toward the interstitial threshold in checkRetry; the key total is
	/// sent without requiring a receiver.
	/// </summary>
	void openKeyShop(){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(keyShopPanel, new Vector3(0,0,0));
		Vars.playTime++;
		keyShopPanel.SendMessage("set", Vars.totalDungeonStar, SendMessageOptions.DontRequireReceiver);
	}

	void openLevelUp(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(levelUpPanel, new Vector3(0,0,0));
		levelUpPanel.SendMessage("init");
	}

	void gotoBattle(){
		// Cleared before loading so the next scene sees dungeon mode off.
		Vars.dungeon = false;
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Application.LoadLevel("levelSelect");
	}

	void cloudSaveOpen(GameObject obj){
		obj.animation.Play("BTN_ANIM");
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		
		Vars.UI.popupShow (savePanel, new Vector3(0,0,0));
	}

	/// <summary>
	/// Returns every panel to its off-screen resting position and resets those that handle init or
	/// close messages.
	/// </summary>
	void hideAllPanel(){
		selectStagePanel.transform.localPosition = new Vector3(1000,0,0);
		selectBossPanel.transform.localPosition = new Vector3(1000,0,0);
		shopPanel.transform.localPosition = new Vector3(-1000,-1500,0);
		optionPanel.transform.localPosition = new Vector3(1000,-1500,0);
		optionPanel.SendMessage("init");
		levelUpPanel.transform.localPosition = new Vector3(-2000,0,0);
		levelUpPanel.SendMessage("closeNotEnoughSkullPanel");
		keyShopPanel.transform.localPosition = new Vector3(-2000,1500,0);
		keyShopPanel.SendMessage("init");
		savePanel.transform.localPosition = new Vector3(1000,-3000,0);
		savePanel.SendMessage("init");
	}

	/// <summary>
	/// Without a connection, it waits 0.5 seconds and ends without retrying. Connected, it fills in
	/// the marker's name, frame and texture. A player with an icon gets the image downloaded from
	/// its URL; otherwise one of 23 MenuManager textures is picked from the last six digits of the
	/// id modulo 23. For example, an id ending 000050 gives 50 % 23 = 4, and the id must have at
	/// least six characters.
	/// </summary>
	IEnumerator makeMyIcon(){
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED){
			yield return new WaitForSeconds(0.5f);
		}
		else{
			GooglePlayerTemplate playerMe = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(SA_Singleton<GooglePlayManager>.instance.player.playerId);
			if(playerMe != null){
				if(playerMe.hasIconImage == true){
					// Only this branch sets the font, choosing it from the name through
					// checkCharTexture.
					curPoint.transform.FindChild("name").GetComponent<UILabel>().trueTypeFont = Vars.andoidManager.checkCharTexture(playerMe.name);
					curPoint.transform.FindChild("name").GetComponent<UILabel>().text = playerMe.name;
					curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = true;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(1,1,1,1);
					
					WWW www = new WWW(playerMe.iconImageUrl);
					yield return www;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = www.texture;	
				}
				else{
					curPoint.transform.FindChild("name").GetComponent<UILabel>().text = playerMe.name;
					curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = true;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(1,1,1,1);
					int idx = (int.Parse (SA_Singleton<GooglePlayManager>.instance.player.playerId.Substring(SA_Singleton<GooglePlayManager>.instance.player.playerId.Length-6, 6)) % 23);
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = GameObject.Find ("MenuManager").GetComponent<MenuManager>().texture[idx];
				}
			}
		}
	}

	/// <summary>
	/// Undoes makeMyIcon: blanks the name, hides the frame and makes the texture fully transparent.
	/// </summary>
	void removeMyIcon(){
		curPoint.transform.FindChild("name").GetComponent<UILabel>().text = "";
		curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = false;
		curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(0,0,0,0);
	}

	/// <summary>
	/// Both cloud actions rely on Vars.gpgManager being set, since neither checks it.
	/// </summary>
	void cloudSave(){
		Vars.gpgManager.CreateNewSnapshot();
	}

	void cloudLoad(){
		Vars.gpgManager.LoadSavedGames();
	}

	public Texture2D[] texture;
}
