/*
 * Runs the main menu scene. It places a scrolling map of stage buttons from fixed coordinate
 * tables, restores per-stage stars and daily state from PlayerPrefs, and routes button messages to
 * popups, shops, the dungeon, battle mode and a pop-out option menu. Start creates the buttons.
 * makeMap, run from init, styles them by progress and adds number labels and stars.
 * getCollInScreen turns on colliders only for buttons inside the visible band, and does so again
 * after every drag. Update polls Escape, Google Play connection state and leaderboard data each
 * frame. Most state is shared through the static Vars class and PlayerPrefs keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most handlers below have no caller in this class. They are reached by name through
/// UIButtonMessage targets and SendMessage, and makeMap points every stage button at this object. A
/// renamed handler stops receiving its message.
/// </summary>
public class MenuManager : MonoBehaviour
{

	public GameObject map;//지도
	public GameObject stageBtnPref;
	public Transform btns;//모든버튼
	public GameObject rewardBtn;
	public GameObject cloudBtn;
	public UILabel label;
	public SpringPanel spring;
	public UISprite curPoint;//점찍어주는 상자
	public UISprite curPointAni;//카운트 애니메이션
	public GameObject selectStagePanel;
	public GameObject shopPanel;
	public GameObject roulletPanel;
	public GameObject optionPanel;
	public GameObject bookPanel;
	public GameObject levelUpPanel;
	public GameObject keyShopPanel;
	public GameObject rewardPanel;

	public GameObject exitPanel;
	public GameObject savePanel;

	public UIAtlas atlas;

	public UILabel collection_totalStar;

	public UILabel catLevelTxt;

	public UILabel totalKey;

	public GameObject facebookLoginBtn;

	public UISprite velrovo;

	public UIScrollView scrollMap;


	public UILabel dungeonLeftTime;

	int dungeonStartTime = 12;
	int dungeonEndTime = 24;

	bool dungeonTest;

	/// <summary>
	/// Works out the seconds since midnight, compares them with a twelve-hour mark (43200 seconds)
	/// and shows what is left as HH:mm:ss. Example: at 10:00:00 with dungeonEnable nonzero,
	/// timeCheck is 36000, leftTime is 7200 and the label reads "02:00:00".
	/// </summary>
	void dungeonTimeCheck()
	{
		int hour = int.Parse(System.DateTime.Now.ToString("HH"));
		int min = int.Parse(System.DateTime.Now.ToString("mm"));
		int sec = int.Parse(System.DateTime.Now.ToString("ss"));
		hour = hour * 60 * 60;
		min = min * 60;
		int timeCheck = hour + min + sec;
		// When dungeonEnable is 0, a full day (86400 seconds) is subtracted, so the countdown runs
		// toward the next day's mark. At 15:30:00, timeCheck becomes 55800 - 86400 = -30600, and
		// leftTime becomes 73800, which shows as "20:30:00".
		if (Vars.dungeonEnable == 0)
		{
			timeCheck = timeCheck - 86400;
		}
		int leftTime = 43200 - timeCheck;
		
		// When the time has run out, this stops the repeating invokes on this behaviour, restores
		// the dungeon button's tint and click handler, and hides the countdown label.
		if (leftTime <= 0)
		{

			CancelInvoke();

			GameObject btn = GameObject.Find("dungeonBtn");
			btn.GetComponent<UISprite>().color = new Color(1, 1, 1);
			btn.GetComponent<UIButtonMessage>().enabled = true;

			dungeonLeftTime.enabled = false;
		}

		// Splits the remaining seconds into hours, minutes and seconds. For example, 7384 gives hh
		// 2, a remainder of 184, mm 3 and ss 4.
		int hh = leftTime / (60 * 60);
		leftTime = leftTime - (hh * 60 * 60);
		int mm = leftTime / 60;
		int ss = leftTime % 60;
		dungeonLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hh, mm, ss);
	}


	public UILabel[] exit_labels;

	/// <summary>
	/// True while the exit panel is on screen. Escape in Update toggles it, and closeExitPanel
	/// clears it.
	/// </summary>
	bool exitView;

	/// <summary>
	/// Stretches the layout to the screen width factor: the map gets a uniform scale, and each
	/// named button has only its x multiplied. Awake runs this once, so a second call would
	/// multiply the x values again.
	/// </summary>
	void checkSize()
	{
		map.transform.localScale = new Vector3(Vars.screenWid, Vars.screenWid, 1);

		GameObject btn;

		btn = GameObject.Find("shopBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("battleBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("roulletBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("dungeonBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("freeGold");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("StarCollection");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("keyShopBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("optionMenuBtn");
		// optionMenuBtn first gets a fixed base position, so its final x is always -353 *
		// screenWid whatever it held before.
		btn.transform.localPosition = new Vector3(-353, -603, 0);
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
		btn = GameObject.Find("catBtn");
		btn.transform.localPosition = new Vector3(btn.transform.localPosition.x * Vars.screenWid, btn.transform.localPosition.y, 0);
	}
	
	void Awake()
	{
		checkSize();
	}

	/// <summary>
	/// Reports only the stars gained since star_prevStep to both achievement ids, then records the
	/// new total so the same stars are not reported twice. Example: prev 40 and total 46 send
	/// progress 6.
	/// </summary>
	void getVars()
	{
		if (Vars.star_prevStep < Vars.totalStar)
		{
			if (Vars.gpgManager != null)
			{
				Vars.gpgManager.unlockAchievmnet(13, Vars.totalStar - Vars.star_prevStep);
			}
			if (Vars.gpgManager != null)
			{
				Vars.gpgManager.unlockAchievmnet(14, Vars.totalStar - Vars.star_prevStep);
			}
			Vars.star_prevStep = Vars.totalStar;
		}
	}

	void setExitString()
	{
	}

	/// <summary>
	/// Logs comma-separated x and y lists of the current btns children in the same layout as
	/// btnPosX and btnPosY. The y values have 2100 taken off, undoing the offset Start adds when it
	/// places buttons.
	/// </summary>
	void getBtnPos()
	{
		string posX = string.Empty;
		string posY = string.Empty;
		foreach (Transform t in btns)
		{
			posX = posX + t.gameObject.transform.localPosition.x + ",";
			posY = posY + (t.gameObject.transform.localPosition.y - 2100) + ",";
		}
		Debug.Log("x:" + posX);
		Debug.Log("y:" + posY);
	}

	/// <summary>
	/// Entry i is the map x of button singleBtn(i+1). It pairs index for index with btnPosY, and
	/// both tables must cover every index Start and makeFriend read.
	/// </summary>
	int[] btnPosX = {
-74, 44, 179, 148, -118, -197, -148, 293, 293, 210, 282, 169, 67, -144, -267, 
-115, 204, 229, 114, -99, -232, -194, -22, 62, -84, -235, -169, -322, -210, -62, 
55, 212, 264, 350, 167, 34, -144, -131, -56, -50, -215, -212, -33, 95, 249, 275, 
179, 51, -103, -303, -166, -47, 47, 184, 4, -88, -184, -89, 50, 148, 251, 
67, 2, 92, 291, 95, -64, -252, -230, -116, -8, 39, 159, 20, -104, -31, 
-78, 99, 89, 129, -68, -169, -70, 27, 184, 237, 109, 78, 175, 264, -81, 
0, -31, -184, -171, -144, -251, -129, 32, 162, 137, 291, 299, 198, 291, 236, 
4, -183, -303, -210, -6, 153, -34, -102, -260, -238, -112, 36, 74, 191, 252, 
310, 240, 274, 167, 72, -154, -295, -268, -238, -278, -140, -62, 130, 258, 333, 
269, 220, 55, -104, -205, -290, -170, 70, 125, 309, 166, 20, -181, -330, -154, 
13, 169, 190, 41, -100, 62, 293, 181, 233, 36, -109, -249, -316, -170, -228, 
-17, 181, 269, 184, 83, -18, -220, -338, -262, -81, -26, 96, 252, 282, 128, 
-19, -138, -246, -285, -39, 125, 274, 333, 203, -38, -254, -92, 102, 333, 29, 
-165, 16, 55, -96, -287, -62, 99, 239, 156, -36, -268, -99, 104, 299, 207, 
205, 111, 0, -85, -137, -249, -249, -114, 70, 181, 36, -70, -105, 85, 225, 
170, 70, 124, 194, 100, 194, 275, 140, 54, -85, -169, -262, -272, -256, -137, 
-155, -57, -16, 85, 194, 140, 124, 124, 15, -139, -238, -296, -309, -152, 15, 
136, 41, -244, -152, -55, -82, 26, 136, 297, 161, 66, -85, -186, -256, -294, 
-220, -116, 53, 227, 339, 182, 53, -82, -209, -326, -308, -186, 8, 159, 252, 
192, 53, -93, -155, -23, 123, 167, 124, 16, -116, -30, 124, 85, -12, -125, 
-238, -150};
	/// <summary>
	/// The y values are stored 2100 lower than the final localPosition, and Start adds 2100 back
	/// when it places each button.
	/// </summary>
	int[] btnPosY = {-1976, -1956, -1975, -1860, -1819, -1763, -1678, -1827, -1732, -1592, -1529, -1394, -1440, -1506, -1457, 
-1387, -1322, -1159, -1145, -1242, -1248, -1007, -891, -811, -749, -718, -653, -599, -528, -462, -621, 
-760, -617, -563, -431, -377, -321, -217, -270, -148, -121, 25, -31, -56, -92, 56, 
69, 69, 44, 123, 119, 156, 230, 262, 318, 404, 495, 531, 453, 396, 495, 
588, 665, 713, 721, 818, 817, 852, 948, 908, 902, 1019, 1046, 1120, 1296, 1383, 
1466, 1424, 1502, 1615, 1613, 1669, 1719, 1784, 1822, 1921, 1944, 2031, 2076, 2213, 2013, 
2117, 2240, 2364, 2476, 2619, 2681, 2738, 2725, 2627, 2512, 2501,
2701, 2755, 2846, 2996, 2901, 2884, 3097, 3176, 3095, 3151, 3205, 3338, 3342,
3434, 3455, 3348, 3472, 3431, 3289, 3369, 3552, 3671, 3738, 3632, 3619, 3603, 
3751, 3852, 3934, 3980, 3841, 3887, 3895, 4088, 4186, 4257, 4153, 4115, 4190, 
4283, 4313, 4336, 4455, 4508, 4566, 4601, 4469, 4455, 4590, 4734, 4689, 4810, 
4830, 4843, 4943, 4980, 5006, 5088, 5059, 5029, 5010, 5102, 5145, 5280, 5238, 
5190, 5311, 5438, 5471, 5438, 5462, 5462, 5584, 5558, 5663, 5609, 5652, 5763, 
5799, 5864, 5831, 5958, 6049, 6049, 6012, 5908, 5984, 6243, 6214, 6285, 6356, 
6368, 6471, 6497, 6525, 6593, 6693, 6735, 6800, 6824, 6867, 6902, 7058, 6974, 
7004, 7112, 7209, 7219, 7437, 7545, 7599, 7599, 7502, 7355, 7464, 7599, 7638, 
7692, 7692, 7786, 7816, 7894, 7948, 7967, 8054, 8084, 8174, 8276, 8406, 8460, 
8537, 8575, 8514, 8432, 8317, 8378, 8460, 8550, 8575, 8731, 8748, 8677, 8650, 
8694, 8802, 8918, 9036, 9078, 9031, 9085, 9187, 9292, 9371, 9371, 9358, 9461, 
9449, 9543, 9597, 9685, 9723, 9791, 9934, 9955, 9880, 9845, 9764, 9669, 9760, 
9870, 9956, 10022, 10076, 10145, 10155, 10180, 10169, 10155, 10180, 10275, 10315,
10318, 10348, 10447, 10534, 10521, 10508, 10752, 10820, 10782, 10883, 10999, 11033,
11033, 11111, 11153, 11227, 11191, 11137, 11165, 11281};

	void Start()
	{
		// Drag callbacks turn off the visible buttons' colliders during a scroll and work out the
		// visible set again when it ends.
		scrollMap.onDragStart = onDragStart;
		scrollMap.onDragFinished = onDragFinished;

		getBtnPos();

		// The dungeon stays locked below clear level 50: its click handler is disabled and it gets
		// a different sprite. The dungeonTest flag bypasses this.
		if (Vars.clearLevel < 50 && !dungeonTest)
		{
			GameObject dungeonBtn = GameObject.Find("dungeonBtn");
			dungeonBtn.GetComponent<UIButtonMessage>().enabled = false;
			dungeonBtn.GetComponent<UISprite>().spriteName = "but_dun_3";
		}

		// Only cleared stages plus the next one get buttons, capped at totalStage. Example:
		// clearLevel 4 creates singleBtn1 to singleBtn5. Test mode creates every stage.
		int lastLevel = Vars.clearLevel + 1;
		if (lastLevel >= Vars.totalStage)
		{
			lastLevel = Vars.totalStage;
		}
		if (Levels.testMode) lastLevel = Vars.totalStage;

		for (int i = 0; i < lastLevel; i++)
		{
			GameObject go = Instantiate(stageBtnPref, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			go.transform.parent = btns;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localPosition = new Vector3(btnPosX[i], btnPosY[i] + 2100, 0);
			// makeMap, checkRetry, singleGame and curPointMove all depend on the "singleBtn" +
			// number name, because they find buttons or parse the number back from it.
			go.name = "singleBtn" + (i + 1);
		}

		// The option menu starts collapsed, with zero scale and its background off, until
		// openOptionMenu plays the open animation.
		Btns.transform.localScale = new Vector3(0, 0, 0);
		BtnsBg.SetActive(false);
		//getStars
		string getStars = PlayerPrefs.GetString("getStar");
		// With no saved star string, every stage's star count is zeroed and totalStar is left
		// unchanged.
		if (getStars == string.Empty)
		{
			for (int i = 0; i < Vars.getStars.Length; i++)
			{
				Vars.getStars[i] = 0;
			}
		}
		else
		{
			Vars.totalStar = 0;
			// The saved string ends with a comma, so the last split piece is empty and skipped.
			// For example, "2,3,1," gives getStars[0..2] = 2, 3, 1 and totalStar 6. Entries past
			// the saved data keep their old values.
			string[] star = getStars.Split(","[0]);
			for (int i = 0; i < Vars.getStars.Length; i++)
			{
				if (i < star.Length - 1)
				{
					Vars.getStars[i] = int.Parse(star[i]);
					Vars.totalStar = Vars.totalStar + int.Parse(star[i]);
				}

			}
		}

		Vars.lastHeartChargeTime = PlayerPrefs.GetInt("lastHeartChargeTime");

		// Pending heart recharges are worked out only when a charge time has been saved.
		if (Vars.lastHeartChargeTime > 0)
		{
			Vars.UI.getChargeHeartCount();
		}

		// Repeats the stars-gained achievement report from getVars for the freshly parsed total.
		if (Vars.star_prevStep < Vars.totalStar)
		{
			if (Vars.gpgManager != null)
			{
				Vars.gpgManager.unlockAchievmnet(13, Vars.totalStar - Vars.star_prevStep);
			}
			if (Vars.gpgManager != null)
			{
				Vars.gpgManager.unlockAchievmnet(14, Vars.totalStar - Vars.star_prevStep);
			}
			Vars.star_prevStep = Vars.totalStar;
		}


		setExitString();

		Singleton<AudioManager>.Instance.PlayMusic(Vars.snd.getSnd("bgm_main"), 0.3f);

		collection_totalStar.text = Vars.totalStar + string.Empty;

		Vars.starComplete = 0;
		// Each panel is parked at its own off-screen position. The handlers below bring a panel in
		// by moving it back to the origin.
		selectStagePanel.transform.localPosition = new Vector3(1000, 0, 0);
		shopPanel.transform.localPosition = new Vector3(-1000, -1500, 0);
		roulletPanel.transform.localPosition = new Vector3(0, -1500, 0);

		Vars.date = PlayerPrefs.GetString("date");
		Vars.dailyEvent = PlayerPrefs.GetInt("dailyEvent");
		Vars.dungeonEnable = PlayerPrefs.GetInt("dungeonEnable");
		DateTime date = System.DateTime.Now;
		// The date key is compared as a string, so any change in the day resets dailyEvent to 0
		// and saves both values.
		string key = date.ToString("yyyy/MM/dd");
		if (Vars.date != key)
		{
			Vars.dailyEvent = 0;

			PlayerPrefs.SetInt("dailyEvent", Vars.dailyEvent);

			Vars.date = key;
			PlayerPrefs.SetString("date", Vars.date);
		}


		// Once the daily event is used, the roulette button moves off screen and is greyed out.
		// Test mode skips this.
		if (Vars.dailyEvent != 0 && !Levels.testMode)
		{
			GameObject.Find("roulletBtn").transform.localPosition = new Vector3(-1000 * Vars.screenWid, 0, 0);
			GameObject.Find("roulletBtn").GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
		}

		// A login saved in an earlier session is restored when the connection is already live.
		// Otherwise Update picks up a later connect.
		if (Vars.googlePlayAuth == "connected" && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			isGooglePlayLogin = true;
			googlePlayLogin();
		}




		rewardBtn.transform.localPosition = new Vector3(620 * Vars.screenWid, 315, 0);

		// Scrolls the spring panel so the latest cleared stage is in view. Example: singleBtn1
		// sits at y 124 and singleBtn12 at 706, so with screenWid 1 and clearLevel 12 the target
		// is 124 - 706 + 300 = -282. Up to level 11 the map stays at the top.
		if (Vars.clearLevel > 11)
		{
			float posY = GameObject.Find("singleBtn1").transform.localPosition.y - GameObject.Find("singleBtn" + Vars.clearLevel).transform.localPosition.y;
			posY *= Vars.screenWid;
			posY += 300;
			spring.target.y = posY;
			spring.enabled = true;
		}
		else
		{
			spring.target.y = 0;
			spring.enabled = true;
		}
	}
	
	/// <summary>
	/// Runs the post-load menu setup. checkRetry runs here only when no new level was just cleared,
	/// because for a new level moveEnd runs it after the marker animation ends.
	/// </summary>
	void init()
	{

		if (!Vars.isNewLevel)
		{
			checkRetry();
		}

		GameObject.Find("Panel_LevelUp").SendMessage("checkLevelUpEnabled");
		curPointAni.animation.Play("pointAni");
		makeMap();
		getCollInScreen();

		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// Leaderboard scores are sent only while connected, online, out of test mode, and when
			// the value is above zero.
			if (Vars.totalStar > 0 && Application.internetReachability != NetworkReachability.NotReachable && !Levels.testMode)
			{
				SA_Singleton<GooglePlayManager>.instance.submitScoreById(Vars.leaderBoard_ranking, Vars.totalStar);
			}
			if (Vars.clearLevel > 0 && Application.internetReachability != NetworkReachability.NotReachable && !Levels.testMode)
			{
				SA_Singleton<GooglePlayManager>.instance.submitScoreById(Vars.leaderBoard_stage, Vars.clearLevel);
			}
		}
	}

	/// <summary>
	/// Holds the colliders that getCollInScreen enabled, so onDragStart can disable just those.
	/// getCollInScreen replaces this array.
	/// </summary>
	BoxCollider[] coll = new BoxCollider[1];
	/// <summary>
	/// A button counts as visible when its scaled y plus the scroll offset lies strictly between
	/// -150 and 1280. Inside that band its collider and drag script are on, and outside it they are
	/// off. A second pass with the same test fills coll, sized by the first pass's count. Friend
	/// icons get the same collider test.
	/// </summary>
	void getCollInScreen()
	{
		int idx = 0;
		foreach (Transform t in btns)
		{
			if (t.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y > -150)
			{
				if (t.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y < 1280)
				{
					t.gameObject.GetComponent<BoxCollider>().enabled = true;
					t.gameObject.GetComponent<UIDragScrollView>().enabled = true;
					idx++;
				}
				else
				{
					t.gameObject.GetComponent<BoxCollider>().enabled = false;
					t.gameObject.GetComponent<UIDragScrollView>().enabled = false;
				}
			}
			else
			{
				t.gameObject.GetComponent<BoxCollider>().enabled = false;
				t.gameObject.GetComponent<UIDragScrollView>().enabled = false;
			}
		}
		coll = new BoxCollider[idx];
		int cnt = 0;
		foreach (Transform t in btns)
		{
			if (t.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y > -150)
			{
				if (t.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y < 1280)
				{
					coll[cnt] = t.gameObject.GetComponent<BoxCollider>();
					cnt++;
				}
			}
		}

		// friendList slots can be null when fewer than 30 friend icons exist, so empty slots are
		// skipped.
		for (int i = 0; i < friendList.Length; i++)
		{
			if (friendList[i] != null)
			{

				if (friendList[i].transform.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y > -150)
				{
					if (friendList[i].transform.localPosition.y * Vars.screenWid + scrollMap.transform.localPosition.y < 1280)
					{
						friendList[i].GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						friendList[i].GetComponent<BoxCollider>().enabled = false;
					}
				}
				else
				{
					friendList[i].GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}
	bool isBtnEnable = true;
	/// <summary>
	/// The isBtnEnable guard makes a repeated drag start a no-op, and the drag end runs only once
	/// after a start.
	/// </summary>
	void onDragStart()
	{
		if (!isBtnEnable) return;
		
		isBtnEnable = false;
		for (int i = 0; i < coll.Length; i++)
		{
			coll[i].enabled = false;
		}
	}

	void onDragFinished()
	{
		if (isBtnEnable) return;
		
		isBtnEnable = true;

		// The scroll position has changed, so the visible set is worked out again rather than the
		// old colliders being turned back on.
		getCollInScreen();
	}

	/// <summary>
	/// Walks the btns children in creation order, where the i-th child is singleBtn(i). Stages
	/// before clearLevel get their type sprite and label. Stage clearLevel+1 (capped) is the
	/// current stage. Every other stage falls to the last branch.
	/// </summary>
	void makeMap()
	{
		int lastLevel = Vars.clearLevel + 1;
		if (lastLevel >= Vars.totalStage)
		{
			lastLevel = Vars.totalStage;
		}
		int i = 1;
		foreach (Transform t in btns)
		{
			t.GetComponent<UIButtonMessage>().target = gameObject;
			if (i < Vars.clearLevel)
			{
				t.GetComponent<UISprite>().spriteName = "mode_board_" + StageType.type(i);
				makeStageLabel(t, i);
			}
			else if (i == lastLevel)
			{
				// The current stage's button carries the position marker 15 units above it. The
				// marker moves 30 units left when a friend icon shares the spot.
				t.GetComponent<UISprite>().spriteName = "mode_board_" + StageType.type(i);
				curPoint.transform.localPosition = t.localPosition + new Vector3(0, 15, 0);
				if (isSamePos)
				{
					curPoint.transform.localPosition = curPoint.transform.localPosition + new Vector3(-30, 0, 0);
				}
				curPointAni.transform.localPosition = t.localPosition;
				// A newly cleared level logs an analytics event, clears the flag so this runs
				// once, and animates the marker from the previous button. The button is enabled
				// and labelled when the animation ends.
				if (Vars.isNewLevel)
				{
					if (Vars.andoidManager.googleAnalytics != null)
					{
						Vars.andoidManager.googleAnalytics.LogEvent("Stage", "clear", Vars.clearLevel.ToString(), 1);
					}
					Vars.isNewLevel = false;
					StartCoroutine(curPointMove(t, i));
				}
				else
				{
					t.GetComponent<UIButtonMessage>().enabled = true;
					makeStageLabel(t, i);
				}
			}
			else
			{
				// Stages past the current one get a fixed board sprite and no click.
				// makeStageLabel returns early for them unless in test mode. The stage just below
				// the current one (i == clearLevel) also lands here and is switched back to its
				// type sprite and enabled.
				t.GetComponent<UISprite>().spriteName = "mode_board_5";
				makeStageLabel(t, i);
				t.GetComponent<UIButtonMessage>().enabled = false;
				if (i == lastLevel - 1)
				{
					t.GetComponent<UISprite>().spriteName = "mode_board_" + StageType.type(i);
					t.GetComponent<UIButtonMessage>().enabled = true;
				}
				if (Levels.testMode)
				{
					
					t.GetComponent<UIButtonMessage>().enabled = true;
				}
			}
			i++;
		}
	}
	/// <summary>
	/// Adds a number label under the button and one to three star sprites from getStars[i]. The
	/// stage number indexes getStars directly. Stages above the current one are skipped outside
	/// test mode.
	/// </summary>
	void makeStageLabel(Transform t, int i)
	{
		if (i > Vars.totalStage)
		{
			return;
		}
		int lastLevel = Vars.clearLevel + 1;
		if (lastLevel >= Vars.totalStage)
		{
			lastLevel = Vars.totalStage;
		}
	
		
		if (i > lastLevel && !Levels.testMode) return;

		GameObject go = new GameObject();
		go.name = "stageLabel";
		UILabel stageLabel = go.AddComponent<UILabel>();
		go.transform.parent = t.transform;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, -30, 0);
		stageLabel.trueTypeFont = label.trueTypeFont;
		stageLabel.fontSize = 30;
		stageLabel.fontStyle = FontStyle.BoldAndItalic;
		stageLabel.color = new Color(1, 1, 1);
		stageLabel.applyGradient = false;
		stageLabel.supportEncoding = false;
		stageLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		stageLabel.depth = 9;
		stageLabel.text = string.Empty + i;
		stageLabel.effectStyle = UILabel.Effect.Outline;
		stageLabel.effectDistance = new Vector2(1.5f, 1.5f);
		stageLabel.effectColor = new Color(0, 0, 0.3f);
		// One star is centred. Two stars are spread left and right. Three stars put the middle one
		// at depth 4 so it draws over the side stars at depth 3.
		if (Vars.getStars[i] > 0)
		{
			if (Vars.getStars[i] == 1)
			{
				makeStar(t, "star_level_2", new Vector3(0, 34, 0), 3);
			}
			if (Vars.getStars[i] == 2)
			{
				makeStar(t, "star_level_1", new Vector3(-11, 31, 0), 3);
				makeStar(t, "star_level_3", new Vector3(11, 31, 0), 3);
			}
			if (Vars.getStars[i] == 3)
			{
				makeStar(t, "star_level_1", new Vector3(-18, 29, 0), 3);
				makeStar(t, "star_level_3", new Vector3(17, 29, 0), 3);
				makeStar(t, "star_level_2", new Vector3(0, 34, 0), 4);
			}
		}
	}

	/// <summary>
	/// Builds a 24x22 star sprite from the shared atlas as a child of the button at the given local
	/// position and depth.
	/// </summary>
	private void makeStar(Transform t, string spriteName, Vector3 pos, int depth)
	{
		GameObject go = new GameObject();
		go.name = "star";
		UISprite star = go.AddComponent<UISprite>();
		go.transform.parent = t.transform;
		go.transform.localScale = new Vector3(1, 1, 1);
		star.atlas = atlas;
		star.spriteName = spriteName;
		star.width = 24;
		star.height = 22;
		star.depth = depth;
		star.transform.localPosition = pos;
	}

	/// <summary>
	/// Tweens the marker from the previous stage's button to this one over 1.5 s. The tween calls
	/// moveEnd on this object when it finishes.
	/// </summary>
	IEnumerator curPointMove(Transform t, int i)
	{
		curPointAni.transform.localPosition = t.localPosition;

		TweenPosition tp = curPoint.gameObject.AddComponent<TweenPosition>();
		tp.from = GameObject.Find("singleBtn" + (i - 1)).transform.localPosition + new Vector3(0, 15, 0);
		tp.to = t.localPosition + new Vector3(0, 15, 0);
		if (isSamePos)
		{
			tp.to = t.localPosition + new Vector3(-30, 15, 0);
		}
		tp.duration = 1.5f;
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "moveEnd";
		tp.enabled = true;
		// The wait matches the tween duration, so the button is enabled and labelled only once the
		// marker arrives.
		yield return new WaitForSeconds(1.5f);
		t.GetComponent<UISprite>().spriteName = "mode_board_" + StageType.type(i);
		t.GetComponent<UIButtonMessage>().enabled = true;
		makeStageLabel(t, i);
	}
	/// <summary>
	/// Runs checkRetry, which was deferred for a newly cleared level. At clearLevel 99 it also
	/// unlocks achievement 11 when a Google Play manager exists.
	/// </summary>
	void moveEnd()
	{
		checkRetry();
		if (Vars.clearLevel == 99)
		{
			if (Vars.gpgManager != null)
			{
				Vars.gpgManager.unlockAchievmnet(11, 1);
			}
		}
	}

	/// <summary>
	/// Refreshes the key and level labels every frame and handles Escape.
	/// </summary>
	void Update()
	{
		totalKey.text = Vars.key.ToString();

		catLevelTxt.text = "Lv." + Vars.catLevel.ToString();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape first closes any open popup. With none open, it toggles the exit panel, along
			// with its animation and banner ad.
			if (Vars.UI.isPopup)
			{
				Vars.UI.allPopUpHide();
				checkRetry();
			}
			else
			{
				if (exitView)
				{
					exitView = false;
					velrovo.gameObject.SendMessage("stopAni");
					closeExitPanel();
				}
				else
				{
					exitView = true;
					exitPanel.transform.localPosition = new Vector3(0, 0, 0);
					exitPanel.SendMessage("checkFreeGold");
					velrovo.gameObject.SendMessage("startAni");
					if (Vars.banner != null) Vars.banner.Show();
				}
			}
			if (GameObject.Find("Panel_players")) GameObject.Find("Panel_players").SendMessage("close");
		}

		// The reward button moves to x 320 * screenWid when achievementComplete has more than two
		// elements, and to 620 * screenWid otherwise.
		if (Vars.achievementComplete.Length > 2)
		{
			rewardBtn.transform.localPosition = new Vector3(320 * Vars.screenWid, 315, 0);
		}
		else
		{
			rewardBtn.transform.localPosition = new Vector3(620 * Vars.screenWid, 315, 0);
		}

		//----google login check
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && !isGooglePlayLogin)
		{
			isGooglePlayLogin = true;
			googlePlayLogin();
		}

		// hideTime counts down from 5 after the option menu opens, and each option button resets
		// it. At zero, openOptionMenu closes the menu and sets hideTime to 0, so the countdown
		// stops.
		if (hideTime > 0)
		{
			hideTime = hideTime - Time.deltaTime;
			if (hideTime <= 0)
			{
				openOptionMenu();
			}
		}

		// A dropped connection after login logs out locally and clears the player and friend
		// icons.
		if (isGooglePlayLogin && GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			googlePlayLogOut();
		}

		// viewRanking moves off 0 here, so friend icons are built once per loaded leaderboard
		// until something resets viewRanking.
		if (Vars.loadedLeaderBoard != null && Vars.viewRanking == 0)
		{
			Debug.Log("=========================   make friend point   ======================");
			Vars.viewRanking++;
			StartCoroutine(makeFriend());
		}
	}

	void closeExitPanel()
	{
		if (Vars.banner != null) Vars.banner.Hide();
		exitView = false;
		// The exit panel is hidden by moving it far off screen rather than deactivating it.
		exitPanel.transform.localPosition = new Vector3(5000, 0, 0);
	}

	void exitGame()
	{
		// Sends "sendAlarm" to the AndroidManager object before quitting.
		GameObject.Find("AndroidManager").SendMessage("sendAlarm");
		Application.Quit();
	}

	/// <summary>
	/// If a retry level is pending, this opens its stage panel directly and clears it. It also
	/// creates the banner on first use and keeps it hidden, and preloads an interstitial. The
	/// interstitial shows once playTime reaches 4 and clearLevel is at least 11, and then playTime
	/// resets.
	/// </summary>
	void checkRetry()
	{
		if (Vars.retryLevel != 0)
		{
			singleGame(GameObject.Find("singleBtn" + Vars.retryLevel));
			Vars.retryLevel = 0;
		}

		if (Vars.banner == null)
		{
			Vars.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.MEDIUM_RECTANGLE);
		}
		if (Vars.banner != null) Vars.banner.Hide();
		if (!Vars.IsInterstisialsAdReady) SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();

		if (Vars.playTime >= 4 && Vars.IsInterstisialsAdReady && Vars.clearLevel >= 11)
		{
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			Vars.playTime = 0;
		}
	}

	/// <summary>
	/// Needs a button named "singleBtn" + number. With no hearts left it opens the heart shop
	/// instead and returns.
	/// </summary>
	void singleGame(GameObject btn)
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}

		if (Vars.myHeart == 0)
		{
			Vars.UI.buyHeartPanel();
			return;
		}
		// "singleBtn" is 9 characters, so "singleBtn12" gives Substring(9, 2) = "12" and curStage
		// becomes 12.
		Vars.curStage = int.Parse(btn.name.Substring(9, btn.name.Length - 9));

		// The level loads before selectStagePanel receives setStage, and only then does the panel
		// slide in.
		Singleton<Levels>.Instance.Load();
		selectStagePanel.SendMessage("setStage");

		selectStagePanel.transform.localPosition = new Vector3(0, 0, 0);
	}


	void openMapTool()
	{
		Application.LoadLevel("mapTool");
	}

	void itemShop()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		shopPanel.transform.localPosition = new Vector3(0, 0, 0);
		shopPanel.SendMessage("init");
	}

	void openItemShop()
	{
		Vars.UI.buyItem();
	}



	void openRoullet()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}

		Vars.UI.popupShow(roulletPanel, new Vector3(0, 0, 0));
		// Opening the roulette, book or key shop raises playTime, which sets the interstitial
		// interval used in checkRetry.
		Vars.playTime++;

		roulletPanel.SendMessage("init");
	}

	void openReward()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}

		Vars.UI.popupShow(rewardPanel, new Vector3(0, 0, 0));
		rewardPanel.SendMessage("init");
	}

	void openDongeon()
	{
		// The dungeon flag is set before the scene load so the Dungeon scene can read it from
		// Vars.
		Vars.dungeon = true;
		Application.LoadLevel("Dungeon");
	}

	void optionClick(GameObject btn)
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		// A friend list popup that is open is closed first.
		if(isMakeBigIcon) GameObject.Find("Panel_players").SendMessage("close");
		btn.animation.Play("BTN_ANIM");
		BtnsBg.SetActive(true);
		openOptionMenu();
	}
	public GameObject[] optionMenus;
	public GameObject Btns;
	public GameObject BtnsBg;
	/// <summary>
	/// isOpened is the option menu's open state, and hideTime is its seconds left before it closes
	/// automatically.
	/// </summary>
	bool isOpened;
	float hideTime;
	/// <summary>
	/// Toggles the option menu. Opening lays out the item positions and starts the 5-second close
	/// timer. Closing zeroes the timer.
	/// </summary>
	private void openOptionMenu()
	{
		if (isOpened)
		{
			hideTime = 0;
			Btns.animation.Play("OPTION_CLOSE");
			BtnsBg.animation.Play("OPTION_BG_CLOSE");
			isOpened = false;
		}
		else
		{
			hideTime = 5;
			// Signed in, the cloud button shows and five items spread around the arc. Signed out,
			// three items use the arc and the items at index 3 and 4 sit at the origin.
			if (isGooglePlayLogin)
			{
				cloudBtn.SetActive(true);
				optionMenus[0].transform.localPosition = new Vector3(87, 329, 0);
				optionMenus[1].transform.localPosition = new Vector3(199, 285, 0);
				optionMenus[2].transform.localPosition = new Vector3(0, 0, 0);
				optionMenus[3].transform.localPosition = new Vector3(285, 199, 0);
				optionMenus[4].transform.localPosition = new Vector3(329, 87, 0);
			}
			else
			{
				cloudBtn.SetActive(false);
				optionMenus[0].transform.localPosition = new Vector3(87, 329, 0);
				optionMenus[1].transform.localPosition = new Vector3(245, 245, 0);
				optionMenus[2].transform.localPosition = new Vector3(329, 87, 0);
				optionMenus[3].transform.localPosition = new Vector3(0, 0, 0);
				optionMenus[4].transform.localPosition = new Vector3(0, 0, 0);
			}
			isOpened = true;
			Btns.animation.Play("OPTION_OPEN");
			BtnsBg.animation.Play("OPTION_BG_OPEN");
		}
	}
	void addTween(GameObject obj, Vector3 to)
	{
		// Any existing TweenPosition is destroyed first, so the new tween starts from the current
		// position.
		Destroy(obj.GetComponent<TweenPosition>());
		TweenPosition tp = obj.AddComponent<TweenPosition>();
		tp.from = obj.transform.localPosition;
		tp.to = to;
		tp.duration = 0.2f;
		tp.enabled = true;
	}
	void openOption(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		// Every option button resets hideTime to 5, so the menu stays open for 5 seconds after the
		// last tap.
		hideTime = 5;
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(optionPanel, new Vector3(0, 0, 0));
		optionPanel.SendMessage("init");
	}

	void googlePlay(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		hideTime = 5;
		Vars.gpgManager.ConncetButtonPress();
	}

	bool isGooglePlayLogin;
	/// <summary>
	/// If the menu is open, this re-lays it out for the signed-in layout. It saves "connected" so
	/// Start logs in again next session, unlocks achievement 17 and loads the player's own marker
	/// icon.
	/// </summary>
	private void googlePlayLogin()
	{
		if (isOpened)
		{
			cloudBtn.SetActive(true);
			optionMenus[0].transform.localPosition = new Vector3(87, 329, 0);
			optionMenus[1].transform.localPosition = new Vector3(199, 285, 0);
			optionMenus[2].transform.localPosition = new Vector3(0, 0, 0);
			optionMenus[3].transform.localPosition = new Vector3(285, 199, 0);
			optionMenus[4].transform.localPosition = new Vector3(329, 87, 0);
		}
		isGooglePlayLogin = true;
		Vars.googlePlayAuth = "connected";
		PlayerPrefs.SetString("googlePlayAuth", Vars.googlePlayAuth);
		if (Vars.gpgManager != null)
		{
			Vars.gpgManager.unlockAchievmnet(17, 1);
		}
		StartCoroutine(makeMyIcon());

	}
	/// <summary>
	/// Undoes googlePlayLogin: clears the saved auth, re-lays out an open menu for signed-out, and
	/// removes the player's and friends' icons.
	/// </summary>
	private void googlePlayLogOut()
	{
		cloudBtn.SetActive(false);

		if (isOpened)
		{
			optionMenus[0].transform.localPosition = new Vector3(87, 329, 0);
			optionMenus[1].transform.localPosition = new Vector3(245, 245, 0);
			optionMenus[2].transform.localPosition = new Vector3(329, 87, 0);
			optionMenus[3].transform.localPosition = new Vector3(0, 0, 0);
			optionMenus[4].transform.localPosition = new Vector3(0, 0, 0);
		}
		Vars.googlePlayAuth = string.Empty;
		PlayerPrefs.SetString("googlePlayAuth", Vars.googlePlayAuth);
		isGooglePlayLogin = false;
		removeMyIcon();
		removeFriendIcon();

	}

	void moreGames(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		hideTime = 5;
		Vars.gpgManager.openMoreGames();
	}

	void leaderBoard(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		hideTime = 5;
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			Vars.gpgManager.showLeaderBoard();
		}
	}

	void achivement(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		hideTime = 5;
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			Vars.gpgManager.showAchievementsUI();
		}
	}

	void openBook()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(bookPanel, new Vector3(0, 0, 0));
		Vars.playTime++;
		bookPanel.SendMessage("init");
	}
	void openKeyShop()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}

		Vars.UI.popupShow(keyShopPanel, new Vector3(0, 0, 0));
		Vars.playTime++;
		keyShopPanel.SendMessage("init");
	}

	void openLevelUp(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(levelUpPanel, new Vector3(0, 0, 0));
		levelUpPanel.SendMessage("init");
	}

	void facebookLogin()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
	}

	void gotoBattle()
	{
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		// Battle mode needs a live connection. Without one, this starts the connect flow instead.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			Application.LoadLevel("multyPlayScene");
		}
		else
		{
			Vars.gpgManager.ConncetButtonPress();
		}
	}

	void cloudSaveOpen(GameObject btn)
	{
		btn.animation.Play("BTN_ANIM");
		if (Vars.sound == 1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
		Vars.UI.popupShow(savePanel, new Vector3(0, 0, 0));
	}

	/// <summary>
	/// Parks every panel at its off-screen position and resets several of them through their init
	/// or close messages.
	/// </summary>
	void hideAllPanel()
	{
		selectStagePanel.transform.localPosition = new Vector3(1000, 0, 0);
		shopPanel.transform.localPosition = new Vector3(-1000, -1500, 0);
		roulletPanel.transform.localPosition = new Vector3(0, -15000, 0);
		optionPanel.transform.localPosition = new Vector3(1000, -1500, 0);
		optionPanel.SendMessage("init");
		bookPanel.transform.localPosition = new Vector3(-1200, 0, 0);
		levelUpPanel.transform.localPosition = new Vector3(-2000, 0, 0);
		levelUpPanel.SendMessage("closeNotEnoughSkullPanel");
		keyShopPanel.transform.localPosition = new Vector3(-2000, 1500, 0);
		keyShopPanel.SendMessage("init");
		rewardPanel.transform.localPosition = new Vector3(1000, 1500, 0);
		savePanel.transform.localPosition = new Vector3(1000, -3000, 0);
		savePanel.SendMessage("init");
	}

	/// <summary>
	/// Fills the marker's name, frame and texture for the signed-in player. With an icon URL, the
	/// image is downloaded and applied when the request finishes.
	/// </summary>
	IEnumerator makeMyIcon()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayerTemplate playerMe = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(SA_Singleton<GooglePlayManager>.instance.player.playerId);
			if (playerMe != null)
			{
				if (playerMe.hasIconImage)
				{
					curPoint.transform.FindChild("name").GetComponent<UILabel>().trueTypeFont = Vars.andoidManager.checkCharTexture(playerMe.name);
					curPoint.transform.FindChild("name").GetComponent<UILabel>().text = playerMe.name;
					curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = true;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);

					WWW www = new WWW(playerMe.iconImageUrl);
					yield return www;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = www.texture;
				}
				else
				{
					curPoint.transform.FindChild("name").GetComponent<UILabel>().text = playerMe.name;
					curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = true;
					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
					// Without an icon URL, a built-in texture is picked from the last six
					// characters of the player id, which must be digits, taken modulo 23. An id
					// ending "000050" gives 50 % 23 = 4, so texture[4]. The texture array of the
					// object named MenuManager must hold at least 23 entries.
					int idx = int.Parse(SA_Singleton<GooglePlayManager>.instance.player.playerId.Substring(SA_Singleton<GooglePlayManager>.instance.player.playerId.Length - 6, 6)) % 23;

					curPoint.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = GameObject.Find("MenuManager").GetComponent<MenuManager>().texture[idx];
				}
			}
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
	}

	void removeMyIcon()
	{
		curPoint.transform.FindChild("name").GetComponent<UILabel>().text = string.Empty;
		curPoint.transform.FindChild("frame").GetComponent<UISprite>().enabled = false;
		curPoint.transform.FindChild("Texture").GetComponent<UITexture>().color = new Color(0, 0, 0, 0);
	}

	/// <summary>
	/// Destroys icons named FriendIcon_0 through FriendIcon_totalStage and clears the count and the
	/// player list used by makeBigIconList.
	/// </summary>
	void removeFriendIcon()
	{
		for (int i = 0; i <= Vars.totalStage; i++)
		{
			if (GameObject.Find("FriendIcon_" + i))
			{
				Destroy(GameObject.Find("FriendIcon_" + i));
			}
		}
		friendCount = 0;
		mapPlayers.Clear();
	}

	public Texture2D[] texture;
	public GameObject friendPrefab;
	int friendCount;
	bool isSamePos;
	/// <summary>
	/// Holds every leaderboard entry placed on the map, including the local player, for
	/// makeBigIconList.
	/// </summary>
	List<GPScore> mapPlayers = new List<GPScore>();
	/// <summary>
	/// Holds up to 30 friend icons for collider culling in getCollInScreen.
	/// </summary>
	GameObject[] friendList = new GameObject[30];
	/// <summary>
	/// Places one friend icon per stage from the global all-time leaderboard, where a score is a
	/// stage number. Extra players on a stage update that stage's existing icon. Scores above
	/// totalStage are ignored.
	/// </summary>
	IEnumerator makeFriend()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			removeFriendIcon();
			int[] addCheck = new int[Vars.totalStage + 1];
			for (int i = 0; i < Vars.totalStage + 1; i++)
			{
				addCheck[i] = 0;
			}
			int lastLevel = Vars.clearLevel + 1;
			if (lastLevel > Vars.totalStage)
			{
				lastLevel = Vars.totalStage;
			}
			// addCheck counts icons per stage. The slot at lastLevel-1 starts at 1, so a friend
			// placed there gets depth 2 or more.
			addCheck[lastLevel - 1] = 1;

			GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;
			GPCollectionType displayCollection = GPCollectionType.GLOBAL;
			List<GPScore> scores = Vars.loadedLeaderBoard.GetScoresList(displayTime, displayCollection);
			friendList = new GameObject[30];
			int friendNum = 0;
			for (int i = 0; i < scores.Count; i++)
			{
				GPScore score = scores[i];
				if (score != null && score.score <= Vars.totalStage)
				{
					mapPlayers.Add(score);

					// The local player is kept in mapPlayers but gets no icon.
					if (score.playerId != SA_Singleton<GooglePlayManager>.instance.player.playerId)
					{
						GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(score.playerId);
						if (!GameObject.Find("FriendIcon_" + score.score.ToString()))
						{
							GameObject go = Instantiate(friendPrefab, curPoint.transform.localPosition, Quaternion.identity) as GameObject;
							go.name = "FriendIcon_" + score.score.ToString();
							// Gives the icon the table entry at the index equal to the score,
							// shifted by -1 on each axis, with the same +2100 y offset used for
							// buttons.
							go.GetComponent<FriendIcon>().setIcon(int.Parse(score.score.ToString()), new Vector3(btnPosX[score.score] - 1, btnPosY[score.score] - 1 + 2100, 0));

							addCheck[score.score]++;
							if (addCheck[score.score] > 1)
							{
								go.GetComponent<FriendIcon>().setDepth(addCheck[score.score]);
							}
							go.GetComponent<FriendIcon>().setPlayer(player, score.playerId, score.score);
							// A friend on the player's clear level pushes the marker 30 left and
							// sets isSamePos, so later makeMap and curPointMove calls keep that
							// offset.
							if (Vars.clearLevel == score.score)
							{
								curPoint.transform.localPosition = curPoint.transform.localPosition + new Vector3(-30, 0, 0);
								isSamePos = true;
								go.GetComponent<FriendIcon>().setReposition();
							}
							// Icons past the 30th are still created but are left out of collider
							// culling.
							if (friendNum < 30)
							{
								friendList[friendNum] = go;
								friendNum++;
							}
						}
						else
						{
							GameObject go = GameObject.Find("FriendIcon_" + score.score.ToString());
							go.GetComponent<FriendIcon>().setPlayer(player, score.playerId, score.score);
						}

						friendCount++;
					}
				}
			}
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
	}

	bool isMakeBigIcon;

	/// <summary>
	/// Closes the option menu if it is open, then fills the players panel with every other player
	/// whose score equals stageNum.
	/// </summary>
	void makeBigIconList(long stageNum)
	{
		isMakeBigIcon = true;
		if (isOpened)
		{
			hideTime = 0;
			Btns.animation.Play("OPTION_CLOSE");
			BtnsBg.animation.Play("OPTION_BG_CLOSE");
			isOpened = false;
		}
		GameObject.Find("Panel_players").SendMessage("init");
		for (int i = 0; i < mapPlayers.Count; i++)
		{
			if (mapPlayers[i].score == stageNum)
			{
				if (mapPlayers[i].playerId != SA_Singleton<GooglePlayManager>.instance.player.playerId)
				{
					GameObject.Find("Panel_players").SendMessage("addFriend", mapPlayers[i], SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	void closeBigIcon()
	{
		isMakeBigIcon = false;
	}
	void cloudSave()
	{
		Vars.gpgManager.CreateNewSnapshot();
	}
	void cloudLoad()
	{
		Vars.gpgManager.LoadSavedGames();
	}

	/// <summary>
	/// Resets dungeon progress in Vars and PlayerPrefs and sets dungeonEnable to 0, which makes
	/// dungeonTimeCheck count toward the next day's mark.
	/// </summary>
	private void dungeonDataReset()
	{
		Vars.dungeon = false;
		Vars.dungeonStage = 1;
		PlayerPrefs.SetInt("dungeonStage", Vars.dungeonStage);
		Vars.totalDungeonStar = 0;
		string dungeonStar = string.Empty;
		string dungeonScore = string.Empty;
		for (int i = 0; i < Vars.getDungeonStars.Length; i++)
		{
			// Each entry is written as "0," with a trailing comma, the same list format Start
			// parses for "getStar".
			dungeonStar = dungeonStar + "0,";
			dungeonScore = dungeonScore + "0,";
			Vars.getDungeonStars[i] = 0;
			Vars.getDungeonScores[i] = 0;
		}
		PlayerPrefs.SetString("getDungeonStar", dungeonStar);
		PlayerPrefs.SetString("getDungeonScore", dungeonScore);
		Vars.bossHp = 0;
		Vars.dungeonEnable = 0;
		PlayerPrefs.SetInt("dungeonEnable", Vars.dungeonEnable);
	}
}
