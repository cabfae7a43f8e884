/*
 * Runs one level of a bubble-shooting game. It builds a hexagonal grid of bubbles from level data,
 * turns pointer input into an aim angle, moves the fired bubble each physics step, snaps it into a
 * cell, and then resolves matches, falling bubbles and the end of the level. A shot flows from
 * Update through StartFire to FixedUpdate and IsFinalParkingIndex, then through
 * ParkBubbleBeforeBling or ParkBubble into OnChain or OnUnlink; their RemoveBubbles coroutine
 * loads the next shooter and calls WinOrLose. These steps share the BubbleGrid, the shooter and
 * next bubbles, _boundRect, _fired and thornCount. Start must run first, since it fetches the grid
 * and loads the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleManager : MonoBehaviour
{
	/// <summary>
	/// Chooses how RemoveBubbles treats each listed bubble and what follows the list. A chain
	/// removal destroys matched bubbles and then calls OnUnlink to drop whatever lost its hold. An
	/// unlink removal lets bubbles fall, then loads the next shooter and checks for the end of the
	/// level.
	/// </summary>
	enum RemoveType
	{
		ChainRemoval, 
		UnlinkRemoval, 
	}

	public UISprite bg;
	public UIAtlas bgAtlas;
	public UIAtlas dungeonAtlas;
	public GameObject ball;
	public GameObject effect;
	public GameObject effect_ice;
	public GameObject effect_bomb;
	public GameObject effect_boom;
	public GameObject effect_change;
	public GameObject effect_TimeLeft;
	public CannonScript cannon;
	public GameObject fireball;
	public GameObject thunder;
	public GameObject rainbow;
	public GameObject thunderEffect;
	public GameObject bug;
	public GameObject compressor;
	/// <summary>
	/// Counts how many times shakePanel has lowered the top of the board in this level;
	/// LoadNextLevel sets it back to zero.
	/// </summary>
	int _compressorLevel = 0;
	public GameObject bubblePanel;
	public GameObject bubblePanel_large;
	public GameObject Panel_ItemScript;
	public int timeBeforeNewRoot = 5;
	/// <summary>
	/// Counts ParkBubble calls since the board last dropped. On levels with no mission, shakePanel
	/// lowers the board and resets this count once it exceeds timeBeforeNewRoot, so with the
	/// default of 5 the drop happens when the count reaches 6.
	/// </summary>
	int _newRoot;

	/// <summary>
	/// Holds the placed bubbles by row and column. Every placement and removal in this class goes
	/// through it, and its Count minus thornCount decides whether the board is cleared.
	/// </summary>
	BubbleGrid _grid;
	/// <summary>
	/// Holds the bubble in the cannon, and the one in flight once _fired is set. After that bubble
	/// parks it stays referenced here until LoadShooterBubble replaces it. Because it is then no
	/// longer at GetShooterPosition, StartFire refuses to fire in the meantime.
	/// </summary>
	Bubble _shooter;
	/// <summary>
	/// Holds the preview bubble. LoadShooterBubble gives its type to the new shooter, destroys it
	/// and makes a fresh one, which may be a bomb when the cat gauge fills.
	/// </summary>
	Bubble _next;
	/// <summary>
	/// True from StartFire until the shot is resolved; while it is set, Update ignores pointer
	/// input and StartFire returns at once.
	/// </summary>
	bool _fired;
	/// <summary>
	/// Playfield rectangle used by every index-to-position conversion. Moving its top and bottom
	/// together, as arrangeBubble does, shifts the whole board; shakePanel moves only the top.
	/// </summary>
	LBRect _boundRect;
	/// <summary>
	/// Number of bubbles in the grid that need not be cleared to win. GetOneBubbleAtPosition and
	/// makeSlime raise it for thorn, slime, rock and random bubbles, and each path that removes
	/// such a bubble lowers it. The win test in WinOrLose depends on these staying paired.
	/// </summary>
	int thornCount;

	public float collisionEpsilon = 0.45f;

	/// <summary>
	/// Direction of the shot as a unit vector, set from _shootingAngle in StartFire.
	/// IsFinalParkingIndex flips _dx at the side walls, and FixedUpdate stores the result so a
	/// bounce lasts.
	/// </summary>
	float _dx;
	float _dy;

	/// <summary>
	/// Aim in degrees from the positive x axis, where 90 is straight up; HandleTouchMoved keeps it
	/// between G.shootingMinAngle and 180 minus that value.
	/// </summary>
	float _shootingAngle = 90f;
	/// <summary>
	/// Breadth-first search marks shared by GetChain and GetUnlinked; each clears them with
	/// ClearVisitedList before searching.
	/// </summary>
	bool[,] _visited;
	public UISprite rect;
	/// <summary>
	/// Tracks the lowest remaining bubble. bubblArrangeCheck reads the row from its name to scroll
	/// the board, LoadShooterBubble and GetUnlinked move it to a deeper bubble, and WinOrLose ends
	/// the game when it sinks too low.
	/// </summary>
	Bubble lastBubble;
	public UILabel label;

	/// <summary>
	/// Seconds left in the combo window. OnChain sets it to 2.5 for each match of three or more,
	/// and when Update runs it down to zero it resets Vars.linkedScore to 100.
	/// </summary>
	float comboTime;
	/// <summary>
	/// Counts shooters loaded since the last bomb. When it reaches getCatAction() the next bubble
	/// becomes a bomb and the count goes back to zero; one short of that, the bomb preview is
	/// shown.
	/// </summary>
	int catAction = 0;

	UISprite catGuage;
	/// <summary>
	/// Counts skull bubbles scored in this level; the count is shown on skullLabel and added to
	/// Vars.skull on a win.
	/// </summary>
	int getSkull = 0;
	public UILabel skullLabel;
	public GameObject nextTimeBomb;

	public GameObject TimeMoveAni;

	/// <summary>
	/// When true, Awake loads a language table from resources and Start overrides the stage, level
	/// and currency values.
	/// </summary>
	bool testMode = false;
	/// <summary>
	/// Set by bubblArrangeCheck after its first scroll. After that, both mission and non-mission
	/// levels move the board only downward.
	/// </summary>
	bool isFirst = false;
	public GameObject bugImg;
	public GameObject parent;
	public UILabel comboTxt;
	public GameObject winPanel;
	public GameObject losePanel;
	/// <summary>
	/// Set by winCallback and loseCallback. It stops FixedUpdate, most of Update and
	/// LoadShooterBubble, and makes later end callbacks return; resetGameEnd clears it when the
	/// player continues.
	/// </summary>
	bool gameEnd;
	/// <summary>
	/// When winCallback sets this, backToMenu shows the review prompt instead of loading a menu
	/// scene.
	/// </summary>
	bool getReview;

	public static string FB_friend = string.Empty;

	/// <summary>
	/// Number of shooters between bombs; it sets how full the cat gauge is and when the next bubble
	/// becomes a bomb.
	/// </summary>
	int getCatAction()
	{
		return Vars.catChangeCount;
	}

	void checkSize()
	{
		// Vars.screenWid is computed once and kept across scenes as the target ratio 5/3 divided
		// by the screen's height-to-width ratio. A 1080 by 1920 screen gives 1.6667 / 1.7778 =
		// 0.9375, and a 1536 by 2048 screen gives 1.6667 / 1.3333 = 1.25. Start and
		// HandleTouchMoved use this value to size the layout.
		if(Vars.screenWid == 0)
		{
			float targetRatioW = 5f/3f;
			float targetRatioH = 1f;
			float targetRatio = targetRatioW/targetRatioH;
			
			float screenRatio = (float)Screen.height/(float)Screen.width;
			
			Vars.screenWid = targetRatio/screenRatio;
		}
		
		// The back button's x offset is scaled by the same factor, and its z is set to -23.
		GameObject back = GameObject.Find ("btn_back");
		back.transform.localPosition = new Vector3(back.transform.localPosition.x * Vars.screenWid, back.transform.localPosition.y, -23f);
	}

	void Awake()
	{
		checkSize ();
		
		// Runs only in test mode. It fills Ranguage.rang from a resource text made of key:value
		// lines. Reading stops at the end or at the first line without a colon. A value that
		// contains a colon keeps only the part before that colon, and a repeated key makes
		// Dictionary.Add throw.
		if(testMode)
		{
			Levels.testMode = true;
			Vars.curStage = 1;
			Ranguage.rang = new Dictionary<string, string> ();
			
			string path = "Lang/KO";
			
			TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			if(textAsset == null)
			{
				return;
			}
			
			using(FastStringReader stringReader = new FastStringReader(textAsset.text)){
				
				bool dataEnd = false;
				while (! dataEnd) {
					string readLine = stringReader.ReadLine ();
					
					if (readLine == null) {
						dataEnd = true; 
						stringReader.Close ();
						break;
					}
					
					string[] strs = readLine.Split (new char[]{':'});
					if (strs.Length < 2) {
						dataEnd = true; 
						stringReader.Close (); 
						break;
					}
					
					Ranguage.rang.Add (strs [0], strs [1]);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads saved currency, item counts, the heart charge time, and per-stage stars and scores
	/// from PlayerPrefs; stars and scores are stored as comma-separated strings.
	/// </summary>
	void getVars()
	{
		Vars.myGold = PlayerPrefs.GetInt ("myGold");
		Vars.myItem_0 = PlayerPrefs.GetInt ("myItem_0");
		Vars.myItem_1 = PlayerPrefs.GetInt ("myItem_1");
		Vars.myItem_2 = PlayerPrefs.GetInt ("myItem_2");
		Vars.myItem_3 = PlayerPrefs.GetInt ("myItem_3");
		Vars.lastHeartChargeTime = PlayerPrefs.GetInt ("lastHeartChargeTime");
		Vars.myItem_0_lock = PlayerPrefs.GetInt ("myItem_0_lock");
		Vars.myItem_1_lock = PlayerPrefs.GetInt ("myItem_1_lock");
		Vars.myItem_2_lock = PlayerPrefs.GetInt ("myItem_2_lock");
		Vars.myItem_3_lock = PlayerPrefs.GetInt ("myItem_3_lock");
		
		string getValue = PlayerPrefs.GetString ("getStar");
		if (getValue == string.Empty) 
		{
			for (int i = 0; i < Vars.getStars.Length; i++)
				Vars.getStars[i] = 0;
		}
		else
		{
			Vars.totalStar = 0;
			string[] stars = getValue.Split(new char[]{','});
			for (int i = 0; i < Vars.getStars.Length; i++)
			{
				// Only pieces before the last one are read, so a trailing comma is expected.
				// "3,2,1," splits into four pieces: the first three fill getStars[0..2] and
				// totalStar becomes 6, while later slots keep their old values.
				if(i < stars.Length-1)
				{
					Vars.getStars[i] = int.Parse(stars[i]);
					Vars.totalStar += int.Parse(stars[i]);
				}
			}
		}
		
		string getScores = PlayerPrefs.GetString ("scores");
		if (getScores == string.Empty) 
		{
			for (int i = 0; i < Vars.getScores.Length; i++)
				Vars.getScores[i] = 0;
		}
		else
		{
			// Unlike the stars, every slot of getScores is parsed, so the saved string needs at
			// least that many numeric entries or the index or int.Parse will throw.
			string[] scores = getScores.Split(new char[]{','});
			for (int i = 0; i < Vars.getScores.Length; i++)
			{
				Vars.getScores[i] = int.Parse(scores[i]);
			}
		}
	}

	/// <summary>
	/// Sets up the scene and then loads the level. The order matters because LoadNextLevel needs
	/// _grid and the cat gauge sprite, both fetched here. It ends with Vars.pause set; in this
	/// class, itemUseConfirm and resetGameEnd are what clear it.
	/// </summary>
	void Start()
	{
		if(Levels.testMode)
		{
			GameObject.Find ("Sprite_mapBtn").transform.localPosition = new Vector3(-71f, -500f, -23f);
		}
		else
		{
			GameObject.Find ("Sprite_mapBtn").transform.localPosition = new Vector3(-71f, -1500f, -23f);
		}
		
		// Picks the background by stage. Stages below 23 use background_1 raised by 25. Stages
		// 23-55, 56-74, 75-93, 94-113 and 114-169 take backgrounds 2 to 6. Stages 170-210 and
		// 211-299 switch to bgAtlas for 7 and 8, and stage 300 or above keeps the prefab's sprite.
		// Stage 60, for example, gets background_3.
		if(Vars.curStage < 23) 
		{
			bg.spriteName = "background_1";
			bg.transform.localPosition += new Vector3(0f, 25f, 0f);
		}
		else if(Vars.curStage < 56) bg.spriteName = "background_2";
		else if(Vars.curStage < 75) bg.spriteName = "background_3";
		else if(Vars.curStage < 94) bg.spriteName = "background_4";
		else if(Vars.curStage < 114) bg.spriteName = "background_5";
		else if(Vars.curStage < 170) bg.spriteName = "background_6";
		else if(Vars.curStage < 211) 
		{
			bg.atlas = bgAtlas;
			bg.spriteName = "background_7";
		}
		else if(Vars.curStage < 300) 
		{
			bg.atlas = bgAtlas;
			bg.spriteName = "background_8";
		}

		// Dungeon levels override whatever background was chosen above.
		if(Vars.dungeon) 
		{
			bg.atlas = dungeonAtlas;
			bg.spriteName = "background_dun";
		}

		// Only screens whose screenWid is between 1 and 1.4 get a larger background, scaled by 1.2
		// times the factor; 1.25 gives a scale of 1.5.
		if(Vars.screenWid > 1f && Vars.screenWid < 1.4f)
		{
			bg.transform.localScale = new Vector3(Vars.screenWid * 1.2f, Vars.screenWid * 1.2f, 0);
		}

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) 
		{
			if(Vars.gpgManager != null) Vars.gpgManager.LoadScore();
			Vars.viewRanking = 0;
		}

		// Creates the Billing and GPGManager objects only when no object of that name exists, so
		// reloading this scene does not add a second one.
		if(!GameObject.Find ("Billing"))
		{
			GameObject obj = new GameObject();
			obj.AddComponent<Billing>();
			obj.name = "Billing";
		}
		
		if(!GameObject.Find ("GPGManager"))
		{
			GameObject obj = new GameObject();
			obj.AddComponent<GPGManager>();
			obj.name = "GPGManager";
		}
		
		Vars.removeBubble = 0;
		Vars.playTime++;
		GameEndObjAtTime.enabled = false;
		GameEndObjLabel.enabled = false;
		Vars.lineOut = false;
		Vars.isContinueNotGold = false;
		Vars.gameEnd_boom = false;
		catGuage = GameObject.Find ("CatGuageBar").GetComponent<UISprite> ();
		// catAction is 0 here, so the gauge starts empty; LoadShooterBubble recomputes the width
		// as a percentage.
		catGuage.width = (int)(((float)catAction / (float)getCatAction() )/100);
		Singleton<AudioManager>.Instance.PlayMusic (Vars.snd.getSnd ("bgm_play"), 0.5f);
		
		GameObject.Find ("Panel_UI").SendMessage ("hideTop");
		
		Vars.clearLevel = PlayerPrefs.GetInt ("clearLevel");
		// Test mode forces these values before the bomb preview sprite is chosen again just below
		// with the same catLevel rules.
		if(testMode == true)
		{
			Vars.clearLevel = 100; // 전체레벨
			Vars.curStage = 23;  // 스테이지 숫자
			Vars.country = 5;
			Vars.catLevel = 17;
			Vars.myGold = 100;
			Vars.dungeon = false;
			
			if(Vars.catLevel >= 20) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_45";
			else if(Vars.catLevel >= 15) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_44";
			else if(Vars.catLevel >= 10) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_43";
			else if(Vars.catLevel >= 5) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_42";
			else nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_41";
			
			nextTimeBomb.SetActive (false);
			Levels.testMode = true;
		}
		
		// Picks the preview sprite for the bomb the cat gauge will produce, by catLevel thresholds
		// of 20, 15, 10 and 5, with anything lower getting the smallest; catLevel 12 picks
		// bubble_43. The preview stays hidden until the gauge is one shooter from full.
		if(Vars.catLevel >= 20) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_45";
		else if(Vars.catLevel >= 15) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_44";
		else if(Vars.catLevel >= 10) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_43";
		else if(Vars.catLevel >= 5) nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_42";
		else nextTimeBomb.GetComponent<UISprite> ().spriteName = "bubble_41";
		
		nextTimeBomb.SetActive (false);
		GameObject.Find ("Label_MyLevel").GetComponent<UILabel> ().text = Vars.curStage + "";
		Vars.score = 0;
		
		_grid = GetComponent<BubbleGrid>();
		_visited = new bool[G.rows + 20, G.cols];
		
		LoadNextLevel ();
		itemCheck ();
		Vars.pause = true;
		
		Panel_ItemScript.SetActive (false);
	}

	public UILabel GameEndObjLabel;
	int GameEndAddScroe = 0;
	bool isBuyItem = false;
	bool isGuide = false;
	bool useItem = false;
	int useItemNum = 0;
	GameObject useItemObj;
	Bubble.Type beforeUseItemType;
	bool continueBuyGold = false; //계속하기 후 골드 충전을 선택할 수 있는 상태인지 여부

	void setHandPosition (int step)
	{
		if(step == 0)
		{
			if(GameObject.Find ("tutorial_hand"))
			{
				GameObject.Find ("tutorial_hand").transform.localPosition = new Vector3(-317, -156, 0);
			}
			
			_shooter.type = Bubble.Type.Color2;
			_shooter.setImg ((int)_shooter.type);
		}
		
		if(step == 1) GameObject.Find ("tutorial_hand").transform.localPosition = new Vector3(245, -111, 0);
		if(step == 2) GameObject.Find ("tutorial_hand").transform.localPosition = new Vector3(37, 45, 0);
		if(step == 3) GameObject.Find ("tutorial_hand").transform.localPosition = new Vector3(277, -57, 0);
		
		useItem = false;
	}

	public UISprite GameEndObjAtTime;
	int GameEndObjAtTimeImgNum = 1;
	/// <summary>
	/// Replaces the current board with the level for Vars.curStage; dungeon levels are stored 800
	/// higher, so dungeon stage 5 loads level 805. The old shooter and next bubble are destroyed
	/// first so the next load starts fresh. Every nonzero cell becomes a hidden bubble named
	/// Ball_row_col, the form that bubblArrangeCheck, fireRemove, fillNull and makeSlime parse
	/// back.
	/// </summary>
	public void LoadNextLevel()
	{
		if (_next != null)
		{
			Destroy(_next.gameObject);
			_next = null;
		}
		
		if (_shooter != null)
		{
			Destroy(_shooter.gameObject);
			_shooter = null;
		}
		
		int levelNumber = Vars.curStage;
		if(Vars.dungeon) levelNumber += 800;
		LevelData level = Singleton<Levels>.Instance.GetLevel(levelNumber);
		
		_grid.Reset();
		
		GameObject.Find ("Panel_UI_Top").SendMessage ("setStarPoint");
		GameObject.Find ("Panel_Mission").SendMessage ("setMission");

		
		_newRoot = 0;
		
		//new 버블생성범위
		float h = Mathf.Sqrt(3f) * G.lastLine * G.radius + 2f * G.radius;
		// h covers G.lastLine row steps of sqrt(3) * G.radius, the spacing between rows of
		// touching circles in a hexagonal grid, plus one bubble diameter.
		_boundRect = new LBRect(-365, -268f, 730, h);
		
		// Sizes the rect sprite to the board rectangle; arrangeBubble repeats these three lines
		// after each shift.
		rect.width = 740;
		rect.height = (int)(_boundRect.top - _boundRect.bottom);
		rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2);
		
		_compressorLevel = 0;
		// create balls on the top
		
		if(level != null)
		{
			for (int row = 0; row < G.rows; row++)
			{
				for (int col = 0; col < G.cols; col++)
				{
					
					int cell = level.data[row, col];
					if (cell != 0)
					{
						Bubble bubble = GetOneBubbleAtPosition(Misc.IndexToPosition(_boundRect, new Index(row, col), -1f), Bubble.CharToType(cell));
						
						_grid.Set(row, col, bubble);
						bubble.name = "Ball_" + row + "_" + col;
						
						// Rows and columns are scanned in order, so lastBubble ends at the last
						// bubble of the deepest occupied row.
						lastBubble = bubble;
						// The bubble stays hidden until LoadShooterBubble shows the bubbles that
						// sit below y 630 after the board is positioned.
						bubble.GetComponent<UISprite>().enabled = false;
					}
				}
			}
		}
		
		
		// Either path loads exactly one shooter. bubblArrangeCheck does it through arrangeBubble
		// when it scrolls; otherwise LoadShooterBubble is called here.
		if(bubblArrangeCheck()) {
			
		} else {
			LoadShooterBubble ();
		}
	}
	
	/// <summary>
	/// Scrolls the board so the lowest bubble lines up with the row under local point (0, 50). It
	/// returns true when it scrolled, because arrangeBubble has then already loaded the shooter.
	/// The shift is sqrt(3) * G.radius / 2 per row of difference, so a lowest bubble 4 rows below
	/// moves top and bottom up by 2 * sqrt(3) * G.radius. A null or falling lastBubble returns
	/// false.
	/// </summary>
	bool bubblArrangeCheck ()
	{
		if(lastBubble != null && lastBubble.name != "ball_fall")
		{
			string[] nameParts = lastBubble.name.Split (new char[]{'_'});
			int lastRow = int.Parse (nameParts[1]);
			Index index = Misc.PositionToIndex(_boundRect, new Vector3(0,50,0));
			int distanceRow = (lastRow - index.row);
			// Mission levels scroll on every check. After the first one, a positive difference is
			// cut to zero, so they only move downward, but the call still happens and still
			// returns true.
			if(MissionData.m_type != MissionData.MissionType.NONE && isFirst == true && distanceRow > 0) {
				distanceRow = 0;
			}
			float distance = (Mathf.Sqrt(3f) * G.radius)/2f * distanceRow;
			if(MissionData.m_type != MissionData.MissionType.NONE)
			{
				arrangeBubble(distance);
				isFirst = true;
				return true;
			}
			else
			{
				// Levels without a mission scroll down whenever the lowest bubble is above the
				// reference row, and scroll up only on the first check.
				if(distanceRow < 0) {
					arrangeBubble(distance);
					isFirst = true;
					return true;
				} else {
					if(!isFirst) 
					{
						arrangeBubble(distance);
						isFirst = true;
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Shifts both edges of the board by distance, repositions every placed bubble through
	/// Recalculate, resizes the rect sprite and loads the next shooter. This is why callers treat a
	/// true result from bubblArrangeCheck as a shooter already loaded.
	/// </summary>
	void arrangeBubble (float distance) {
		_boundRect.top += distance;
		_boundRect.bottom += distance;
		
		_grid.Recalculate(_boundRect);
		
		rect.width = 740;
		rect.height = (int)(_boundRect.top - _boundRect.bottom);
		rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2);
		
		LoadShooterBubble ();
	}

	void arrangeBubbleEnd()
	{
		LoadShooterBubble ();
	}
	
	/// <summary>
	/// Moves the fired shot once per physics step. IsFinalParkingIndex returns the new position and
	/// direction and whether the shot stops. A stopping shot is handed to a resolver chosen by its
	/// type; otherwise the shot is moved and checked against y 550.
	/// </summary>
	void FixedUpdate()
	{
		if(gameEnd) return;
		
		if (Vars.pause) return;
		
		if (_fired)
		{
			Vector3 currentPosition = _shooter.transform.localPosition;
			float x = currentPosition.x;
			float y = currentPosition.y;
			
			// The returned direction is stored so that a wall bounce in this step carries into the
			// next.
			ParkingStateInfo info = IsFinalParkingIndex(G.bubbleSpeed, collisionEpsilon, x, y, _dx, _dy, true);
			_dx = info.dx;
			_dy = info.dy;
			x = info.x;
			y = info.y;
			
			if (info.final)
			{
				// Thunder snaps to its cell, and OnThunder clears its row after a second.
				if(_shooter.type == Bubble.Type.THUNDER)
				{
					_shooter.transform.localPosition = new Vector3(x, y, -1);
					
					Index currentIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
					Vector3 cellPosition = Misc.IndexToPosition(_boundRect, currentIndex, -1f);
					_shooter.transform.localPosition = cellPosition;
					StartCoroutine(OnThunder());
					_fired = false;
				}
				else if(_shooter.type == Bubble.Type.RAIN)
				{
					Debug.Log ("aaaaaaaaaaaaaaaaaaaaaaaaaa");
					ParkBubbleBeforeBling (new Vector3 (x, y));
				}
				else if(_shooter.type == Bubble.Type.THORN_COLL)
				{
					// THORN_COLL is the type IsCollidingOthers gives a shot that touched a thorn;
					// the shot parks where it stands.
					ParkBubble (_shooter.transform.localPosition);
				}
				else if(_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2 || _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4 || _shooter.type == Bubble.Type.BOMB_5)
				{
					_fired = false;
					ParkBubble (_shooter.transform.localPosition);
				}
				else
				{
					// Ordinary bubbles and rainbows snap to the cell and wobble their neighbours;
					// BlingEnd places them 0.15 s later.
					ParkBubbleBeforeBling(new Vector3(x, y));
				}
				_fired = false;
			}
			else
			{
				if(_shooter != null)
					_shooter.transform.localPosition = new Vector3(x, y, -1);
				
				// A shot past y 550 that has not stopped is resolved here by type, and ordinary
				// colours have no case here. A fireball can get this far because collisions do not
				// stop it.
				if(_shooter.transform.localPosition.y > 550f)
				{
					if(_shooter.type == Bubble.Type.FIRE)
					{
						ParkBubbleBeforeBling(_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.THUNDER)
					{
						StartCoroutine(OnThunder());
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.RAIN)
					{
						Debug.Log("bbbbbbbbbbbbbbbb");
						ParkBubbleBeforeBling(_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.BOMB_1)
					{
						ParkBubble (_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.BOMB_2)
					{
						ParkBubble (_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.BOMB_3)
					{
						ParkBubble (_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.BOMB_4)
					{
						ParkBubble (_shooter.transform.localPosition);
						_fired = false;
					}
					else if(_shooter.type == Bubble.Type.BOMB_5)
					{
						ParkBubble (_shooter.transform.localPosition);
						_fired = false;
					}
				}
			}
		}
	}
	
	
	void Update()
	{
		if(comboTime > 0)
		{
			comboTime -= Time.deltaTime;
			
			if(comboTime <= 0)
			{
				Vars.linkedScore = 100;
			}
		}

		// Escape, while the gold purchase after a continue is possible, resets the UI and cancels
		// the continue. It is checked before the gameEnd return, so it also works after the game
		// has ended.
		if (Input.GetKeyDown (KeyCode.Escape) && continueBuyGold) 
		{
			GameObject.Find ("Panel_UI").SendMessage("reset");
			losePanel.SendMessage("cancelContinue");
		} 
		
		if (gameEnd) return;
		
		// Escape backs out of the innermost state first: an armed item is cancelled and refunded,
		// then an open purchase panel is closed, then a pause is resumed. Otherwise the game
		// pauses, unless the mode panel is showing.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if(useItem)
			{
				itemUseCancel();
			}
			else
			if(isBuyItem)
			{
				GameObject.Find ("Panel_UI").SendMessage("reset");
				GameObject.Find ("Panel_buyItem").SendMessage("Close");
			}
			else if(Vars.pause)
				GameObject.Find ("Panel_Pause").SendMessage("resume");
			else
			if(!GameObject.Find ("Panel_ShowMode"))
				pause();
		}

		if (Vars.pause) return;
		
		// Keeps the compressor 20 units above the board's top edge as it moves.
		compressor.transform.localPosition = new Vector3(0, _boundRect.top + 20, 0);
		
		if (!_fired)
		{
			// A release aims and fires at once. The else-if chain below then sees the same release
			// and calls HandleTouchEnded again; if the first call fired, _fired is now set and
			// StartFire returns.
			if (Input.GetMouseButtonUp (0))
			{
				Finger finger;
				finger = new Finger();
				finger.x = Input.mousePosition.x;
				finger.y = Input.mousePosition.y;
				HandleTouchBegan(finger);
				HandleTouchEnded(finger);
			}
			
			// A press aims, and holding the button keeps aiming every frame.
			if (Input.GetMouseButtonDown (0))
			{
				Finger finger;
				finger = new Finger();
				finger.x = Input.mousePosition.x;
				finger.y = Input.mousePosition.y;
				HandleTouchBegan (finger);
			}
			else if (Input.GetMouseButtonUp (0))
			{
				Finger finger;
				finger = new Finger();
				finger.x = Input.mousePosition.x;
				finger.y = Input.mousePosition.y;
				HandleTouchEnded (finger);
			}
			else if(Input.GetMouseButton (0))
			{
				Finger finger;
				finger = new Finger();
				finger.x = Input.mousePosition.x;
				finger.y = Input.mousePosition.y;
				HandleTouchMoved (finger);
			}
		}
	}
	/// <summary>
	/// Launches the shooter along _shootingAngle. It refuses while a shot is in flight, when there
	/// is no shooter, or when the shooter is not exactly at GetShooterPosition, which covers the
	/// time between a park and the next LoadShooterBubble. Once past the first check, the tutorial
	/// hand and item panel are removed even if a later check refuses the shot.
	/// </summary>
	private void StartFire()
	{
		if (_fired) return;
		
		if(GameObject.Find ("tutorial_hand"))
		{
			Destroy(GameObject.Find ("tutorial_hand"));
		}

		Panel_ItemScript.SetActive (false);
		
		if (_shooter == null) return;
		
		if (_shooter.transform.localPosition != GetShooterPosition()) return;
		
		_fired = true;
		_next.animation.Play("nextBubbleMove");
		
		GameObject.Find ("cat").SendMessage ("drowBubble");
		
		// An angle of 60 degrees gives _dx 0.5 and _dy 0.866; FixedUpdate moves the shot by this
		// vector times G.bubbleSpeed each step.
		_dx = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
		_dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);
		
		if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_shoot"));
	}
	
	/// <summary>
	/// Scans placed bubbles from the deepest row up and acts, by shooter type, on those within
	/// reach. Returning true stops the shot; returning false lets it fly on. Fireballs, and bombs
	/// with charges left, remove what they touch and keep scanning, so one step can clear several
	/// bubbles. Because the call has these side effects, IsFinalParkingIndex makes it at most once
	/// per step.
	/// </summary>
	public bool IsCollidingOthers(Vector3 shooterPosition, float epsilon)
	{
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble bubble = _grid.Get(row, col);
				if(bubble != null)
				{
					Vector3 bubblePosition = bubble.transform.localPosition;
					if(IsCloseEnough(shooterPosition, bubblePosition, epsilon))
					{
						// Touching a thorn turns any shot into THORN_COLL worth no score.
						// ParkBubble then treats it as a hit that clears the grid cell under the
						// shot and drops what that cell held.
						if(bubble.isThorn)
						{
							_shooter.type = Bubble.Type.THORN_COLL;
							_shooter.setScore(0);
							return true;
						}
						
						if(_shooter.type == Bubble.Type.FIRE)
						{
							if(bubble.isThorn)
							{
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
						}
						else if(_shooter.type == Bubble.Type.BOMB_1 && _shooter.bombCount > 0)
						{
							// Each bomb grade removes one bubble per charge and stops when its
							// count reaches zero; a thorn or thunder bubble stops it at once. A
							// bomb whose bombCount is already 0 falls through to the plain stop
							// below.
							if(bubble.isThorn || bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								ParkBubbleBeforeBling (_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
							_shooter.bombCount--;
							if(_shooter.bombCount <= 0){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
						}
						else if(_shooter.type == Bubble.Type.BOMB_2 && _shooter.bombCount > 0)
						{
							if(bubble.isThorn || bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								ParkBubbleBeforeBling (_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
							_shooter.bombCount--;
							if(_shooter.bombCount <= 0){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
						}
						else if(_shooter.type == Bubble.Type.BOMB_3 && _shooter.bombCount > 0)
						{
							if(bubble.isThorn || bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								ParkBubbleBeforeBling (_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
							_shooter.bombCount--;
							if(_shooter.bombCount <= 0){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
						}
						else if(_shooter.type == Bubble.Type.BOMB_4 && _shooter.bombCount > 0)
						{
							if(bubble.isThorn || bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								ParkBubbleBeforeBling (_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
							_shooter.bombCount--;
							if(_shooter.bombCount <= 0){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
						}
						else if(_shooter.type == Bubble.Type.BOMB_5 && _shooter.bombCount > 0)
						{
							if(bubble.isThorn || bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								ParkBubbleBeforeBling (_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
							
							if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
							fireRemove(bubble);
							_shooter.bombCount--;
							if(_shooter.bombCount <= 0){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;
								return true;
							}
						}
						else
						{
							// A rainbow shot starts rainMotion on the first bubble it touches;
							// isNull then marks the shooter as spent, so later contacts only stop
							// it.
							if(_shooter.type == Bubble.Type.RAIN)
							{
								if(_shooter.isNull)
								{
									_fired = false;
									return true;
								}
								
								_fired = false;
								_shooter.isNull = true;
								
								StartCoroutine(rainMotion(bubble));
								return true;
							}
							else if(bubble.type == Bubble.Type.Null)
							{
								// Hitting an empty slot hands the shot's colour to the slot and
								// lets fillNull move the shooter into that cell; thunder shots and
								// spent shooters just stop.
								if(_shooter.isNull || _shooter.type == Bubble.Type.THUNDER)
								{
									_fired = false;
									return true;
								}
								
								_fired = false;
								
								_shooter.isNull = true;
								bubble.type = _shooter.type;
								_shooter.type = Bubble.Type.Null;
								
								StartCoroutine(fillNull(bubble));
								return true;
							}
							else if(bubble.type == Bubble.Type.BUBBLE_RANDOM)
							{
								// A random bubble is replaced by the shooter, in a colour that
								// fillNull picks from those on the board.
								if(_shooter.isNull || _shooter.type == Bubble.Type.THUNDER)
								{
									_fired = false;
									return true;
								}
								
								_fired = false;
								
								_shooter.isNull = true;
								_shooter.type = Bubble.Type.Null;
								StartCoroutine(fillNull(bubble));
								return true;
							}
							else if(bubble.type == Bubble.Type.BUBBLE_THUNDER)
							{
								// Hitting a thunder bubble destroys the shot and clears that row
								// through thunderBubble.
								if(_shooter.isNull || _shooter.type == Bubble.Type.BUBBLE_THUNDER)
								{
									_fired = false;
									return true;
								}
								
								_fired = false;
								
								_shooter.isNull = true;
								_shooter.type = Bubble.Type.BUBBLE_THUNDER;
								StartCoroutine(thunderBubble(bubble));
								return true;
							}
							return true;
						}
						
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Snaps the stopped shot to its cell and decides how it finishes. A shooter marked isNull has
	/// already been placed by fillNull or spent by a rainbow, so it is not moved. Bombs and thunder
	/// bubbles do nothing more here, because FixedUpdate or thunderBubble finishes them. Other
	/// shots wobble their neighbours and park through BlingEnd. The Rigidbody that
	/// LoadShooterBubble added is removed.
	/// </summary>
	private void ParkBubbleBeforeBling (Vector3 currentPosition)
	{
		if(Vars.sound == 1) 
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
		
		Index currentIndex = Misc.PositionToIndex(_boundRect, currentPosition);
		Vector3 cellPosition = Misc.IndexToPosition(_boundRect, currentIndex, -1f);
		Destroy (_shooter.GetComponent<Rigidbody>());
		if(!_shooter.isNull) _shooter.transform.localPosition = cellPosition;
		
		if(_shooter.type == Bubble.Type.Null)
		{
			ParkBubble(Misc.IndexToPosition(_boundRect, currentIndex, -1f));
		}
		else if(_shooter.type == Bubble.Type.BUBBLE_THUNDER 
		        || _shooter.type == Bubble.Type.BOMB_1 
		        || _shooter.type == Bubble.Type.BOMB_2 
		        || _shooter.type == Bubble.Type.BOMB_3 
		        || _shooter.type == Bubble.Type.BOMB_4 
		        || _shooter.type == Bubble.Type.BOMB_5)
		{
			
		}
		else
		{
			BlingMotion(currentIndex);
		}
	}
	
	/// <summary>
	/// Wobbles the six hexagonal neighbours of idx, passing each one its side: 1 upper-left, 2
	/// upper-right, 3 right, 4 lower-left, 5 lower-right, 6 left. Odd rows sit half a cell to the
	/// right. So odd cell (3,4) has upper neighbours (2,4) and (2,5), while even cell (2,4) has
	/// (1,3) and (1,4). The checks against 10 treat column 10 as the last. BlingEnd is scheduled
	/// afterwards to park the shot.
	/// </summary>
	private void BlingMotion(Index idx)
	{
		Bubble b = _grid.Get(idx.row, idx.col);
		
		//top
		if(idx.row > 0)
		{
			if(idx.row % 2 == 1)
			{
				b = _grid.Get(idx.row - 1, idx.col);
				if(b != null) 
				{
					b.bling(1);
				}
				if(idx.col < 10)
				{
					b = _grid.Get(idx.row - 1, idx.col + 1);
					if(b != null) 
					{
						b.bling(2);
					}
				}
			}
			else
			{
				if(idx.col > 0)
				{
					b = _grid.Get(idx.row - 1, idx.col - 1);
					if(b != null) 
					{
						b.bling(1);
					}
				}
				b = _grid.Get(idx.row - 1, idx.col);
				if(b != null) 
				{
					b.bling(2);
				}
			}
		}
		
		//right
		if(idx.col < 10)
		{
			b = _grid.Get(idx.row, idx.col + 1);
			if(b != null) 
			{
				b.bling(3);
			}
		}
		
		//bottom right
		if(idx.row % 2 == 1)
		{
			b = _grid.Get(idx.row + 1, idx.col);
			if(b != null) 
			{
				b.bling(4);
			}
			b = _grid.Get(idx.row + 1, idx.col + 1);
			if(b != null) 
			{
				b.bling(5);
			}
		}
		else
		{
			if(idx.col > 0)
			{
				b = _grid.Get(idx.row + 1, idx.col - 1);
				if(b != null) 
				{
					b.bling(4);
				}
			}
			b = _grid.Get(idx.row + 1, idx.col);
			if(b != null) 
			{
				b.bling(5);
			}
		}
		
		//left
		if(idx.col > 0)
		{
			b = _grid.Get(idx.row, idx.col - 1);
			if(b != null) 
			{
				b.bling(6);
			}
		}
		
		Invoke("BlingEnd", 0.15f);
	}
	
	/// <summary>
	/// Parks the shot 0.15 s after BlingMotion, using the shooter's position at that moment.
	/// Thunder and bomb types return, because OnThunder and FixedUpdate park them.
	/// </summary>
	void BlingEnd()
	{
		if(_shooter.type == Bubble.Type.THUNDER) return;
		if(_shooter.type == Bubble.Type.BUBBLE_THUNDER) return;
		if(_shooter.type == Bubble.Type.BOMB_1) return;
		if(_shooter.type == Bubble.Type.BOMB_2) return;
		if(_shooter.type == Bubble.Type.BOMB_3) return;
		if(_shooter.type == Bubble.Type.BOMB_4) return;
		if(_shooter.type == Bubble.Type.BOMB_5) return;
		
		Index currentIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
		ParkBubble(Misc.IndexToPosition(_boundRect, currentIndex, -1f));
	}
	
	/// <summary>
	/// Finishes a shot in one of three ways. Item shots and bombs destroy the shooter and trigger
	/// removals from its cell. Other shots either complete a fillNull placement, clear a thorn hit,
	/// or are stored in the grid and matched by OnChain. Each call counts toward the board drop in
	/// shakePanel.
	/// </summary>
	private void ParkBubble(Vector3 currentPosition)
	{
		_newRoot++;
		
		if(_shooter.type == Bubble.Type.FIRE || _shooter.type == Bubble.Type.RAIN || _shooter.type == Bubble.Type.THUNDER)
		{
			_fired = false;
			
			Index currentIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
			// Destroy is deferred to the end of the frame, so _shooter.type can still be read
			// below.
			Destroy(_shooter.gameObject);
			
			// A rainbow shot that touched nothing removes nothing, so the next shooter is loaded
			// and the end is checked here.
			if(_shooter.type == Bubble.Type.RAIN && !_shooter.isNull)
			{
				LoadShooterBubble ();
				WinOrLose();
			}
			
			if(_shooter.type == Bubble.Type.THUNDER)
			{
				removeThunderChain(currentIndex);
			}
			
			if(_shooter.type == Bubble.Type.FIRE)
			{
				if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"));
				OnUnlink(currentIndex);
			}
			
			useItem = false;
			
			shakePanel ();
		}
		else if(_shooter.type == Bubble.Type.BOMB_1 
		        || _shooter.type == Bubble.Type.BOMB_2 
		        || _shooter.type == Bubble.Type.BOMB_3 
		        || _shooter.type == Bubble.Type.BOMB_4 
		        || _shooter.type == Bubble.Type.BOMB_5)
		{
			if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(23, 1); //폭탄을 사용해서
			if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(24, 1); //폭탄을 사용해서
			
			_fired = false;
			
			Index currentIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
			
			// Bomb blast size and sound follow catLevel: 20 or more gives scale 2 and volume 1, 15
			// gives 1.5 and 0.8, 10 gives 1 and 0.5, and anything lower gives 0.8 and 0.3.
			// catLevel 12 gets scale 1, and no effect is shown when catLevel is 0.
			if(Vars.catLevel > 0)
			{
				
				GameObject bubbleEffect = Instantiate(effect_bomb, _shooter.transform.localPosition, Quaternion.identity) as GameObject;
	            bubbleEffect.transform.localScale = new Vector3(0.85f, 0.85f, 1);
	            bubbleEffect.SendMessage("setScoreTxt", 100, SendMessageOptions.DontRequireReceiver);
	            bubbleEffect.transform.parent = bubblePanel.transform;
	            bubbleEffect.transform.localPosition = _shooter.transform.localPosition;
				
				if(Vars.catLevel >= 20)
				{
					bubbleEffect.transform.localScale = new Vector3(2f, 2f, 1);
					if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"), 1f);
				}
				else if(Vars.catLevel >= 15)
				{
					bubbleEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
					if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"), 0.8f);
				}
				else if(Vars.catLevel >= 10)
				{
					bubbleEffect.transform.localScale = new Vector3(1f, 1f, 1);
					if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"), 0.5f);
				}
				else if(Vars.catLevel >= 0)
				{
					bubbleEffect.transform.localScale = new Vector3(0.8f, 0.8f, 1);
					if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"), 0.3f);
				}
			}

			Destroy(_shooter.gameObject);
			// The bubbles the bomb removed in flight are already gone; OnUnlink drops whatever
			// they were holding.
			OnUnlink(currentIndex);
		}
		else
		{
			// fillNull has already put this shooter into its cell and runs OnChain itself, so only
			// the flag is cleared.
			if(_shooter.isNull)
			{
				_shooter.isNull = false;
				return;
			}
			// A thorn hit clears the grid cell under the shot, scores the shot (its score was set
			// to 0) and lets OnUnlink drop what that cell held.
			if(_shooter.type == Bubble.Type.THORN_COLL)
			{
				_fired = false;
				
				Index currentIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
				_grid.Remove(currentIndex);
				
				getScore(_shooter.gameObject);
				Destroy(_shooter.gameObject);
				
				OnUnlink(currentIndex);
				shakePanel ();
				
				return;
			}
			
			Index index = Misc.PositionToIndex(_boundRect, currentPosition);
			
			Vector3 cellPosition = Misc.IndexToPosition(_boundRect, index, -1f);
			
			if(_grid.Get(index) != null) return;
			
			// Names the bubble in the Ball_row_col form that the name-parsing methods read back.
			_shooter.name = "Ball_" + index.row + "_" + index.col;
			
			_shooter.transform.parent = bubblePanel.transform;
			_shooter.transform.localPosition = cellPosition;
			
			// The shooter becomes a grid bubble, and OnChain then matches from this cell.
			_grid.Set(index, _shooter);
			OnChain(index);
			shakePanel ();
		}
	}
	
	/// <summary>
	/// On levels without a mission, lowers the board's top edge by one row step, sqrt(3) *
	/// G.radius, once _newRoot exceeds timeBeforeNewRoot, then repositions the bubbles. The bottom
	/// edge does not move. The first branch, one short of the limit, does nothing.
	/// </summary>
	void shakePanel()
	{
		if(_newRoot == timeBeforeNewRoot - 1 && MissionData.m_type == MissionData.MissionType.NONE) 
		{
		}	
		else if(_newRoot > timeBeforeNewRoot && MissionData.m_type == MissionData.MissionType.NONE)
		{
			_newRoot = 0;
			bubblePanel.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			float distance = Mathf.Sqrt(3f) * G.radius;
			_compressorLevel++;
			_boundRect.top -= distance;
			_grid.Recalculate(_boundRect);
		}
	}
	
	/// <summary>
	/// Removes the listed cells one by one over several frames, waiting between bubbles so the
	/// removal plays out; empty or already falling cells are skipped. Ice bubbles crack and stay on
	/// a chain, but fall without score on an unlink. Other bubbles are scored, then destroyed on a
	/// chain or set falling on an unlink, and taken out of the grid. A chain of 5 takes about 0.25
	/// s.
	/// </summary>
	IEnumerator RemoveBubbles(List<Index> bubbles, RemoveType type, Index index)
	{
		int i = 0;
		
		while (i < bubbles.Count)
		{
			Bubble b = _grid.Get(bubbles[i]);
			if(b == null || b.name.Contains ("fall")) 
			{
				yield return new WaitForSeconds (0.05f);
			}
			else
			{
				// Slime, rock and random bubbles are counted in thornCount, so removing one lowers
				// it.
				if(b.isSlime)
				{
					thornCount--;
				}
				
				if(b.type == Bubble.Type.Rock)
				{
					thornCount--;
				}
				if(b.type == Bubble.Type.BUBBLE_RANDOM)
				{
					thornCount--;
				}
				
				if(b.isIce)
				{
					if(type == RemoveType.UnlinkRemoval)
					{
						if(Vars.sound == 1)
							Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_unchain"));
						b.name = "ball_fall";
						
						FallEffect fall = b.gameObject.AddComponent<FallEffect>();
						fall.gravity = 3f;
						// push to left, push to right or make it undecisive
						if (i == 0)
						{
							fall.initialAngle = 15;
						}
						else if (i == bubbles.Count - 1 )
						{
							fall.initialAngle = 165;
						}
						else
						{
							fall.initialAngle = Random.Range(15f, 175f);
						}
						fall.initialVelocity = Random.Range(10f, 20f) / 100f;
						if (b.gameObject.GetComponent<Rigidbody>())
						{
							b.gameObject.GetComponent<Rigidbody>().useGravity = false;
						}
						else
						{
							Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
							rig.useGravity = false;
						}
						
						_grid.Remove(bubbles[i]);
					}
					else
					{
						b.iceBreak();
						
						GameObject bubbleEffect = Instantiate(effect_ice, b.transform.localPosition, Quaternion.identity) as GameObject;
			            bubbleEffect.transform.localScale = new Vector3(0.85f, 0.85f, 1);
			            bubbleEffect.SendMessage("setScoreTxt", 0, SendMessageOptions.DontRequireReceiver);
						bubbleEffect.transform.parent = GameObject.Find ("Panel_shooter").transform;
			            bubbleEffect.transform.localPosition = b.transform.localPosition;
						bubbleEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1);
						if(Vars.sound == 1)
							Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_ice"));
					}
				
				
				
					if(type == RemoveType.ChainRemoval) yield return new WaitForSeconds (0.001f);
					else yield return new WaitForSeconds (0.001f);
				}
				else
				{
					getScore(b.gameObject);
					
					b.name = "ball_fall";
					
					if (type == RemoveType.UnlinkRemoval)
					{
						FallEffect fall = b.gameObject.AddComponent<FallEffect>();
						fall.gravity = 3f;
						// push to left, push to right or make it undecisive
						if (i == 0)
						{
							fall.initialAngle = 15;
						}
						else if (i == bubbles.Count - 1 )
						{
							fall.initialAngle = 165;
						}
						else
						{
							fall.initialAngle = Random.Range(15f, 175f);
						}
						fall.initialVelocity = Random.Range(10f, 20f) / 100f;
						
						if(!b.name.Contains ("ball_fall"))
						{
							Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
							rig.useGravity = false;
						}
					}
					else
					{
						Destroy(b.gameObject);
					}
					
					_grid.Remove(bubbles[i]);
					
					if(type == RemoveType.ChainRemoval) 
					{
						if(Vars.sound == 1)
							Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"));
						yield return new WaitForSeconds (0.05f);
					}
					else
					{
						if(Vars.sound == 1)
							Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_unchain"));
						yield return new WaitForSeconds (0.01f);
					}
				}
			}
			
			i++;
		}
		
		
		// A chain is followed by an unlink pass from the same index, so bubbles the chain cut off
		// fall too. After an unlink pass, the next shooter is loaded only while bubbles that count
		// toward the win remain, and then the end is checked.
		if(type == RemoveType.ChainRemoval)
		{
			OnUnlink(index);
		}
		else
		{
			if(bubblArrangeCheck()) {
				
			} else {
				if(_grid.Count - thornCount > 0) {
					LoadShooterBubble ();
				}
			}
			WinOrLose();
		}
	}

	/// <summary>
	/// Applies the effects of removing one bubble: score, boss damage on dungeon stage 15, the
	/// skull count, the bug target count and image, a score popup, and the removal tally that
	/// checkAchivment reports.
	/// </summary>
	void getScore(GameObject bubbleObject)
	{
		if(Vars.dungeon && Vars.curStage == 15)
		{
			GameObject.Find ("Panel_Mission").GetComponent<Panel_Mission> ().setBossHp ();
		}
		
		if(bubbleObject.GetComponent<Bubble>().removeType == Bubble.RemoveType.Linked)
		{
			Vars.score += bubbleObject.GetComponent<Bubble>().score;
		}
		else
		{
			Vars.score += bubbleObject.GetComponent<Bubble>().score;
		}
		
		if(bubbleObject.GetComponent<Bubble>().type == Bubble.Type.Skull)
		{
			getSkull ++;
			skullLabel.text = "x" + getSkull;
		}
		
		// A target bubble lowers the remaining target count on bug missions, switches to image 10
		// and places a bug effect under the top UI panel at the bubble's spot.
		if(bubbleObject.GetComponent<Bubble>().type == Bubble.Type.TARGET)
		{
			if(MissionData.t_type == MissionData.TargetType.BUG)
			{
				MissionData.tCount --;
			}

			bubbleObject.GetComponent<Bubble>().setImg(10);
			
			GameObject bugEffect = Instantiate(bug, bubbleObject.transform.localPosition, Quaternion.identity) as GameObject;
            bugEffect.transform.localScale = new Vector3(1f, 1f, 1);
			bugEffect.transform.parent = GameObject.Find ("Panel_UI_Top").transform;
            bugEffect.transform.localPosition = bubbleObject.transform.localPosition;
		}

		GameObject bubbleEffect = Instantiate(effect, bubbleObject.transform.localPosition, Quaternion.identity) as GameObject;
        bubbleEffect.transform.localScale = new Vector3(0.85f, 0.85f, 1);
        bubbleEffect.SendMessage("setScoreTxt", bubbleObject.GetComponent<Bubble>().score, SendMessageOptions.DontRequireReceiver);
        bubbleEffect.transform.parent = bubblePanel.transform;
        bubbleEffect.transform.localPosition = bubbleObject.transform.localPosition;
		bubbleEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1);
		
		Vars.removeBubble ++;
	
	}
	
	/// <summary>
	/// Replaces any running scale tween on bugImg with a new one from 1.5 to 1 over 0.2 s, so
	/// repeated calls restart the pop.
	/// </summary>
	void getBug()
	{
		Destroy (bugImg.GetComponent<TweenScale> ());
		TweenScale tween = bugImg.AddComponent<TweenScale>();
		tween.from = new Vector3(1.5f, 1.5f, 0f);
		tween.to = new Vector3(1f, 1f, 0f);
		tween.duration = 0.2f;
		tween.enabled = true;
	}
	
	/// <summary>
	/// Shows a countdown effect for the given seconds near the top of the shooter panel and plays
	/// its sound.
	/// </summary>
	void timeLeft(int seconds)
	{
		GameObject timeLeftEffect = Instantiate(effect_TimeLeft, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		timeLeftEffect.transform.parent = GameObject.Find ("Panel_shooter").transform;
		timeLeftEffect.transform.localScale = new Vector3(1f, 1f, 1);
		timeLeftEffect.transform.localPosition = new Vector3(0f, 300, -35);
		
		
		timeLeftEffect.GetComponent<TimeLectEffect>().init(seconds);
		
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_timeLeft"));
	}
	
	/// <summary>
	/// Collects, breadth first, the cells connected to startIndex through bubbles of the shooter's
	/// type, marking each one Linked. A bubble must already be at startIndex; ParkBubble and
	/// fillNull set it before calling OnChain. For example, a red shot parked next to two touching
	/// reds returns three cells, and OnChain removes them.
	/// </summary>
	List<Index> GetChain(Index startIndex)
	{
		Bubble.Type type = _shooter.type;
		
		List<Index> currentChain = new List<Index>();
		ClearVisitedList ();
		
		List<Index> queue = new List<Index>();
		queue.Add(startIndex);
		_visited[startIndex.row, startIndex.col] = true;
		
		// Cells are marked when queued rather than when taken out, so no cell enters the queue
		// twice.
		while (queue.Count != 0)
		{
			Index current = queue[0];
			queue.RemoveAt(0);
			_grid.Get (current.row, current.col).setRemoveType(Bubble.RemoveType.Linked);
			currentChain.Add(current);
			
			Index[] neighbours = Misc.GetNeighbours(current);
			foreach (Index next in neighbours)
			{
				if (InNewChain(next, type))
				{
					queue.Add(next);
					_visited[next.row, next.col] = true;
				}
			}
		}
		
		return currentChain;
	}
	
	/// <summary>
	/// Resets the marks for the G.rows rows that the searches use.
	/// </summary>
	void ClearVisitedList()
	{
		for (int row = 0; row < G.rows; row++)
		{
			for (int col = 0; col < G.cols; col++)
			{
				_visited[row, col] = false;
			}
		}
	}
	
	/// <summary>
	/// Finds bubbles no longer held from the top. Non-thorn bubbles in row 0 seed a flood through
	/// non-thorn neighbours, and every non-thorn bubble it does not reach is marked Unlinked and
	/// returned. Thorns neither anchor nor pass on the hold, so bubbles held only through a thorn
	/// fall. The last bubble reached in scan order becomes lastBubble.
	/// </summary>
	List<Index> GetUnlinked()
	{
		List<Index> queue = new List<Index>();
		ClearVisitedList ();
		
		for (int col = 0; col < G.cols; col++)
		{
			if (_grid.Get(0, col) != null && !_grid.Get(0, col).isThorn) 
			{
				queue.Add(new Index(0, col));
				_visited[0, col] = true;
			}
		}
		
		while (queue.Count != 0)
		{
			Index current = queue[0];
			queue.RemoveAt(0);
			
			Index[] neighbours = Misc.GetNeighbours(current);
			
			foreach (Index next in neighbours)
			{
				if (IsIndexValid(next) && !_visited[next.row, next.col] && _grid.Get(next) != null && !_grid.Get(next).isThorn)
				{
					queue.Add(next);
					_visited[next.row, next.col] = true;
				}
			}
		}
		
		
		List<Index> unlinked = new List<Index>();
		for (int row = 0; row < G.rows; row++)
		{
			for (int col = 0; col < G.cols; col++)
			{
				if (_grid.Get(row, col) != null && !_visited[row, col])
				{
					if(!_grid.Get(row, col).isThorn)
					{
						_grid.Get (row, col).setRemoveType(Bubble.RemoveType.Unlinked);
						unlinked.Add(new Index(row, col));
					}
				}
				else
				{
					if(_grid.Get(row, col) != null) lastBubble = _grid.Get(row, col);
				}
			}
		}
		
		
		return unlinked;
	}
	
	bool IsIndexValid(Index index)
	{
		return index.row >= 0 && index.row < G.rows && index.col >= 0 && index.col < G.cols;
	}
	
	/// <summary>
	/// A neighbour joins the chain when it is on the board, not yet marked, and has exactly the
	/// shooter's type; a type of None matches nothing.
	/// </summary>
	bool InNewChain(Index next, Bubble.Type type)
	{
		if (IsIndexValid(next) && !_visited[next.row, next.col])
		{
			Bubble nextObj = _grid.Get(next);
			if (nextObj != null)
			{
				if (type != Bubble.Type.None && nextObj.type == type)
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// StartFire compares against this exact position, so a shooter moved away from it cannot fire.
	/// </summary>
	Vector3 GetShooterPosition()
	{
		return new Vector3(0, -400f, -1);
	}
	
	Vector3 GetNextPosition()
	{
		return new Vector3(199f, -407f, -1);
	}
	
	/// <summary>
	/// Prepares the next shot. While the grid has bubbles, it makes the shooter from the preview,
	/// advances the cat gauge, makes a new preview, adds a Rigidbody to the shooter and, on
	/// shoot-count missions, spends a shot. Then, in every case, it clears _fired, shows bubbles
	/// below y 630, moves lastBubble to any deeper bubble, and ticks the slime and boom counters
	/// once per call.
	/// </summary>
	public void LoadShooterBubble()
	{
		if(gameEnd) return;
		
		if(_grid.Count > 0)
		{
			if(_next == null) _next = GetOneBubbleAtPosition(GetNextPosition());
			
			useItem = false;
			
			List<Bubble.Type> uniqueTypesInGrid = _grid.GetAllUniqueTypes();

			// The preview's type is kept when it still matches something on the board or is a
			// bomb. Otherwise the shooter takes a random type from those on the board, or Color1
			// when that list is empty.
			if(_grid.checkMatch(_next.type) || _next.type == Bubble.Type.BOMB_1 || _next.type == Bubble.Type.BOMB_2 || _next.type == Bubble.Type.BOMB_3 || _next.type == Bubble.Type.BOMB_4 || _next.type == Bubble.Type.BOMB_5)
			{
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), _next.type);
			} 
			else if(_grid.checkMatch (_next.type))
			{
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes()));
			}
			else if(uniqueTypesInGrid.Count == 0)
			{
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.Type.Color1);
			}
			else
			{
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes()));
			}
			
			_shooter.name = "shooter";
			
			_shooter.transform.parent = GameObject.Find ("Panel_shooter").transform;
			_shooter.transform.localPosition = GetShooterPosition();
			
			cannon.setPointImg ((int)_shooter.type);
			
			Destroy (_next.gameObject);
			catAction++;
			// Sets the gauge width to the percent filled: 3 of 10 shooters gives 30.
			catGuage.width = (int)(((float)catAction / (float)getCatAction() * 100 ));
			
			if(catAction == getCatAction() - 1)
			{
				nextTimeBomb.SetActive(true);
			}
			else
			{
				nextTimeBomb.SetActive(false);
			}
			
			// When the gauge fills, the preview becomes a bomb graded by catLevel with the same
			// thresholds as in Start, and the count restarts.
			if(catAction == getCatAction())
			{
				if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_cat"), 1f);
				if(Vars.catLevel >= 20) _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_5);
				else if(Vars.catLevel >= 15) _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_4);
				else if(Vars.catLevel >= 10) _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_3);
				else if(Vars.catLevel >= 5) _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_2);
				else _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_1);
				catAction = 0;
				
				effect_change.SendMessage("init");
			}
			else
			{
				_next = GetOneBubbleAtPosition(GetNextPosition());
			}
			
			// With nothing left on the board to match, a plain preview falls back to Color1.
			if(!_grid.checkMatch(_next.type) && _next.type != Bubble.Type.BOMB_1 && _next.type != Bubble.Type.BOMB_2 && _next.type != Bubble.Type.BOMB_3 && _next.type != Bubble.Type.BOMB_4 && _next.type != Bubble.Type.BOMB_5 && uniqueTypesInGrid.Count == 0)
			{
				_next.type = Bubble.Type.Color1;
				_next.setImg(1);
			}
			else
			{
			}
			
			_next.name = "next";
			
			_next.transform.parent = GameObject.Find ("Panel_shooter").transform;
			_next.transform.localPosition = GetNextPosition();
			
			Rigidbody rig = _shooter.gameObject.AddComponent<Rigidbody>();
			rig.useGravity = false;
			
			// Shoot-count missions spend a shot on each load and switch the mission panel to its
			// warning at 5 or fewer.
			if(MissionData.m_type == MissionData.MissionType.SHOOT)
			{
				MissionData.mCount --;
				if(MissionData.mCount <= 5 && !GameObject.Find ("Panel_Mission").GetComponent<Panel_Mission>().danger)
				{
					GameObject.Find ("Panel_Mission").GetComponent<Panel_Mission>().setDanger();
				}
			}
		}
		_fired = false;
		if(lastBubble == null) return;
		
		string[] nameParts = lastBubble.name.Split (new char[]{'_'});
		
		// Scanning from the deepest row up, the first bubble in a deeper row than lastBubble's
		// parsed row replaces it, so lastBubble ends at the deepest one.
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble b = _grid.Get(row, col);
				if(b != null)
				{
					if(b.transform.localPosition.y < 630f)
					{
						b.GetComponent<UISprite>().enabled = true;
					}
					
					if(int.Parse (nameParts[1]) < row)
					{
						lastBubble = _grid.Get(row, col);
						nameParts = lastBubble.name.Split (new char[]{'_'});
					}
					if(b.isSlime)
					{
						b.checkSlimeCount ();
					}
					if(b.isBoom)
					{
						b.checkBoomCount();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Swaps the types and images of the shooter and the preview; it is blocked while an item is
	/// armed.
	/// </summary>
	void changeBubble()
	{
		if(useItem) return;
		
		Bubble.Type type = _shooter.type;
		_shooter.type = _next.type;
		_shooter.setImg ((int)_shooter.type);
		_next.type = type;
		_next.setImg((int)_next.type);
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_change"), 1f);
		
		cannon.setPointImg((int)_shooter.type);
	}

	/// <summary>
	/// Creates a bubble from the ball prefab under parent at the given local position; a type of
	/// None draws a random type from those on the board. The image uses the raw code, and the type
	/// is then decoded. Above 1000, the fourth digit goes to CharToType, so 1234 gives
	/// CharToType(4). Above 100, the code minus 100 is used, so 105 gives CharToType(5).
	/// </summary>
	Bubble GetOneBubbleAtPosition(Vector3 position, Bubble.Type type = Bubble.Type.None)
	{
        GameObject bubbleObject = Instantiate(ball, position, Quaternion.identity) as GameObject;
        bubbleObject.transform.localScale = new Vector3(0.85f, 0.85f, 1);
        Vector3 localPosition = bubbleObject.transform.localPosition;
        bubbleObject.transform.parent = parent.transform;
        bubbleObject.transform.localPosition = localPosition;
        bubbleObject.transform.localScale = new Vector3(1f, 1f, 1);
		Bubble b = bubbleObject.GetComponent<Bubble>();
		
		if(type == Bubble.Type.None)
		{ 
			type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
		}
		
		b.setImg((int)type);
		
		if((int)type > 1000) type = Bubble.CharToType(int.Parse (((int)type).ToString ().Substring(3, 1)));
		else if((int)type > 100) type = Bubble.CharToType((int)type - 100);
		
		b.type = type;
		
		// Skull bubbles on a stage that is already cleared become empty slots.
		if(b.type == Bubble.Type.Skull && Vars.clearLevel >= Vars.curStage)
		{
			type = Bubble.Type.Null;
			b.setImg((int)type);
			b.type = type;
		}
		
		// Thorns, slime, rock and random bubbles raise thornCount, so WinOrLose does not wait for
		// them to be cleared; thorns also get their creeper drawing.
		if(b.type == Bubble.Type.THORN_L || b.type == Bubble.Type.THORN_ML || b.type == Bubble.Type.THORN_R || b.type == Bubble.Type.THORN_MR)
		{ 
			thornCount ++;
			
			makeCreeper(b, (int)b.type);
		}
		else if(b.type == Bubble.Type.SLIME)
		{
			thornCount ++;
		}
		else if(b.type == Bubble.Type.Rock)
		{
			thornCount ++;
		}
		else if(b.type == Bubble.Type.BUBBLE_RANDOM)
		{
			thornCount ++;
		}
		
		return b;
	}
	
	/// <summary>
	/// Draws a thorn's creeper, and does nothing when this object already has a child named
	/// Creeper. The bubble's own sprite is hidden and its name set to creeper, which WinOrLose
	/// excludes from the loss test. Type codes 32 and 34 stop there with no sprite. Code 33 gets a
	/// left-pivoted creeper shifted 40 left, and 31 a mirrored right-pivoted one; both sit at depth
	/// 10 and are squashed to 0.7 height.
	/// </summary>
	void makeCreeper (Bubble bubble, int typeCode)
	{
		if(transform.FindChild ("Creeper"))
		{
			return;
		}
		
		bubble.name = "creeper";
		bubble.GetComponent<UISprite>().enabled = false;
		if(typeCode == 32 || typeCode == 34) return;
		GameObject creeper = new GameObject ();
		creeper.name = "Creeper" + typeCode;
		UISprite creeperSprite = creeper.AddComponent<UISprite>();
		creeper.transform.parent = bubble.gameObject.transform;
		creeperSprite.atlas = bubble.GetComponent<UISprite>().atlas;
		creeperSprite.spriteName = "creeper";
		creeperSprite.MakePixelPerfect();
		creeperSprite.depth = 10;
		if(typeCode == 33)
		{
			creeperSprite.transform.localScale = new Vector3(1, 0.7f, 1);
			
			creeperSprite.pivot = UIWidget.Pivot.Left;
			creeperSprite.transform.localPosition = new Vector3(-40f, 0, 0);
		}
		else if(typeCode == 31)
		{
			creeperSprite.transform.localScale = new Vector3(-1, 0.7f, 1);
			
			creeperSprite.pivot = UIWidget.Pivot.Right;
			creeperSprite.transform.localPosition = new Vector3(-creeperSprite.width + 40, 0, 0);
		}
	}
	
	/// <summary>
	/// Advances a shot one step and reports whether it stops and where. Side walls, inset by
	/// G.radius, clamp x and reverse dx with a sound. Reaching the top edge stops the shot, and so
	/// does touching a bubble, except for a fireball. IsCollidingOthers is called only when the top
	/// edge has not already stopped the shot, because it can remove bubbles and start coroutines.
	/// </summary>
	private ParkingStateInfo IsFinalParkingIndex(float speed, float epsilon, float x, float y, float dx, float dy, bool playSound = false)
	{
		bool final = false;
		
		x += dx * speed;
		y += dy * speed;
		
		if (x < _boundRect.left + G.radius)
		{
			x = _boundRect.left + G.radius;
			dx *= -1;
			if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd ("snd_rebound"), 1f);
		}
		
		if (x > _boundRect.right - G.radius)
		{
			x = _boundRect.right - G.radius;
			dx *= -1;
			if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_rebound"), 1f);
		}
		
		if (y > _boundRect.top - G.radius)
		{
			y = _boundRect.top - G.radius;
			final = true;
		}
		
		if (!final && IsCollidingOthers(new Vector3(x, y), epsilon))
		{
			final = true;
			
			if(_shooter.type == Bubble.Type.FIRE)
			{
				final = false;
			}
		}
		
		if (final)
		{
			Index properIndex = Misc.PositionToIndex(_boundRect, new Vector3(x, y));
			if(_grid.Get(properIndex) != null)
			{
				// When the snapped cell is already taken, the bubble steps back along its path two
				// units at a time until the cell it snaps to is free, and then snaps there.
				while(_grid.Get(Misc.PositionToIndex(_boundRect, new Vector3(x, y))) != null)
				{
					x -= dx * 2f;
					y -= dy * 2f;
				}
				properIndex = Misc.PositionToIndex(_boundRect, new Vector3(x, y));
				Vector3 cellPosition = Misc.IndexToPosition(_boundRect, properIndex, -1f);
				x = cellPosition.x;
				y = cellPosition.y;
			}
		}
		
		return new ParkingStateInfo(final, x, y, dx, dy);
	}
	
	/// <summary>
	/// The squared distances are compared, which avoids a square root. Two bubbles touch when their
	/// centres are within 2 * radius * epsilon; with epsilon 0.45 that is 0.9 radius, so a shot can
	/// stop inside a taken cell, which IsFinalParkingIndex then steps it back out of.
	/// </summary>
	bool IsCloseEnough(Vector3 pos1, Vector3 pos2, float collisionEpsilon)
	{
		float xDist = pos1.x - pos2.x;
		float yDist = pos1.y - pos2.y;
		float dist = xDist * xDist + yDist * yDist;
		
		float radiusSum = (2 * G.radius * collisionEpsilon) * (2 * G.radius * collisionEpsilon);
		
		return (dist <= radiusSum);
	}
	
	/// <summary>
	/// A press only aims; firing waits for the release.
	/// </summary>
	public void HandleTouchBegan(Finger f)
	{
		HandleTouchMoved (f);
	}
	
	/// <summary>
	/// Maps the touch from pixels to a virtual canvas 1280 high and 768 * Vars.screenWid wide,
	/// centred on the origin; Screen.width / 2 is integer division. On a 1080 by 1920 screen
	/// (screenWid 0.9375), a touch at (810, 1440) becomes (180, 320). From the shooter at (0,
	/// -400), that is atan2(720, 180) = 75.96 degrees, so the cannon turns -14.04. Touches less
	/// than 50 above the shooter are ignored.
	/// </summary>
	public void HandleTouchMoved(Finger f)
	{
		float hitPointX = (f.x - Screen.width/2) * (768f * Vars.screenWid / Screen.width);
		float hitPointY = (f.y - Screen.height/2) * (1280f / Screen.height);
		
		Vector3 shooterPosition = GetShooterPosition();
		
		if(hitPointY >= shooterPosition.y + 50)
		{
			_shootingAngle = Mathf.Rad2Deg * Mathf.Atan2(hitPointY - shooterPosition.y, hitPointX - shooterPosition.x);
			_shootingAngle = Mathf.Clamp(_shootingAngle, 0f + G.shootingMinAngle, 180f - G.shootingMinAngle);
			cannon.setAngle (_shootingAngle-90f);
		} 
	}

	
	public void HandleTouchCanceled(Finger f)
	{
		
	}
	
	/// <summary>
	/// A release fires only when it is at least 70 above the shooter, so releasing between 50 and
	/// 70 above it aims without firing.
	/// </summary>
	public void HandleTouchEnded(Finger f)
	{
		float hitPointY = (f.y - Screen.height/2) * (1280f/Screen.height);
		
		Vector3 shooterPosition = GetShooterPosition();
		
		if(hitPointY >= shooterPosition.y + 70) StartFire();
	}
	
	/// <summary>
	/// Removes a match of three or more and restarts the 2.5 s combo window; if a combo was already
	/// running, comboHide is scheduled a second later. A smaller group leaves the shot in place,
	/// loads the next shooter (directly or by scrolling) and checks for the end.
	/// </summary>
	private void OnChain(Index index)
	{
		List<Index> chain = GetChain(index);
		if (chain.Count >= 3)
		{
			if(comboTime > 0) Invoke("comboHide", 1f);
			comboTime = 2.5f;
			StartCoroutine(RemoveBubbles(chain, RemoveType.ChainRemoval, index));
		}
		else
		{
			if(bubblArrangeCheck()) {
				
			} else {
				LoadShooterBubble ();
			}
			WinOrLose();
		}
	}
	
	void comboHide()
	{
		comboTxt.transform.localPosition = new Vector3(-1000f, -221f, -4f);
	}
	
	/// <summary>
	/// Drops every bubble no longer held from the top; index is passed on, but the unlink branch of
	/// RemoveBubbles does not read it.
	/// </summary>
	private void OnUnlink(Index index)
	{
		List<Index> unlinked = GetUnlinked();
		
		StartCoroutine(RemoveBubbles(unlinked, RemoveType.UnlinkRemoval, index));
	}
	
	/// <summary>
	/// Checks the end of the level after a move, first removing thorns that have sunk below y -100.
	/// The level is won when only bubbles counted in thornCount remain and the mission's bug or
	/// star target is met; if that target is not met, the level is lost with lineOut set. It is
	/// also lost when lastBubble, if it is not falling, not a creeper and not a thorn, is below y
	/// -325.
	/// </summary>
	void WinOrLose()
	{
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble bubble = _grid.Get(row, col);
				if(bubble != null)
				{
					if(bubble.type == Bubble.Type.THORN_L || bubble.type == Bubble.Type.THORN_ML || bubble.type == Bubble.Type.THORN_R || bubble.type == Bubble.Type.THORN_MR)
					{
						if(bubble.transform.localPosition.y < -100f)
						{
							bubble.removeThorn();
							_grid.Remove(new Index(row, col));
							
							thornCount --;
						}
					}
				}
			}
		}
		
		if(_grid.Count-thornCount <= 0) //승리시
		{
			if(MissionData.t_type == MissionData.TargetType.BUG)
			{
				if(MissionData.tCount <= 0)
				{
					winCallback();
				}
				else
				{
					Vars.lineOut = true;
					loseCallback();
				}
			}
			else if(MissionData.t_type == MissionData.TargetType.STAR)
			{
				if(Vars.starComplete >= MissionData.tCount)
				{
					winCallback();
				}
				else
				{
					Vars.lineOut = true;
					loseCallback();
				}
			}
			else
			{
				winCallback();	
			}
			
			return;
		}
		
		if(lastBubble == null) return;
		if (lastBubble.transform.localPosition.y < (-300f - 25f)  && lastBubble.name != "ball_fall" && lastBubble.name != "creeper") //패배
		{
			if(lastBubble.type == Bubble.Type.THORN_L || lastBubble.type == Bubble.Type.THORN_ML || lastBubble.type == Bubble.Type.THORN_R || lastBubble.type == Bubble.Type.THORN_MR)
			{
				
			}
			else
			{
				Vars.lineOut = true;
				loseCallback();
			}
			return;
		}
	}
	
	
	/// <summary>
	/// Reports this level's removal count to three achievements, at full value, a third and a
	/// tenth, adds it to the saved running total, and reports the skulls collected.
	/// </summary>
	void checkAchivment()
	{
		Vars.totalRemoveBubble = PlayerPrefs.GetInt ("totalRemoveBubble");
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(1, Vars.removeBubble);//100개제거
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(2, Vars.removeBubble/3);//30개제거
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(3, Vars.removeBubble/10);//10개제거
		Vars.totalRemoveBubble += Vars.removeBubble;
		PlayerPrefs.SetInt ("totalRemoveBubble", Vars.totalRemoveBubble);
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(12, getSkull);
	}
	
	/// <summary>
	/// Ends the level as won. gameEnd is set before the scoring below, so later calls to this
	/// method, loseCallback or LoadShooterBubble return at once.
	/// </summary>
	void winCallback()
	{
		if(gameEnd) return;
		
		Debug.Log ("winCallback");
		
		if(GameObject.Find ("TimeModeAni"))
		{
			GameObject.Find ("TimeModeAni").SetActive(false);
		}
		
		if(_shooter != null) _shooter.gameObject.GetComponent<UISprite>().enabled = false;
		if(_next != null) _next.gameObject.GetComponent<UISprite>().enabled = false;
		
		checkAchivment ();
		
		GameObject.Find ("Panel_Mission").SendMessage("removeInvoke");
		gameEnd = true;
		
		winPanel.transform.localPosition = new Vector3(0, 0, 0);
		winPanel.SendMessage("init");
		
		if(Vars.dungeon)
		{
			// Dungeon progress moves forward only when this stage is the furthest reached;
			// replaying an earlier stage still adds a heart.
			if(Vars.dungeonStage <= Vars.curStage)
			{
				if(Vars.andoidManager.googleAnalytics != null)
				{
					Vars.andoidManager.googleAnalytics.LogEvent("Dungeon", "clear", Vars.clearLevel.ToString(), 1);
				}
				Vars.dungeonStage = Vars.curStage+1;
				PlayerPrefs.SetInt("dungeonStage", Vars.dungeonStage);
				Debug.Log ("win nextstage = " + Vars.dungeonStage);
			}
			
			Vars.myHeart ++;
			PlayerPrefs.SetInt ("myHeart", Vars.myHeart);
		}
		else
		{
			if(Vars.clearLevel < Vars.curStage)
			{
				Vars.clearLevel = Vars.curStage;//clear - > next stage
				Vars.isNewLevel = true;
				PlayerPrefs.SetInt ("clearLevel", Vars.clearLevel);
				
				Vars.logTxt = "setScore : " + Vars.clearLevel;
				
				int isReview = PlayerPrefs.GetInt ("isReview");
				// A review prompt appears for a newly cleared level above 10 that is a multiple of
				// 5, unless isReview is already 1 or more. Levels 15 and 20 qualify; 10 does not.
				if(Vars.clearLevel > 10 && Vars.clearLevel % 5 == 0 && isReview < 1)
				{
					getReview = true;
					winPanel.SendMessage ("review");
				}
			}
			Vars.myHeart ++;
			PlayerPrefs.SetInt ("myHeart", Vars.myHeart);
		}
		
		
		Vars.skull += getSkull;
		PlayerPrefs.SetInt ("skull", Vars.skull);
		
		// Every remaining bubble is scored and dropped with a random fall.
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble b = _grid.Get(row, col);
				if(b != null)
				{
					getScore (b.gameObject);
					
					FallEffect fall = b.gameObject.AddComponent<FallEffect>();
					fall.gravity = 3f;
					fall.initialAngle = Random.Range(15f, 175f);
					fall.initialVelocity = Random.Range(20f, 50f) / 100f;
					if(b.gameObject.GetComponent<Rigidbody>())
						b.gameObject.GetComponent<Rigidbody>().useGravity = false;
					else
					{
						Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
						rig.useGravity = false;
					}
				}
			}
		}
		
		
		Invoke("winSnd", 0.8f);
		Singleton<AudioManager>.Instance.StopMusic ();
		
		// An item or bomb shot still on screen is finished so its removals and score apply; the
		// WinOrLose call those removals end in finds gameEnd set.
		if(_shooter != null && (_shooter.type == Bubble.Type.FIRE || _shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2 || _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4 || _shooter.type == Bubble.Type.BOMB_5))
		{
			ParkBubble (_shooter.transform.localPosition);
		}
	}
	
	/// <summary>
	/// Plays the end-of-level bonus for unused moves, calling itself every 0.1 s until
	/// MissionData.mCount reaches zero. On shoot missions, each remaining shot launches a
	/// 1000-point bubble, and the win panel follows 2 s after the last one. On timer missions, each
	/// remaining unit adds 300, so 3 left adds 900 to the score before the panel appears 1.5 s
	/// later.
	/// </summary>
	void winCountCheck()
	{
		cannon.gameObject.SetActive (false);
		if(MissionData.mCount > 0)
		{
			if(MissionData.m_type == MissionData.MissionType.SHOOT)
			{
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.GetRandomColor());
				_shooter.name = "ball_fall";
				
				_shooter.transform.parent = GameObject.Find ("Panel_shooter").transform;
				_shooter.transform.localPosition = GetShooterPosition();
				_shooter.setScore(1000);
				
				LastBubbleEffect last = _shooter.gameObject.AddComponent<LastBubbleEffect>();
				last.gravity = 3f;
				last.initialAngle = Random.Range(0f, 180f);
				last.initialVelocity = Random.Range(20f, 50f) / 70f;
				if(_shooter.gameObject.GetComponent<Rigidbody>())
					_shooter.gameObject.GetComponent<Rigidbody>().useGravity = false;
				else
				{
					Rigidbody rig = _shooter.gameObject.AddComponent<Rigidbody>();
					rig.useGravity = false;
				}
				
				GameObject.Find ("cat").SendMessage ("drowBubble");
			}
			else if(MissionData.m_type == MissionData.MissionType.TIMER)
			{
				GameEndAddScroe += 300;
				GameEndObjAtTime.enabled = true;
				GameEndObjLabel.enabled = true;
				GameEndObjLabel.text = "+" + GameEndAddScroe.ToString();
				// Cycles the sprite through pet_18_1 to pet_18_5.
				GameEndObjAtTime.spriteName = "pet_18_" + GameEndObjAtTimeImgNum;
				GameEndObjAtTimeImgNum++;
				if(GameEndObjAtTimeImgNum == 6) GameEndObjAtTimeImgNum = 1;
			}
			
			MissionData.mCount -= 1;
			GameObject.Find ("Panel_Mission").SendMessage("setShootCount");
			
			if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_1"), 0.2f);
			
			Invoke ("winCountCheck", 0.1f);
		}
		else
		{
			if(MissionData.m_type == MissionData.MissionType.SHOOT)
			{
				Invoke ("viewWinPanel", 2f);
			}
			else if(MissionData.m_type == MissionData.MissionType.TIMER)
			{
				if(GameEndAddScroe > 0)
				{
					Vars.score += GameEndAddScroe;
					GameEndAddScroe = 0;
				}
				
				GameEndObjLabel.animation.Play("GameEndObjLabelAnim");
				GameEndObjAtTime.animation.Play("GameEndObjAtTimeAnim");
				
				Invoke ("viewWinPanel", 1.5f);
			}
		}
	}
	
	void viewWinPanel()
	{
		GameEndObjAtTime.enabled = false;
		GameEndObjLabel.enabled = false;
		winPanel.SendMessage ("viewPanel");
	}
	
	void winSnd()
	{
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_win"), 1.0f);
	}
	
	/// <summary>
	/// Ends the level as lost. The first-loss analytics event is sent before the gameEnd check and
	/// is then flagged in PlayerPrefs, so it goes out only while that flag is unset.
	/// </summary>
	void loseCallback()
	{
		Debug.Log ("gameEnd_boom : " + Vars.gameEnd_boom);
		
		int firstLose = PlayerPrefs.GetInt ("firstLose");
		if(firstLose != 1)
		{
			if(Vars.andoidManager.googleAnalytics != null)
			{
				Vars.andoidManager.googleAnalytics.LogEvent("FirstLose", "lose", Vars.curStage.ToString(), 1);
			}
			PlayerPrefs.SetInt ("firstLose", 1);
		}
		
		if(gameEnd) return;
		
		if(_shooter != null) _shooter.gameObject.GetComponent<UISprite>().enabled = false;
		_next.gameObject.GetComponent<UISprite>().enabled = false;
		
		GameObject.Find ("Panel_Mission").SendMessage("removeInvoke");
		
		checkAchivment ();
		
		losePanel.transform.localPosition = new Vector3(0, 0, 0);
		losePanel.SendMessage("init");
		
		// Pausing here keeps FixedUpdate and input idle until continueGame schedules resetGameEnd.
		gameEnd = true;
		Vars.pause = true;
		
		GameObject.Find ("char").SendMessage ("lose");
		
		Invoke("loseSnd", 0.8f);
		
		Singleton<AudioManager>.Instance.StopMusic ();
	}
	
	void loseSnd()
	{
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_lose"), 1.0f);
	}
	
	/// <summary>
	/// Shows a boom bubble's explosion at its place and pauses; gameEnd_boomMotionEnd then ends the
	/// game as lost.
	/// </summary>
	public void gameEnd_boom(Bubble bubble)
	{
		Vars.gameEnd_boom = true;
		Vars.pause = true;
		GameObject bubbleEffect = Instantiate(effect_boom, _shooter.transform.localPosition, Quaternion.identity) as GameObject;
        bubbleEffect.transform.parent = GameObject.Find ("Panel_shooter").transform;
        bubbleEffect.transform.localPosition = new Vector3(bubble.transform.localPosition.x, bubble.transform.localPosition.y, -2);
		
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_boom"));
	}
	
	public void gameEnd_boomMotionEnd()
	{
		loseCallback();
	}
	
	/// <summary>
	/// Before continuing, every boom bubble gets addBoomCount and the boom flag is cleared.
	/// </summary>
	void continueGame_boom()
	{
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble b = _grid.Get(row, col);
				if(b != null)
				{
					if(b.isBoom)
					{
						b.addBoomCount();
					}
				}
			}
		}
		Vars.gameEnd_boom = false;
		continueGame ();
	}
	
	/// <summary>
	/// An armed item is cancelled, which refunds it, before the pause panel opens.
	/// </summary>
	void pause()
	{
		if(useItem) {
			itemUseCancel();
		}
		
		GameObject.Find ("Panel_Pause").transform.localPosition = new Vector3(0, 0, 0);
		GameObject.Find ("Panel_Pause").SendMessage("init");
		
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}
	
	/// <summary>
	/// Pauses only during play. An open purchase panel is closed first, and no pause happens while
	/// the mode panel is shown.
	/// </summary>
	void OnPause()
	{
		if(gameEnd) return;
		
		if(Vars.pause) return;
		
		if(isBuyItem)
		{
			GameObject.Find ("Panel_UI").SendMessage("reset");
			GameObject.Find ("Panel_buyItem").SendMessage("Close");
		}
		
		if(!GameObject.Find ("Panel_ShowMode"))
			pause();
	}
	
	/// <summary>
	/// After a win that asked for a review, the review is shown instead of leaving; otherwise the
	/// dungeon or level-select scene is loaded.
	/// </summary>
	void backToMenu()
	{
		if(getReview) winPanel.SendMessage("viewReview");
		else
		if(Vars.dungeon) Application.LoadLevel ("Dungeon");
		else Application.LoadLevel ("levelSelect");
		
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}
	
	void isBuyGold()
	{
		continueBuyGold = true;
	}
	
	/// <summary>
	/// Arms the aiming guide; with none owned, it opens the purchase panel and pauses. Otherwise
	/// one guide is spent at once and saved through itemCheck, and itemUseCancel refunds it.
	/// isGuide stays set for the rest of the level unless the item is cancelled, so the guide works
	/// once per level.
	/// </summary>
	void Guide(GameObject button)
	{
		if(isGuide || isBuyItem) return;
		
		if(Vars.myItem_0 == 0) 
		{
			GameObject.Find ("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
			GameObject.Find ("Panel_buyItem").SendMessage("setItem", 0, SendMessageOptions.DontRequireReceiver);
			Vars.pause = true;
			isBuyItem = true;
			return;
		}
		
		useItemNum = 0;
		useItemObj = button;
		beforeUseItemType = _shooter.type;
		
		GameObject.Find ("isUsed").GetComponent<UISprite> ().enabled = true;
		button.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
		isGuide = true;
		useItem = true;
		
		cannon.useGuide ();
		
		Vars.myItem_0--;
		itemCheck ();
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd ("snd_btn"), 0.3f);
		
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(7,1);
		setItemScript (0);
	}
	
	/// <summary>
	/// Arms a rainbow shot. It remembers the shooter's type for cancelling, attaches an effect
	/// child named useItem that itemUseCancel destroys, and sets the type to RAIN. Items are
	/// blocked while any item, the guide included, is armed; useItem clears when LoadShooterBubble
	/// runs.
	/// </summary>
	void Rainbow()
	{
		if(useItem == true || isBuyItem) return;
		if(Vars.myItem_1 == 0) 
		{
			GameObject.Find ("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
			GameObject.Find ("Panel_buyItem").SendMessage("setItem", 1, SendMessageOptions.DontRequireReceiver);
			Vars.pause = true;
			isBuyItem = true;
			return;
		}
		
		useItemNum = 1;
		
		beforeUseItemType = _shooter.type;
		useItem = true;

		GameObject itemEffect = Instantiate(rainbow, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		itemEffect.transform.parent = _shooter.transform;
		itemEffect.transform.localScale = new Vector3(1f, 1f, 1);
		itemEffect.transform.localPosition = new Vector3(0f, 0, -2);

		itemEffect.name = "useItem";
		_shooter.type = Bubble.Type.RAIN;
		Vars.myItem_1--;
		itemCheck ();
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd ("snd_btn"), 0.3f);
		
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(8,1);
		setItemScript (1);
	}
	
	/// <summary>
	/// Works like Rainbow but uses the fireball effect and the FIRE type, which passes through
	/// bubbles and removes each one it touches.
	/// </summary>
	void Fireball()
	{
		if(useItem == true || isBuyItem) return;
		if(Vars.myItem_2 == 0) 
		{
			GameObject.Find ("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
			GameObject.Find ("Panel_buyItem").SendMessage("setItem", 2, SendMessageOptions.DontRequireReceiver);
			Vars.pause = true;
			isBuyItem = true;
			return;
		}
		
		useItemNum = 2;
		
		beforeUseItemType = _shooter.type;
		useItem = true;
		
		GameObject itemEffect = Instantiate(fireball, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		itemEffect.transform.parent = _shooter.transform;
		itemEffect.transform.localScale = new Vector3(1f, 1f, 1);
		itemEffect.transform.localPosition = new Vector3(0f, 0, -2);
		
		itemEffect.name = "useItem";
		_shooter.type = Bubble.Type.FIRE;
		Vars.myItem_2--;
		itemCheck ();
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd ("snd_btn"), 0.3f);
		
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(9,1);
		setItemScript (2);
	}
	
	/// <summary>
	/// Works like Rainbow but uses the THUNDER type; the shot clears the row where it stops after a
	/// second.
	/// </summary>
	void Thunder()
	{
		if(useItem == true || isBuyItem) return;
		if(Vars.myItem_3 == 0) 
		{
			GameObject.Find ("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
			GameObject.Find ("Panel_buyItem").SendMessage("setItem", 3, SendMessageOptions.DontRequireReceiver);
			Vars.pause = true;
			isBuyItem = true;
			return;
		}
		
		useItemNum = 3;
		
		beforeUseItemType = _shooter.type;
		useItem = true;
		
		GameObject itemEffect = Instantiate(thunder, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		itemEffect.transform.parent = _shooter.transform;
		itemEffect.transform.localScale = new Vector3(1f, 1f, 1);
		itemEffect.transform.localPosition = new Vector3(0f, 0, -2);
		
		itemEffect.name = "useItem";
		_shooter.type = Bubble.Type.THUNDER;
		Vars.myItem_3--;
		itemCheck ();
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play (Vars.snd.getSnd ("snd_btn"), 0.3f);
		
		if(Vars.gpgManager != null) Vars.gpgManager.unlockAchievmnet(10,1);
		setItemScript (3);
	}
	
	/// <summary>
	/// Removes one bubble touched by a fireball or bomb. It scores the bubble, lowers thornCount
	/// for slime, rock and random bubbles, and sets it falling. It then takes the bubble out of the
	/// grid at the row and column parsed from its Ball_row_col name and renames it ball_fall.
	/// WinOrLose runs after each such hit.
	/// </summary>
	void fireRemove(Bubble bubble)
	{
		if(Vars.sound == 1) Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_chain"));
		
		getScore (bubble.gameObject);
		
		if(bubble.isSlime)
		{
			thornCount --;
		}
		if(bubble.type == Bubble.Type.Rock)
		{
			thornCount --;
		}
		if(bubble.type == Bubble.Type.BUBBLE_RANDOM)
		{
			thornCount --;
		}
		FallEffect fall = bubble.gameObject.AddComponent<FallEffect>();
		fall.gravity = 3f;
		fall.initialAngle = Random.Range(15f, 175f);
		fall.initialVelocity = Random.Range(20f, 50f) / 100f;
		if (bubble.gameObject.GetComponent<Rigidbody>())
		{
			bubble.gameObject.GetComponent<Rigidbody>().useGravity = false;
		}
		else
		{
			Rigidbody rig = bubble.gameObject.AddComponent<Rigidbody>();
			rig.useGravity = false;
		}
		
		Index currentIndex = new Index();
		string[] nameParts = bubble.name.Split(new char[] { '_' });
		currentIndex.row = int.Parse(nameParts[1]);
		currentIndex.col = int.Parse(nameParts[2]);
		_grid.Remove(currentIndex);
		bubble.name = "ball_fall";
		
		WinOrLose();
	}
	
	/// <summary>
	/// Runs the rainbow effect on the touched bubble. A skull or target is removed alone. Any other
	/// type removes every bubble of that type below y 600, with ice cleared so each is destroyed
	/// rather than cracked. After one second the set goes through a chain removal, which ends with
	/// an unlink pass.
	/// </summary>
	IEnumerator rainMotion(Bubble bubble)
	{
		Debug.Log ("rainMotion  " + bubble.name);
		if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_rainbow"));
		
		List<Index> chains = new List<Index>();
		
		if(bubble.type == Bubble.Type.Skull || bubble.type == Bubble.Type.TARGET)
		{
			Index index = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
			chains.Add (index);
			bubble.rainbowEff();
		}
		else
		{
			for (int row = G.rows - 1; row >= 0; row--)
			{
				for (int col = 0; col < G.cols; col++)
				{
					Bubble other = _grid.Get(row, col);
					if(other != null)
					{
						if(other.transform.localPosition.y < 600f && bubble.type == other.type)
						{
							other.isIce = false;
							_grid.Set (new Index(row, col), other);
							chains.Add (new Index(row, col));
							other.rainbowEff();
						}
					}
				}
			}
		}
		
		yield return new WaitForSeconds(1f);

		Index idx = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
		StartCoroutine(RemoveBubbles(chains, RemoveType.ChainRemoval, idx));
	}
	
	/// <summary>
	/// Plays the thunder item's effect and wobble at the shot's cell; after a second, ParkBubble
	/// destroys the shot and clears that row.
	/// </summary>
	IEnumerator OnThunder()
	{
		makeThunderEff (_shooter);
		Index idx = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
		BlingMotion (idx);
		
		yield return new WaitForSeconds(1f);
		ParkBubble (_shooter.transform.localPosition);
	}
	
	/// <summary>
	/// Handles a shot hitting a thunder bubble: the shot is destroyed at once, and after a second
	/// the bubble's row is cleared and the board-drop check runs.
	/// </summary>
	IEnumerator thunderBubble(Bubble bubble)
	{
		makeThunderEff (bubble);
		
		Index idx = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
		BlingMotion (idx);
		
		Destroy(_shooter.gameObject);
		
		yield return new WaitForSeconds(1f);
		
		removeThunderChain (idx);
		
		shakePanel ();
	}
	
	void makeThunderEff(Bubble bubble)
	{
		if(Vars.sound == 1)Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd ("snd_thunder"));
		
		GameObject thunderEff = Instantiate(thunderEffect, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		thunderEff.transform.parent = GameObject.Find ("Panel_shooter").transform;
		thunderEff.transform.localScale = new Vector3(1f, 1f, 1);
		thunderEff.transform.localPosition = new Vector3(0f, bubble.transform.localPosition.y, -2);
	}
	
	/// <summary>
	/// Collects every non-thorn bubble in idx's row, clears their ice so each is destroyed rather
	/// than cracked, and removes them as a chain, so an unlink pass follows.
	/// </summary>
	void removeThunderChain(Index idx)
	{
		List<Index> chains = new List<Index>();
		for (int row = G.rows - 1; row >= 0; row--)
		{
			for (int col = 0; col < G.cols; col++)
			{
				Bubble b = _grid.Get(row, col);
				if(b != null)
				{
					if(!b.isThorn)
					{
						if(idx.row == row)
						{
							b.isIce = false;
							_grid.Set (new Index(row, col), b);
							chains.Add (new Index(row, col));
						}
					}
				}
			}
		}
		StartCoroutine(RemoveBubbles(chains, RemoveType.ChainRemoval, idx));
	}
	
	IEnumerator OnRainBow()
	{
		yield return new WaitForSeconds(1.3f);
	}
	
	void thornColl(Bubble bubble)
	{
	}
	
	/// <summary>
	/// Moves the shooter into a target slot. For an empty slot, IsCollidingOthers gives the slot
	/// the shot's colour, marks the shooter isNull and starts this coroutine. The part before the
	/// first wait runs at once, giving the shooter that colour and the slot's name, cell and
	/// position. ParkBubbleBeforeBling then leaves it in place, and BlingEnd's ParkBubble only
	/// clears isNull. After the wait, OnChain matches from the cell and the old slot object is
	/// destroyed.
	/// </summary>
	IEnumerator fillNull(Bubble bubble)
	{
		string[] nameParts = bubble.name.Split(new char[]{'_'});
		Index idx = new Index(int.Parse (nameParts[1]), int.Parse (nameParts[2]));
		
		// If the slot was the lowest bubble, the shooter takes over that role.
		if(lastBubble == bubble) lastBubble = _shooter;
		
		// A random slot was counted in thornCount. The shooter that replaces it gets a random type
		// from the board and a longer 1.5 s wait.
		if(bubble.type == Bubble.Type.BUBBLE_RANDOM)
		{
			thornCount --;
			bubble.GetComponent<UISprite>().enabled = false;
			_shooter.type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
			_shooter.setRandom();
			_shooter.name = bubble.name;
			_grid.Set (idx, _shooter);
			_shooter.transform.localPosition = bubble.transform.localPosition;
			_shooter.fillMotion();
			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			_shooter.type = bubble.type;
			_shooter.name = bubble.name;
			_grid.Set (idx, _shooter);
			_shooter.transform.localPosition = bubble.transform.localPosition;
			_shooter.fillMotion();
			yield return new WaitForSeconds(0.5f);
		}
		
		OnChain(idx);
		Destroy(bubble.gameObject);
	}
	
	/// <summary>
	/// Turns the bubble that _grid.getSlimeBubble returns for this bubble's cell into slime image
	/// 19 and counts it in thornCount.
	/// </summary>
	public void makeSlime(Bubble bubble)
	{
		string[] nameParts = bubble.name.Split(new char[]{'_'});
		Index idx = new Index(int.Parse (nameParts[1]), int.Parse (nameParts[2]));
		Bubble slimeBubble = _grid.getSlimeBubble(idx);
		if(slimeBubble != null)
		{
			slimeBubble.setImg(19);
			thornCount ++;
		}
	}
	
	/// <summary>
	/// Refreshes the four item buttons: an owned item shows its count in full colour, and an empty
	/// one shows + in grey. It saves all four counts and clears isBuyItem, so the item buttons work
	/// again after a purchase panel.
	/// </summary>
	void itemCheck ()
	{
		isBuyItem = false;
		if(Vars.myItem_0 > 0)
		{
			GameObject guide = GameObject.Find ("Panel_item").transform.FindChild ("Guide").gameObject;
			guide.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
			guide.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
			guide.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "" + Vars.myItem_0;
		}
		else
		{
			GameObject guide = GameObject.Find ("Panel_item").transform.FindChild ("Guide").gameObject;
			guide.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			guide.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			guide.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "+";
		}
		if(Vars.myItem_1 > 0)
		{
			GameObject rainbow = GameObject.Find ("Panel_item").transform.FindChild ("rainbow").gameObject;
			rainbow.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
			rainbow.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
			rainbow.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "" + Vars.myItem_1;
		}
		else
		{
			GameObject rainbow = GameObject.Find ("Panel_item").transform.FindChild ("rainbow").gameObject;
			rainbow.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			rainbow.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			rainbow.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "+";
		}
		if(Vars.myItem_2 > 0)
		{
			GameObject fireBall = GameObject.Find ("Panel_item").transform.FindChild ("FireBall").gameObject;
			fireBall.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
			fireBall.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
			fireBall.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "" + Vars.myItem_2;
		}
		else
		{
			GameObject fireBall = GameObject.Find ("Panel_item").transform.FindChild ("FireBall").gameObject;
			fireBall.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			fireBall.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			fireBall.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "+";
		}
		if(Vars.myItem_3 > 0)
		{
			GameObject thunder = GameObject.Find ("Panel_item").transform.FindChild ("Thunder").gameObject;
			thunder.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
			thunder.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
			thunder.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "" + Vars.myItem_3;
		}
		else
		{
			GameObject thunder = GameObject.Find ("Panel_item").transform.FindChild ("Thunder").gameObject;
			thunder.GetComponent<UISprite> ().color = new Color (0.5f, 0.5f, 0.5f);
			thunder.transform.FindChild ("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
			thunder.transform.FindChild ("itemCountBg").FindChild ("Label").gameObject.GetComponent<UILabel> ().text = "+";
		}
		
		PlayerPrefs.SetInt ("myItem_0", Vars.myItem_0);
		PlayerPrefs.SetInt ("myItem_1", Vars.myItem_1);
		PlayerPrefs.SetInt ("myItem_2", Vars.myItem_2);
		PlayerPrefs.SetInt ("myItem_3", Vars.myItem_3);
	}
	
	void editMap()
	{
		// Passes the level number to the map tool, 800 higher for dungeon levels, and clears
		// curStage.
		Vars.editMap = Vars.dungeon ? Vars.curStage + 800 : Vars.curStage;
		Vars.curStage = 0;
		Application.LoadLevel ("mapTool");
	}
	
	/// <summary>
	/// Continuing a shoot mission adds 5 shots; continuing a timer mission adds 11.
	/// </summary>
	void continueGame_shoot()
	{
		MissionData.mCount = MissionData.mCount + 5;
		continueGame ();
		GameObject.Find ("Panel_Mission").SendMessage("restartGame_shoot");
	}
	
	void continueGame_time()
	{
		MissionData.mCount = MissionData.mCount + 11;
		continueGame ();
		GameObject.Find ("Panel_Mission").SendMessage("restartGame_time");
	}
	
	/// <summary>
	/// Shows the shooter and preview again, hides the lose panel and restarts the music; play
	/// resumes 0.3 s later when resetGameEnd clears pause and gameEnd.
	/// </summary>
	void continueGame()
	{
		_shooter.gameObject.GetComponent<UISprite>().enabled = true;
		_next.gameObject.GetComponent<UISprite>().enabled = true;
		
		losePanel.transform.localPosition = new Vector3(0, -1500f, 0);
		Singleton<AudioManager>.Instance.PlayMusic (Vars.snd.getSnd ("bgm_play"), 1f);
		
		Invoke("resetGameEnd", 0.3f);
	}
	
	void continueCancel()
	{
		Vars.isContinueNotGold = false;
		losePanel.SendMessage("viewImg");
	}
	
	void resetGameEnd()
	{
		GameObject.Find ("char").SendMessage ("idle");
		Vars.pause = false;
		
		gameEnd = false;
	}
	
	/// <summary>
	/// Shows the explanation panel for item 0 to 3, with its name and the localized text from
	/// Ranguage.rang; a missing key makes the dictionary lookup throw. For the guide, the item icon
	/// and effect texture are hidden.
	/// </summary>
	void setItemScript (int itemNum)
	{
		useItemNum = itemNum;
		Panel_ItemScript.SetActive (true);
		UISprite item = Panel_ItemScript.transform.FindChild ("item").GetComponent<UISprite>();
		UILabel label_name = Panel_ItemScript.transform.FindChild ("Label_name").GetComponent<UILabel>();
		UILabel label_script = Panel_ItemScript.transform.FindChild ("Label_script").GetComponent<UILabel>();
		
		item.enabled = true;
		Panel_ItemScript.transform.FindChild ("eff_Texture").GetComponent<UITexture>().enabled = true;
		if (itemNum == 0)
		{
			item.spriteName = "bubble_item_3";
			item.enabled = false;
			Panel_ItemScript.transform.FindChild ("eff_Texture").GetComponent<UITexture>().enabled = false;
			
			label_name.text = "Long Aiming Line";
			label_script.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_0"]);
			label_script.text = Ranguage.rang["itemScript_0"]; 
		}
		if (itemNum == 1)
		{
			item.spriteName = "bubble_item_4";
			label_name.text = "Rainbow Bubble";
			label_script.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_1"]);
			label_script.text = Ranguage.rang["itemScript_1"];
		}
		if (itemNum == 2)
		{
			item.spriteName = "bubble_item_2";
			label_name.text = "Fire Bubble";
			label_script.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_2"]);
			label_script.text = Ranguage.rang["itemScript_2"];
		}
		if (itemNum == 3)
		{
			item.spriteName = "bubble_item_1";
			label_name.text = "Blue Thunder";
			label_script.trueTypeFont = Vars.andoidManager.checkCharTexture(Ranguage.rang["itemScript_3"]);
			label_script.text = Ranguage.rang["itemScript_3"];
		}
	}
	
	void hideUseItemPanel ()
	{
		Panel_ItemScript.SetActive (false);
	}
	
	/// <summary>
	/// Confirming an item unpauses; the item stays armed until it is shot or cancelled.
	/// </summary>
	void itemUseConfirm ()
	{
		Vars.pause = false;
		Panel_ItemScript.SetActive (false);
	}
	
	/// <summary>
	/// Undoes the armed item and refunds it. The guide clears its marks and its cannon line; the
	/// shot items restore the remembered type and destroy their useItem effect. Each branch sets
	/// useItemNum to 0, so the later checks fail and one call refunds at most one item.
	/// </summary>
	void itemUseCancel ()
	{
		Debug.Log ("aaa");
		
		Panel_ItemScript.SetActive (false);
		
		if (useItemNum == 0)
		{
			useItemNum = 0;
			
			GameObject.Find ("isUsed").GetComponent<UISprite> ().enabled = false;
			useItemObj.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
			
			useItem = false;
			isGuide = false;
			
			cannon.useGuideCancel ();
			
			Vars.myItem_0 ++;
			itemCheck ();
		}
		if (useItemNum == 1)
		{
			useItemNum = 0;
			
			_shooter.type = beforeUseItemType;
			useItem = false;
			Destroy (_shooter.transform.FindChild ("useItem").gameObject); //레인보우 지움
			
			Vars.myItem_1 ++;
			itemCheck ();
		}
		if (useItemNum == 2)
		{
			useItemNum = 0;
			
			_shooter.type = beforeUseItemType;
			useItem = false;
			Destroy (_shooter.transform.FindChild ("useItem").gameObject);
			
			Vars.myItem_2 ++;
			itemCheck ();
		}
		if (useItemNum == 3)
		{
			useItemNum = 0;
			
			_shooter.type = beforeUseItemType;
			useItem = false;
			Destroy (_shooter.transform.FindChild ("useItem").gameObject);
			
			Vars.myItem_3 ++;
			itemCheck ();
		}
	}
}
