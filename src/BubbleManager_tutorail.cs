using UnityEngine;
using System.Text;
using System.Collections;
using Soomla;
using System.Collections.Generic;

/// <summary>
/// Needs a BubbleGrid on the same GameObject, fetched in Start. It also looks up scene objects by
/// name, such as CatGuageBar, Panel_UI, Panel_shooter, Panel_Mission, Panel_tutorial, cat and char.
/// GameObject.Find returns null for a missing one, so the first call made on it throws.
/// </summary>
public class BubbleManager_tutorail : MonoBehaviour
{
    //#########################################
    //인스펙터 변수 
	//public
    public GameObject bg;
    /// <summary>
    /// Prefab cloned by GetOneBubbleAtPosition for every board, shooter and next bubble. Its clone
    /// must carry Bubble and UISprite components, because later code fetches them without checks.
    /// </summary>
    public GameObject ball;
    /// <summary>
    /// Score popup prefab. getScore clones one per removed bubble, parents it to bubblePanel and
    /// sends it setScoreTxt with the bubble's score.
    /// </summary>
    public GameObject effect;
    /// <summary>
    /// Explosion prefab that ParkBubble clones for a parked bomb when Vars.catLevel is above 0. It
    /// is then scaled by cat level thresholds like the ones that chose the bomb type.
    /// </summary>
    public GameObject effect_bomb;
    /// <summary>
    /// Receives init when the cat gauge fills and LoadShooterBubble turns the next bubble into a
    /// bomb.
    /// </summary>
    public GameObject effect_change;
    /// <summary>
    /// Receives the aim as _shootingAngle minus 90, so straight up is 0. Also receives the
    /// shooter's type code for its pointer image.
    /// </summary>
    public CannonScript cannon;
    /// <summary>
    /// The fireball, thunder and rainbow prefabs are parented onto the shooter by the item methods
    /// of the same names; only the shooter's type changes how the shot behaves.
    /// </summary>
    public GameObject fireball;
    public GameObject thunder;
    public GameObject rainbow;
    /// <summary>
    /// Cloned by makeThunderEff under Panel_shooter, at the struck bubble's height.
    /// </summary>
    public GameObject thunderEffect;
	/// <summary>
	/// Kept 20 units above _boundRect.top on every unpaused frame, so it follows the ceiling as
	/// shakePanel lowers it.
	/// </summary>
	public GameObject compressor;
    /// <summary>
    /// Reset to 0 by LoadNextLevel and raised by one for each ceiling drop in shakePanel.
    /// </summary>
    private int _compressorLevel;
    /// <summary>
    /// ParkBubble counts parks in _newRoot, and once that count goes past this value with no
    /// mission set, shakePanel lowers the ceiling by one row. With the default 5 this happens on
    /// the sixth park, after which the count starts again from 0.
    /// </summary>
    public int timeBeforeNewRoot = 5;
	/// <summary>
	/// Fraction of a bubble diameter used by IsCloseEnough. Update passes it through
	/// IsFinalParkingIndex to IsCollidingOthers, and lower values let a shot pass nearer to bubbles
	/// before it counts as touching.
	/// </summary>
	public float collisionEpsilon = 0.45f;

    /// <summary>
    /// Parent of parked bubbles and score popups; shakePanel snaps it back to the origin whenever
    /// the ceiling drops.
    /// </summary>
    public GameObject bubblePanel;
	public GameObject bubblePanel_large;
	
	/// <summary>
	/// Parks since the last ceiling drop; LoadNextLevel and shakePanel reset it.
	/// </summary>
	private int _newRoot;
    /// <summary>
    /// Grid of placed bubbles indexed by row and column. Every placement and removal must go
    /// through it so that the count WinOrLose reads stays in step with the scene.
    /// </summary>
    private BubbleGrid _grid;
    /// <summary>
    /// Bubble sitting in the cannon or in flight. Item methods and IsCollidingOthers overwrite its
    /// type during play, so later branches read the type as it is at that moment, not as it was
    /// loaded.
    /// </summary>
    private Bubble _shooter;
    /// <summary>
    /// Preview bubble beside the cannon; LoadShooterBubble copies its type into the new shooter and
    /// then replaces it.
    /// </summary>
    private Bubble _next;
    /// <summary>
    /// Aim in degrees, with 90 straight up. HandleTouchMoved keeps it between G.shootingMinAngle
    /// and 180 minus that value.
    /// </summary>
    private float _shootingAngle = 90.0f;
    /// <summary>
    /// True from StartFire until the shot lands. While it is set, Update reads no aiming input and
    /// StartFire refuses a second shot.
    /// </summary>
    private bool _fired = false;

    /// <summary>
    /// Playfield box. Its left and right edges are the bounce walls and its top is the ceiling that
    /// stops shots. Misc converts between grid indexes and positions relative to it, so moving it
    /// moves every bubble once Recalculate runs.
    /// </summary>
    private LBRect _boundRect;
    /// <summary>
    /// Counts bubbles that never have to be cleared: thorn types, slime and rock each add one when
    /// created. WinOrLose treats the board as cleared when _grid.Count minus this value is 0, so
    /// every such bubble taken out of the grid must also be taken off here.
    /// </summary>
    private int thornCount;

	/// <summary>
	/// Backdrop sprite, kept 740 wide and as tall as the bound box, positioned at the box's bottom.
	/// </summary>
	public UISprite rect;
    /// <summary>
    /// Bubble treated as the lowest one on the board. While it is live its name must be
    /// Ball_row_col, because bubblArrangeCheck and LoadShooterBubble parse its row from it.
    /// WinOrLose ends the game when it drops below y -235.
    /// </summary>
    private Bubble lastBubble;
    public UILabel label;
	/// <summary>
	/// Seconds left in the combo window. OnChain sets it to 2.5 on each removed chain, and Update
	/// resets Vars.linkedScore to 100 when it runs out.
	/// </summary>
	private float comboTime;
    public GameObject handPanel;

    // Used to calculate parking position
    private float _dx, _dy;

    // Keep track of the group of bubbles we check the chain matches
    private bool[,] _visited;
    public static string FB_friend = "";

    //고양이
    private int catAction = 0;
    /// <summary>
    /// Cat gauge bar, whose width is catAction as a percentage of getCatAction(); for instance, 3
    /// loads give 3 / 10 * 100 = 30.
    /// </summary>
    private UISprite catGuage;

    // 행이 담길때 첫행 겹침이 안일어나기 위해 
    private bool isFirst;
	
	/// <summary>
	/// Parent for every bubble created by GetOneBubbleAtPosition until it is moved under
	/// Panel_shooter or bubblePanel.
	/// </summary>
	public GameObject parent;
	/// <summary>
	/// Combo text, which comboHide moves off screen to x -1000.
	/// </summary>
	public UILabel comboTxt;
	
	/// <summary>
	/// The win and lose panels are brought on screen by moving them to the origin; continueGame
	/// moves the lose panel back down to y -1500.
	/// </summary>
	public GameObject winPanel;
	public GameObject losePanel;
	
	/// <summary>
	/// Set once a win or loss is shown. Update then does nothing but the combo countdown and
	/// winCallback returns at once; resetGameEnd clears it after a continue.
	/// </summary>
	private bool gameEnd;
	
	/// <summary>
	/// Timer-mission count-up display. winCountCheck shows this sprite and label, cycles the sprite
	/// through images 1 to 5, and sums 300 bonus points per remaining count in GameEndAddScroe.
	/// </summary>
	public UISprite GameEndObjAtTime;
    public UILabel GameEndObjLabel;
	private int GameEndObjAtTimeImgNum = 1;
    private int GameEndAddScroe;

    /// <summary>
    /// True once an item has converted the current shooter. It blocks further items and the
    /// shooter/next swap, and LoadShooterBubble clears it for each new shooter.
    /// </summary>
    private bool useItem;

    private bool isGuide;
    /// <summary>
    /// Number of shooters loaded before the next bubble becomes a bomb; also the divisor of the cat
    /// gauge width.
    /// </summary>
    private int getCatAction()
    {
        return 10;
    }
    //#########################################
    private enum RemoveType
    {
        /// <summary>
        /// ChainRemoval destroys matched bubbles 0.05 s apart and then looks for detached bubbles.
        /// UnlinkRemoval lets detached bubbles fall 0.01 s apart, then reloads the shooter and
        /// checks the result.
        /// </summary>
        ChainRemoval,
        UnlinkRemoval
    }
    /// <summary>
    /// Rebuilds Ranguage.rang from the text asset at Resources/Lang/KO, one key:value pair per
    /// line. Reading stops at the end of the text or at the first line without a colon, such as an
    /// empty line. A line a:b:c gives key a and value b, and a repeated key makes Dictionary.Add
    /// throw. If the asset is missing, the dictionary stays empty.
    /// </summary>
    void loadLang()
    {
        Ranguage.rang = new Dictionary<string, string>();
        string url = "Lang/KO";
        TextAsset textAsset = (TextAsset)Resources.Load(url, typeof(TextAsset));
        if (textAsset == null)
            return;
        using (FastStringReader sr = new FastStringReader(textAsset.text))
        {
            bool loop = false;
            while (!loop)
            {
                string line = sr.ReadLine();
                if (line == null)
                {
                    loop = true; sr.Close(); break;
                }
                string[] transLine = line.Split(":"[0]);
                if (transLine.Length < 2)
                {
                    loop = true; sr.Close(); break;
                }
                Ranguage.rang.Add(transLine[0], transLine[1]);
            }
        }
    }
    //#########################################
    //초기 변수 세팅
    //#########################################
    void Awake()
    {
    }


    /// <summary>
    /// Copies saved values from PlayerPrefs into Vars; keys never saved read as 0 or as an empty
    /// string. The star and score lists are comma-separated integers parsed by position. Each must
    /// hold at least as many entries as Vars.getStars or Vars.getScores has slots, and int.Parse
    /// throws on a non-number.
    /// </summary>
    void getVars()
    {

        Vars.myGold = PlayerPrefs.GetInt("myGold");

        Vars.myItem_0 = PlayerPrefs.GetInt("myItem_0");
        Vars.myItem_1 = PlayerPrefs.GetInt("myItem_1");
        Vars.myItem_2 = PlayerPrefs.GetInt("myItem_2");
        Vars.myItem_3 = PlayerPrefs.GetInt("myItem_3");

        Vars.lastHeartChargeTime = PlayerPrefs.GetInt("lastHeartChargeTime");

        Vars.myItem_0_lock = PlayerPrefs.GetInt("myItem_0_lock");
        Vars.myItem_1_lock = PlayerPrefs.GetInt("myItem_1_lock");
        Vars.myItem_2_lock = PlayerPrefs.GetInt("myItem_2_lock");
        Vars.myItem_3_lock = PlayerPrefs.GetInt("myItem_3_lock");


        string getStarList = PlayerPrefs.GetString("getStar");
        if (getStarList == "")
        {
            for (int i = 0; i < Vars.getStars.Length; i++)
            {
                Vars.getStars[i] = 0;
            }
        }
        else
        {
            // Vars.totalStar is recomputed only when a star list is saved; with an empty list it
            // keeps whatever value it already had.
            Vars.totalStar = 0;
            string[] getStar = getStarList.Split(","[0]);
            for (int i = 0; i < Vars.getStars.Length; i++)
            {
                Vars.getStars[i] = int.Parse(getStar[i]);
                Vars.totalStar += int.Parse(getStar[i]);
            }
        }
        string getScoreList = PlayerPrefs.GetString("scores");
        if (getScoreList == "")
        {
            for (int i = 0; i < Vars.getScores.Length; i++)
            {
                Vars.getScores[i] = 0;
            }
        }
        else
        {
            string[] getScore = getScoreList.Split(","[0]);
            for (int i = 0; i < Vars.getScores.Length; i++)
            {
                Vars.getScores[i] = int.Parse(getScore[i]);
            }
        }
    }

    /// <summary>
    /// Order matters here. catGuage must be found and _grid and _visited set up before
    /// LoadNextLevel, because loading the level also loads the first shooter, which writes the
    /// gauge width and reads the grid. The method ends with Vars.pause set, so Update handles no
    /// aiming or flight until that flag is cleared.
    /// </summary>
    void Start()
    {
        handPanel.SetActive(false);
        // Entering the tutorial records it as cleared in PlayerPrefs at once, before any shot.
        PlayerPrefs.SetInt("tutorialClear", 1);
        Vars.isTutorial = true;
        Vars_tutorial.step = 1;

        
        Vars.removeBubble = 0;
        Vars.playTime++;
        GameEndObjAtTime.enabled = false;
        GameEndObjLabel.enabled = false;
        Vars.lineOut = false;
        Vars.isContinueNotGold = false;

        //고양이게이지
        catGuage = GameObject.Find("CatGuageBar").GetComponent<UISprite>();
        // catAction is still 0 here, so the gauge starts at width 0.
        catGuage.width = (int)(((float)catAction / getCatAction()) / 100);

        ////사운드 - bg배경 (재료 있음))
        Singleton<AudioManager>.Instance.PlayMusic(Vars.snd.getSnd("bgm_play"), 1f);

        //상단바 숨김
        GameObject.Find("Panel_UI").SendMessage("hideTop");

        //레벨몇인가
        Vars.clearLevel = PlayerPrefs.GetInt("clearLevel");
        GameObject.Find("Label_MyLevel").GetComponent<UILabel>().text = Vars.curStage.ToString();

        //스코어 0
        Vars.score = 0;
        Vars.skull = 0;
        //레벨 로딩
        _grid = GetComponent<BubbleGrid>();
        // Allocates twenty spare rows beyond G.rows; ClearVisitedList resets only the first G.rows
        // rows.
        _visited = new bool[G.rows + 20, G.cols];
        LoadNextLevel();
		
		itemCheck();
        Vars.pause = true;
		
		// When the Google Play connection is up, asks Vars.gpgManager (if set) to load scores and
		// resets Vars.viewRanking.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			if(Vars.gpgManager != null){
				Vars.gpgManager.LoadScore();
			}
			Vars.viewRanking = 0;
		}   
    }
	
	
    /// <summary>
    /// Clears any shooter and next bubble, resets the grid and fixes the stage to -1 before asking
    /// Levels for its data, so this always loads the same board whatever Vars.curStage was. Placed
    /// bubbles start hidden; the arrangement step and LoadShooterBubble then position and reveal
    /// them.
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

        Vars.curStage = -1;
        int levelNumber = Vars.curStage;
        LevelData data = Levels.Instance.GetLevel(levelNumber);

        _grid.Reset();

        GameObject.Find("Panel_UI_Top").SendMessage("setStarPoint");
        GameObject.Find("Panel_Mission").SendMessage("setMission");

        _newRoot = 0;

        // Prepare bounding box		
        float height = Mathf.Sqrt(3) * G.lastLine * G.radius + 2 * G.radius;
        // The box height is G.lastLine row spacings of sqrt(3) * r plus one diameter. If
        // G.lastLine were 10 and G.radius 30, that is 1.732 * 10 * 30 + 60, about 580.
        _boundRect = new LBRect(-365, -268, 730, height);
		
        rect.width = 740;
        rect.height = (int)(_boundRect.top - _boundRect.bottom);

        rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2);
        _compressorLevel = 0;

        // Prepare shooter and next bubble
        if (data != null)
        {
            for (int i = 0; i < G.rows; i++)
            {
                for (int j = 0; j < G.cols; j++)
                {
                    // A 0 cell is empty; any other value is a bubble code that Bubble.CharToType
                    // turns into a type.
                    int cell = data.data[i, j];
                    if (cell != 0)
                    {
                        Bubble b = GetOneBubbleAtPosition(Misc.IndexToPosition(_boundRect, new Index(i, j)), Bubble.CharToType(cell));
                        _grid.Set(i, j, b);
                        // fireRemove, fillNull, makeSlime, bubblArrangeCheck and LoadShooterBubble
                        // recover a bubble's grid index from this Ball_row_col name, so it must
                        // match the cell passed to _grid.Set.
                        b.name = "Ball_" + i + "_" + j;
                        // Because the scan goes row by row, lastBubble ends as the last bubble of
                        // the lowest filled row.
                        lastBubble = b;

                        // Hidden until LoadShooterBubble reveals bubbles below y 630, after any
                        // arrangement shift has been applied.
                        b.GetComponent<UISprite>().enabled = false;
                    }
                }
            }
        }
		
	   // Each path loads exactly one shooter: a true result means arrangeBubble has already called
	   // LoadShooterBubble.
	   if (bubblArrangeCheck())
		{
		}
	   else
	   {
            LoadShooterBubble();
	   }
    }
	
	
	/// <summary>
	/// Shifts the board vertically by an amount set by how many rows lastBubble's row differs from
	/// the row found at y 100, using arrangeBubble. If lastBubble is Ball_8_3 and y 100 maps to row
	/// 5, last is 3 and the shift is 3 * sqrt(3) * r / 2, about 2.6 r. Returns true only when it
	/// arranged, and so already loaded a shooter; on false, callers load one themselves.
	/// </summary>
	private bool bubblArrangeCheck(){
        // Skipped when there is no tracked bubble or it is already falling, so the caller loads
        // the shooter.
        if (lastBubble != null && lastBubble.name != "ball_fall"){
            string[] parse = lastBubble.name.Split("_"[0]);  
            Index idx = Misc.PositionToIndex(_boundRect, new Vector3(0, 100, 0));
            int last = int.Parse(parse[1]) - idx.row; 
			
			// With a mission set, after the first arrangement, a last-row number at or above the
			// reference row number gives a zero shift. arrangeBubble still runs in that case and
			// loads the shooter.
			if(MissionData.m_type != MissionData.MissionType.NONE && isFirst == true && (idx.row - int.Parse(parse[1])) < 1){
				last = 0;
			}
			
            float distance = (Mathf.Sqrt(3) * G.radius / 2) * last;
			
			// With a mission the board is always rearranged; without one, only when last is
			// negative or on the first call.
			if(MissionData.m_type != MissionData.MissionType.NONE){
				arrangeBubble(distance);
				isFirst = true;
				return true;	
			}else if(last < 0){
				arrangeBubble(distance);
				isFirst = true;
				return true;
			}else if(isFirst == false){
				arrangeBubble(distance);
				isFirst = true;
				return true;
			}
        }
		return false;
		   
	}
	
	/// <summary>
	/// Moves the box top and bottom by the same amount, so its height is kept, then repositions
	/// every bubble through Recalculate and resizes the backdrop. It then loads the shooter, so
	/// callers must not load another.
	/// </summary>
	private void arrangeBubble(float distance){
		_boundRect.top += distance;
        _boundRect.bottom += distance;
		_grid.Recalculate(_boundRect); 
		rect.width = 740;
	    rect.height = (int)(_boundRect.top - _boundRect.bottom);
	    rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2); 
		LoadShooterBubble();
	}
	
	private void arrangeBubbleEnd(){
		LoadShooterBubble();
	}

    /// <summary>
    /// The combo countdown runs before the game-end and pause checks, so it keeps ticking on paused
    /// and finished boards.
    /// </summary>
    void Update()
    {
        if (comboTime > 0f)
        {
            comboTime -= Time.deltaTime;
            if (comboTime <= 0f)
            {
                Vars.linkedScore = 100;
            }
        }
        if (gameEnd)
        {
            return;
        }
        // Escape resumes through Panel_Pause when paused and opens the pause panel otherwise.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Vars.pause)
            {
                GameObject.Find("Panel_Pause").SendMessage("resume");
            }
            else
            {
                pause();
            }
        }
        if (Vars.pause)
        {
            return;
        }
        compressor.transform.localPosition = new Vector3(0, _boundRect.top + 20, 0);

        if (!_fired)
        {
            // Both mouse blocks require Vars_tutorial.touchEnable, which ParkBubble clears on
            // every park. On a release frame this first block aims and fires. Unless a press also
            // began that frame, the release branch below then calls HandleTouchEnded again, and
            // StartFire's _fired check makes that second call do nothing.
            if (Input.GetMouseButtonUp(0) && Vars_tutorial.touchEnable)
            {
                Finger finger = new Finger();
                finger.x = Input.mousePosition.x;
                finger.y = Input.mousePosition.y;
                HandleTouchBegan(finger);
                HandleTouchEnded(finger);
            }
            if (Input.GetMouseButtonDown(0) && Vars_tutorial.touchEnable)
            {
                Finger finger = new Finger();
                finger.x = Input.mousePosition.x;
                finger.y = Input.mousePosition.y;
                HandleTouchBegan(finger);
            }
            else if (Input.GetMouseButtonUp(0) && Vars_tutorial.touchEnable)
            {
                Finger finger = new Finger();
                finger.x = Input.mousePosition.x;
                finger.y = Input.mousePosition.y;
                HandleTouchEnded(finger);
            }
            else if (Input.GetMouseButton(0) && Vars_tutorial.touchEnable)
            {
                Finger finger = new Finger();
                finger.x = Input.mousePosition.x;
                finger.y = Input.mousePosition.y;
                HandleTouchMoved(finger);
            }
        }

        // Flight step. IsFinalParkingIndex returns the next position and direction, possibly after
        // a bounce, and whether the shot stops. The direction is stored back so that a bounce
        // carries into the next frame.
        if (_fired)
        {
            Vector3 pos = _shooter.transform.localPosition;
            float x = pos.x;
            float y = pos.y;
            ParkingStateInfo info = IsFinalParkingIndex(G.bubbleSpeed, collisionEpsilon, x, y, _dx, _dy, true);
            _dx = info.dx;
            _dy = info.dy;
            x = info.x;
            y = info.y;

            if (info.final)
            {
                // A thunder shot is snapped to the centre of the cell it reached, then resolved by
                // OnThunder after its one-second effect.
                if (_shooter.type == Bubble.Type.THUNDER)
                {
                    _shooter.transform.localPosition = new Vector3(x, y, -1);
                    Index destIdx = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
                    Vector3 destPos = Misc.IndexToPosition(_boundRect, destIdx);
                    _shooter.transform.localPosition = destPos;
                    StartCoroutine(OnThunder());
                    _fired = false;
                }
                else if (_shooter.type == Bubble.Type.RAIN)
                {
                    ParkBubbleBeforeBling(new Vector3(x, y));
                }
                else if (_shooter.type == Bubble.Type.THORN_COLL)
                {
                    ParkBubble(_shooter.transform.localPosition);
                }
                else if (_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2
                    || _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4
                    || _shooter.type == Bubble.Type.BOMB_5)
                {
                    _fired = false;
                    ParkBubble(_shooter.transform.localPosition);
                }
                else
                {
                    // Ordinary colours land through the bling animation path, as do Null or
                    // thunder-bubble shooters set by IsCollidingOthers.
                    ParkBubbleBeforeBling(new Vector3(x, y));
                }
                _fired = false;
            }
            else
            {
                if (_shooter != null)
                {
                    _shooter.transform.localPosition = new Vector3(x, y, -1);
                }

                // Fire never stops on contact and live bombs keep going through bubbles, so once
                // past y 550 these types, and thunder, are resolved where they are.
                if (_shooter.transform.localPosition.y > 550)
                {
                    if (_shooter.type == Bubble.Type.FIRE)
                    {
                        ParkBubbleBeforeBling(_shooter.transform.localPosition);
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.THUNDER)
                    {
                        StartCoroutine(OnThunder());
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.BOMB_1)
                    {
                        ParkBubble(_shooter.transform.localPosition);
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.BOMB_2)
                    {
                        ParkBubble(_shooter.transform.localPosition);
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.BOMB_3)
                    {
                        ParkBubble(_shooter.transform.localPosition);
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.BOMB_4)
                    {
                        ParkBubble(_shooter.transform.localPosition);
                        _fired = false;
                    }
                    else if (_shooter.type == Bubble.Type.BOMB_5)
                    {
                        ParkBubble(_shooter.transform.localPosition);
                        _fired = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a shot unless one is already flying, plays the preview's move animation and tells the
    /// cat to throw.
    /// </summary>
    void StartFire()
    {
        if (_fired)
        {
            return;
        }
        // Unity's Vector3 inequality is approximate, so only a real offset from the cannon spot
        // blocks the shot.
        if (_shooter.transform.localPosition != GetShooterPosition())
        {
            return;
        }
        _fired = true;
        _next.animation.Play("nextBubbleMove_tuto");
        GameObject.Find("cat").SendMessage("drowBubble");

        // Unit direction of the aim: 90 degrees gives (0, 1) and 60 gives (0.5, 0.866); Update
        // multiplies it by G.bubbleSpeed on each step.
        _dx = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
        _dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);

        if (Vars.sound == 1)
        {
            Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_shoot"));
        }
    }

    /// <summary>
    /// Removes the listed cells one by one with a pause between them, so the bubbles disappear in
    /// sequence. Each one is scored, renamed ball_fall so lastBubble checks skip it, and taken out
    /// of the grid. Empty cells are logged and skipped without a pause. A chain of 5 takes about
    /// 0.25 s before detached bubbles are looked for.
    /// </summary>
    IEnumerator RemoveBubbles(List<Index> bubbles, RemoveType type, Index index)
    {
        Debug.Log("RemoveBubbles " + bubbles.Count);
        for (int i = 0; i < bubbles.Count; i++)
        {

            Bubble b = _grid.Get(bubbles[i]);

            if (b != null)
            {
				getScore(b.gameObject);
				
                b.name = "ball_fall";

                if (type == RemoveType.UnlinkRemoval)
                {
                    FallEffect fall = b.gameObject.AddComponent<FallEffect>();
                    fall.gravity = 3.0f;
                    // The first falling bubble leaves at 15 degrees, the last at 165, and the rest
                    // at random angles between; after the division by 100 the speed is 0.1 to 0.2.
                    // Gravity is switched off on the Rigidbody, whether it was found or added.
                    if (i == 0)
                    {
                        fall.initialAngle = 15.0f;
                    }
                    else if (i == bubbles.Count -1)
                    {
                        fall.initialAngle = 165.0f;
                    }
                    else
                    {
                        fall.initialAngle = Random.Range(15.0f, 175.0f);
                    }
                    fall.initialVelocity = Random.Range(10f, 20f)/ 100;

                    if (b.gameObject.GetComponent<Rigidbody>())
                    {
                        b.gameObject.GetComponent<Rigidbody>().useGravity = false;
                    }
                    else
                    {
                        Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
                        rig.useGravity = false;
                    }
                }
                else
                {
                    // this is a hack where we just delete the object
                    Destroy(b.gameObject);
                }

                _grid.Remove(bubbles[i]);
                if (type == RemoveType.ChainRemoval)
                {
					if(Vars.sound == 1){
						Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"));
					}
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
					if(Vars.sound == 1){
						Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_unchain"));
					}
                    yield return new WaitForSeconds(0.01f);
                }
            }
            else {
                Debug.Log(index.row+","+index.col+"   b == null");
            }
        }
        // After a chain, OnUnlink looks for bubbles no longer connected to the top and removes
        // them, which ends in the unlink branch of this same coroutine.
        if (type == RemoveType.ChainRemoval)
        {
            OnUnlink(index);


        }
        else
        {

            // When bubblArrangeCheck did not already load a shooter, one is loaded only while some
            // bubble outside thornCount remains. If none remains, WinOrLose sees the zero count
            // and declares the result.
            if (bubblArrangeCheck())
            {
            }
            else if (_grid.Count - thornCount > 0)
            {
                LoadShooterBubble();
            }

            WinOrLose();
        }


    }
	
	/// <summary>
	/// Scoring side of every removal. Adds the bubble's score to Vars.score whatever its removeType
	/// and counts skulls in Vars.skull. Takes one off MissionData.tCount for a TARGET under the BUG
	/// target type, and counts the removal in Vars.removeBubble for checkAchivment.
	/// </summary>
	private void getScore(GameObject bubbleObject){
		//점수
		if(bubbleObject.GetComponent<Bubble>().removeType == Bubble.RemoveType.Linked){
			Vars.score += bubbleObject.GetComponent<Bubble>().score;
			
		}else{
			Vars.score += bubbleObject.GetComponent<Bubble>().score;
		}
		
		if(bubbleObject.GetComponent<Bubble>().type == Bubble.Type.Skull){
			Vars.skull ++;
		}
		
        if (bubbleObject.GetComponent<Bubble>().type == Bubble.Type.TARGET)
        {
            if(MissionData.t_type == MissionData.TargetType.BUG){
                MissionData.tCount--;
            }
        }
        // The popup is created at the bubble's local coordinates, reparented under bubblePanel and
        // then set to that local position again, so it appears over the bubble in the panel's
        // space; its scale ends at 1.3.
        GameObject effectTxt = (GameObject)GameObject.Instantiate(effect, bubbleObject.transform.localPosition, Quaternion.identity);
        effectTxt.transform.localScale = new Vector3(0.85f, 0.85f, 1);
        effectTxt.SendMessage("setScoreTxt", bubbleObject.GetComponent<Bubble>().score, SendMessageOptions.DontRequireReceiver);
        effectTxt.transform.parent = bubblePanel.transform;
        effectTxt.transform.localPosition = bubbleObject.transform.localPosition;
        effectTxt.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        Vars.removeBubble++;
	}

    // Helpers
    List<Index> GetChain(Index startIndex)
    {
        // Breadth-first search from startIndex over same-type neighbours. The match type comes
        // from _shooter, not from the cell, so callers must set the shooter's type first, as
        // fillNull does. startIndex must hold a bubble, since it is marked Linked without a null
        // check. Cells are marked visited when queued, so none is added twice, and the start cell
        // comes first in the result.
        Bubble target = _shooter;
        Bubble.Type seedType = target.type;

        List<Index> finalChain = new List<Index>();

        ClearVisitedList();
        List<Index> list = new List<Index>();
        list.Add(startIndex);
        _visited[startIndex.row, startIndex.col] = true;

        while (list.Count != 0)
        {
            Index visit = list[0];
            list.RemoveAt(0);
            _grid.Get(visit.row, visit.col).setRemoveType(Bubble.RemoveType.Linked);
            finalChain.Add(visit);


            Index[] indexes = Misc.GetNeighbours(visit);
            foreach (Index next in indexes)
            {
                if (InNewChain(next, seedType))
                {
                    list.Add(next);
                    _visited[next.row, next.col] = true;
                }
            }
        }
        return finalChain;
    }

    void ClearVisitedList()
    {
        for (int i = 0; i < G.rows; i++)
        {
            for (int j = 0; j < G.cols; j++)
            {
                _visited[i, j] = false;
            }
        }
    }

    /// <summary>
    /// Finds bubbles no longer held up. It flood-fills from every non-thorn bubble in row 0 through
    /// non-thorn neighbours, then returns every other non-thorn bubble, marked Unlinked. Thorns
    /// neither fall nor carry the connection.
    /// </summary>
    List<Index> GetUnlinked()
    {
        List<Index> unlinked = new List<Index>();
        ClearVisitedList();
        for (int j = 0; j < G.cols; j++) {
            if (_grid.Get(0, j) != null){
                if (!_grid.Get(0,j).isThorn){
                    unlinked.Add(new Index(0, j));
                    _visited[0, j] = true;
                }
            }
		}

        // The seed list doubles as the queue, so it is empty when the fill ends; the result is
        // built afresh below.
        while (unlinked.Count != 0)
        {
            Index visit = unlinked[0];
            unlinked.RemoveAt(0);
			
            Index[] indexes = Misc.GetNeighbours(visit);
            foreach (Index next in indexes)
            {
                if (IsIndexValid(next))
                {
                    if (!_visited[next.row, next.col] && _grid.Get(next) != null)
                    {
                        if (!_grid.Get(next).isThorn)
                        {
                            unlinked.Add(next);
                            _visited[next.row, next.col] = true;
                        }
                    }
                }
            }
        }

        List<Index> fallingBubbles = new List<Index>();
        for (int i = 0; i < G.rows; i++)
        {
            for (int j = 0; j < G.cols; j++)
            {
                if (_grid.Get(i, j) != null && !_visited[i, j])
                {
                    if (!_grid.Get(i, j).isThorn)
                    {
                        _grid.Get(i, j).setRemoveType(Bubble.RemoveType.Unlinked);
                        fallingBubbles.Add(new Index(i, j));
                    }
                } else if(_grid.Get(i,j) != null){
					lastBubble = _grid.Get(i,j);
				}
            }
        }
        return fallingBubbles;
    }

    /// <summary>
    /// Bounds test done before any _visited or grid lookup of a neighbour index.
    /// </summary>
    bool IsIndexValid(Index index)
    {
        return
            index.row >= 0 && index.row < G.rows &&
            index.col >= 0 && index.col < G.cols;
    }

    /// <summary>
    /// A neighbour joins the chain only if it is on the board, not yet visited, occupied and of
    /// exactly the seed type; a None seed never matches.
    /// </summary>
    bool InNewChain(Index next, Bubble.Type type)
    {
        if (IsIndexValid(next) && !_visited[next.row, next.col] && _grid.Get(next) != null)
        {
            Bubble neighbour = _grid.Get(next);
            if ((type != Bubble.Type.None && neighbour.type == type))
            {
                return true;
            }
        }
        return false;
    }
    //#####################################################
    #region Shooting

    Vector3 GetShooterPosition()
    {
        // Fixed cannon position in Panel_shooter space. StartFire compares the shooter against it,
        // and HandleTouchMoved and HandleTouchEnded measure input from it.
        return new Vector3(0f, -324, -1);
    }
    Vector3 GetNextPosition()
    {
		return new Vector3(174, -331, -1);
    }
	
    /// <summary>
    /// Tutorial steps pick a fixed next colour so the scripted lesson always matches the board;
    /// steps past 10 get Color2.
    /// </summary>
    public void LoadShooterBubble()
    {
		
		// From the second tutorial step on, Panel_tutorial is asked to build its box before the
		// new bubble appears.
		if(Vars_tutorial.step > 1){
			GameObject.Find("Panel_tutorial").SendMessage("makeBox");
		}
		
        // With an empty grid no bubble is made, but _fired is still cleared and lastBubble is
        // still rescanned below.
        if (_grid.Count > 0)
        {
            // Only the first call creates a Color4 preview. After that, the shooter takes the
            // preview's type, and the old preview object is destroyed and replaced.
            if (_next == null)
            {
                _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color4);
            }
            useItem = false;
            _shooter = GetOneBubbleAtPosition(GetShooterPosition(), _next.type);
            _shooter.name = "shooter";
            _shooter.transform.parent = GameObject.Find("Panel_shooter").transform;
            _shooter.transform.localPosition = GetShooterPosition();
            cannon.setPointImg((int)_shooter.type);
            Destroy(_next.gameObject);
            // Every load advances the cat gauge. At 10 loads the replacement preview is a bomb
            // whose strength follows Vars.catLevel (for example, 12 gives BOMB_3), and the count
            // restarts.
            catAction++;
            catGuage.width = (int)(((float)catAction / getCatAction()) * 100);

            if (catAction == getCatAction())
            {
                if (Vars.catLevel >= 20)
                {
                    _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_5);
                }
                else if (Vars.catLevel >= 15)
                {
                    _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_4);
                }
                else if (Vars.catLevel >= 10)
                {
                    _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_3);
                }
                else if (Vars.catLevel >= 5)
                {
                    _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_2);
                }
                else
                {
                    _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.BOMB_1);
                }

                catAction = 0;
                effect_change.SendMessage("init");
            }
            else
            {
				if(Vars_tutorial.step == 1){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color5);	
				}
				
				if(Vars_tutorial.step == 2){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color4);	
				}
				
				if(Vars_tutorial.step == 3){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color1);	
				}
				
				if(Vars_tutorial.step == 4){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color5);	
				}
				
				if(Vars_tutorial.step == 5){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color5);	
				}
				
				if(Vars_tutorial.step == 6){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color4);	
				}
				
				if(Vars_tutorial.step == 7){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color4);	
				}
				
				if(Vars_tutorial.step == 8){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color5);	
				}
				
				if(Vars_tutorial.step == 9){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color1);	
				}
				if(Vars_tutorial.step == 10){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color2);	
				}
				
				if(Vars_tutorial.step > 10){
					_next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color2);	
				}
            }
            _next.name = "next";
            _next.transform.parent = GameObject.Find("Panel_shooter").transform;
            _next.transform.localPosition = GetNextPosition();
            // The shooter gets a Rigidbody without gravity, which ParkBubbleBeforeBling destroys
            // when the shot lands.
            Rigidbody rig = _shooter.gameObject.AddComponent<Rigidbody>();
            rig.useGravity = false;
			
			// Under a SHOOT mission, each loaded shooter uses up one of MissionData.mCount.
			if(MissionData.m_type == MissionData.MissionType.SHOOT){
				MissionData.mCount--;    
			}
        }

        _fired = false;
		
		if(lastBubble == null){
			return;
		}else{
	        // Scans from the bottom row up. Bubbles below y 630 are revealed, lastBubble moves to
	        // any bubble in a higher-numbered row than its parsed row, and slime bubbles run their
	        // own count check.
	        string[] parse = lastBubble.name.Split("_"[0]);

			for (int i = G.rows - 1; i >= 0; i--)
			{
				for (int j = 0; j < G.cols; j++)
				{
					Bubble b = _grid.Get(i, j);
					if (b != null)
					{
						if (b.transform.localPosition.y < 630){
							b.GetComponent<UISprite>().enabled = true;
						}
                        if (int.Parse(parse[1]) < i) {
                           lastBubble = _grid.Get(i, j);
                           parse = lastBubble.name.Split("_"[0]);
                        }
						if(b.isSlime == true){
							b.checkSlimeCount();
						}
					}
				}
			}
		}
    }
    /// <summary>
    /// Swaps the shooter and preview types and images. It is refused after an item, so the item's
    /// type cannot be moved to the preview.
    /// </summary>
    private void changeBubble()
    {
        if (useItem == true)
        {
            return;
        }

        Bubble.Type tempType = _shooter.type;

        _shooter.type = _next.type;
        _shooter.setImg((int)_shooter.type);
        _next.type = tempType;
        _next.setImg((int)_next.type);
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_change"));
		}
        cannon.setPointImg((int)_shooter.type);
    }


    /// <summary>
    /// Clones the ball prefab; after reparenting under parent, the given position becomes its local
    /// position. With no type given, it picks a random colour from the types already on the board.
    /// Thorn types also get their creeper decoration, and thorn, slime and rock types each add one
    /// to thornCount.
    /// </summary>
    Bubble GetOneBubbleAtPosition(Vector3 position, Bubble.Type type = Bubble.Type.None)
    {
        GameObject go = (GameObject)GameObject.Instantiate(ball, position, Quaternion.identity);
		go.transform.localScale = new Vector3(0.85f,0.85f,1);
		Vector3 spawnPos = go.transform.localPosition;
		go.transform.parent = parent.transform;
		go.transform.localPosition = spawnPos;
		go.transform.localScale = new Vector3(1,1,1);
        if (type == Bubble.Type.None)
        {
            type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
        }

        Bubble bubble = go.GetComponent<Bubble>();
        bubble.setImg((int)type);
        bubble.type = type;


        if (bubble.type == Bubble.Type.THORN_L
        || bubble.type == Bubble.Type.THORN_ML
        || bubble.type == Bubble.Type.THORN_R
        || bubble.type == Bubble.Type.THORN_MR)
        {
            thornCount++;
            makeCreeper(bubble, (int)bubble.type);
        }

        if (bubble.type == Bubble.Type.SLIME)
        {
            thornCount++;
        }
        
        if (bubble.type == Bubble.Type.Rock)
        {
            thornCount++;
        }

        return bubble;
	}
	
	
	/// <summary>
	/// Hides the bubble's own sprite and renames it creeper. For type codes other than 32 and 34,
	/// it adds a child sprite named creeper from the same atlas at depth 10. Code 33 pivots it on
	/// its left at x -40; code 31 mirrors it horizontally with a right pivot. Nothing is done when
	/// this manager already has a child named Creeper.
	/// </summary>
	private void makeCreeper(Bubble bubble, int typeCode){
		if(transform.FindChild("Creeper")){
			return;
		}
		bubble.name = "creeper";
        bubble.GetComponent<UISprite>().enabled = false;
		if(typeCode == 32 || typeCode == 34){
			return;
		}
		GameObject creeper = new GameObject();
		creeper.name = "Creeper"+typeCode;
        UISprite creeperSprite = creeper.AddComponent<UISprite>();
		creeper.transform.parent = bubble.gameObject.transform;
		creeperSprite.atlas = bubble.GetComponent<UISprite>().atlas;
		creeperSprite.spriteName = "creeper";
		creeperSprite.MakePixelPerfect();
		creeperSprite.depth = 10;
		
		if(typeCode == 33){
			creeperSprite.transform.localScale = new Vector3(1,0.7f,1);
			creeperSprite.pivot = UIWidget.Pivot.Left;
			creeperSprite.transform.localPosition = new Vector3(-40,0,0);
		}
		if(typeCode == 31){
			creeperSprite.transform.localScale = new Vector3(-1,0.7f,1);
			creeperSprite.pivot = UIWidget.Pivot.Right;
			creeperSprite.transform.localPosition = new Vector3(-(float)(creeperSprite.width-40),0,0);
		}
	}

    #endregion


    #region Collision

    /// <summary>
    /// Moves the shot one step of speed along (dx, dy) and reports where it is and whether it
    /// stops. Hitting a side wall clamps x to one radius inside the wall and reverses dx, so a step
    /// ending 4 units past the left limit is put back on the limit and goes on with dx negated.
    /// Reaching one radius below the top stops it; otherwise IsCollidingOthers decides, and a fire
    /// shot never stops on contact.
    /// </summary>
    ParkingStateInfo IsFinalParkingIndex(float speed, float epsilon, float x, float y, float dx, float dy, bool playSound = false)
    {
        bool final = false;

        // Check the future position based on the speed of the bubble
        x += dx * speed;
        y += dy * speed;
        // Check collisions with walls (left, right or top)
        if (x < _boundRect.left + G.radius)
        {
            x = _boundRect.left + G.radius;
            dx *= -1.0f;
			
				if(Vars.sound == 1){
            		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_rebound"));
				}
        }
        if (x > _boundRect.right - G.radius)
        {
            x = _boundRect.right - G.radius;
            dx *= -1.0f;
            
				if(Vars.sound == 1){
            		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_rebound"));
				}
        }
        if (y > _boundRect.top - G.radius)
        {
            y = _boundRect.top - G.radius;
            final = true;
        }
        if (final == false)
        {
            // IsCollidingOthers is not a pure test: within the same call it can change _shooter's
            // type, remove bubbles, clear _fired and start coroutines.
            if (IsCollidingOthers(new Vector3(x, y), epsilon))
            {
                final = true;
				
				if(_shooter.type == Bubble.Type.FIRE){
					final = false;
				}
            }
        }
		
		// When the stopping cell is taken, the shot is stepped back along its path and the x and y
		// returned lie on the free cell's centre; a free cell is left for the caller to snap.
		if(final == true){
            Index destIdx = Misc.PositionToIndex(_boundRect, new Vector3(x, y));
            if (_grid.Get(destIdx) != null)
            {
                // If the snapped cell is occupied, walk back two steps at a time along the path
                // until the cell it snaps to is free, then snap to that cell.
                while (_grid.Get(Misc.PositionToIndex(_boundRect, new Vector3(x, y))) != null)
                {
                    x -= dx * 2;
                    y -= dy * 2;
                }
                destIdx = Misc.PositionToIndex(_boundRect, new Vector3(x, y));
                Vector3 newPos = Misc.IndexToPosition(_boundRect, destIdx);
                x = newPos.x;
                y = newPos.y;
            }
		}

        return new ParkingStateInfo(final, x, y, dx, dy);
    }

    /// <summary>
    /// Scans bubbles from the bottom row up, and the first one within collision distance decides,
    /// except that fire and live bombs remove what they touch and keep scanning. Touching a thorn
    /// turns any shot into a zero-score THORN_COLL. A bomb removes one bubble per touch, counting
    /// bombCount down, and stops when the count reaches 0 or it touches a thunder bubble; a bomb
    /// with no count left falls through to the ordinary branch.
    /// </summary>
    public bool IsCollidingOthers(Vector3 shooterPosition, float epsilon)
    {
        for (int i = G.rows - 1; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble other = _grid.Get(i, j);
                if (other != null)
                {
                    Vector3 pos = other.transform.localPosition;
                    if (IsCloseEnough(shooterPosition, pos, epsilon))
                    {
						if(other.isThorn == true){
							_shooter.type = Bubble.Type.THORN_COLL;
							_shooter.setScore(0);
							return true;
						}
						
						if(_shooter.type == Bubble.Type.FIRE){
							if(other.isThorn == true){
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);
							}
							
						}else if(_shooter.type == Bubble.Type.BOMB_1 && _shooter.bombCount > 0){
							
							if(other.isThorn == true || other.type == Bubble.Type.BUBBLE_THUNDER){
							
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);	
								
								_shooter.bombCount--;
								if (_shooter.bombCount == 0)
								{
									ParkBubbleBeforeBling(_shooter.transform.localPosition);
									_fired = false;	
									return true;	
								}
							}
							
						}else if(_shooter.type == Bubble.Type.BOMB_2  && _shooter.bombCount > 0){
							
							if(other.isThorn == true || other.type == Bubble.Type.BUBBLE_THUNDER){
							
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);
								
								_shooter.bombCount--;
								if (_shooter.bombCount == 0)
								{
									ParkBubbleBeforeBling(_shooter.transform.localPosition);
									_fired = false;	
									return true;	
								}							}
						
						}else if(_shooter.type == Bubble.Type.BOMB_3  && _shooter.bombCount > 0){
							
							if(other.isThorn == true || other.type == Bubble.Type.BUBBLE_THUNDER){

								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);	
								
								_shooter.bombCount--;
								if (_shooter.bombCount == 0)
								{
									ParkBubbleBeforeBling(_shooter.transform.localPosition);
									_fired = false;	
									return true;	
								}							}
						
						}else if(_shooter.type == Bubble.Type.BOMB_4  && _shooter.bombCount > 0){
							
							if(other.isThorn == true || other.type == Bubble.Type.BUBBLE_THUNDER){
							
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);	
								
								_shooter.bombCount--;
								if (_shooter.bombCount == 0)
								{
									ParkBubbleBeforeBling(_shooter.transform.localPosition);
									_fired = false;	
									return true;	
								}
							}
						
						}else if(_shooter.type == Bubble.Type.BOMB_5  && _shooter.bombCount > 0){
							
							if(other.isThorn == true || other.type == Bubble.Type.BUBBLE_THUNDER){
							
								ParkBubbleBeforeBling(_shooter.transform.localPosition);
								_fired = false;	
								return true;
							}else{
								if(Vars.sound == 1){
									Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
								}
								
								fireRemove(other);
								
								_shooter.bombCount--;
								if (_shooter.bombCount == 0)
								{
									ParkBubbleBeforeBling(_shooter.transform.localPosition);
									_fired = false;	
									return true;	
								}
							}
						}else{
							// Rainbow: the first touch sets isNull and starts rainMotion on the
							// touched bubble; later touches in the same flight only report a stop.
							if(_shooter.type == Bubble.Type.RAIN){
								
								if(_shooter.isNull == true){
									_fired = false;
									return true;
								}
								
								_fired = false;
								_shooter.isNull = true;
								StartCoroutine(rainMotion(other));
								return true;
							}
						
	                        // An empty Null cell takes the shooter's colour, the shooter becomes
	                        // Null, and fillNull moves it into that cell. When Update then parks
	                        // the Null shooter, ParkBubbleBeforeBling passes it to ParkBubble,
	                        // which only clears isNull, so placement is left to fillNull.
	                        if (other.type == Bubble.Type.Null)
	                        {
								_fired = false;
								_shooter.isNull = true;
								other.type = _shooter.type;
								_shooter.type = Bubble.Type.Null;
								StartCoroutine(fillNull(other));
								return true;
	                        }
							
							// A random cell keeps its type; fillNull gives the shooter a random
							// board colour instead.
							if(other.type == Bubble.Type.BUBBLE_RANDOM){
								_fired = false;
								_shooter.isNull = true;
								_shooter.type = Bubble.Type.Null;
								StartCoroutine(fillNull(other));
								return true;
							}
							
							// A thunder cell turns the shooter into BUBBLE_THUNDER, which the
							// landing path leaves alone, and thunderBubble clears the cell's row
							// after a second.
							if(other.type == Bubble.Type.BUBBLE_THUNDER){
								_fired = false;
								_shooter.type = Bubble.Type.BUBBLE_THUNDER;
								StartCoroutine(thunderBubble(other));
								return true;
							}
							
	                        // Any other contact stops an ordinary shot.
	                        return true;
						}
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Landing entry for most shots. It plays the collision sound, removes the Rigidbody and,
    /// unless isNull is set, snaps the shooter to the centre of the cell under it. A Null shooter
    /// goes straight to ParkBubble, and thunder-bubble and bomb shooters stop here. Everything else
    /// plays BlingMotion, whose BlingEnd parks the shooter 0.15 s later.
    /// </summary>
    void ParkBubbleBeforeBling(Vector3 currentPosition){
		
        if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
		}
		
		Index finalIndex = Misc.PositionToIndex(_boundRect, currentPosition);
		
			Vector3 finalPos = Misc.IndexToPosition(_boundRect, finalIndex);

            // Remove velocity
            Destroy(_shooter.GetComponent<Rigidbody>());
            // Move bubble object to the empty slot
			if(_shooter.isNull == false){
            _shooter.transform.localPosition = finalPos;
			}

            if(_shooter.type == Bubble.Type.Null){
                ParkBubble(Misc.IndexToPosition(_boundRect, finalIndex));
            }else{
				if(_shooter.type == Bubble.Type.BUBBLE_THUNDER){ 
				}else if(_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2
						|| _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4
						|| _shooter.type == Bubble.Type.BOMB_5){
				}else{
					BlingMotion(finalIndex);
				}
            }
		
    }
	/// <summary>
	/// Makes the up to six hex neighbours of idx react, passing codes 1 to 6 for, in order, the two
	/// upper neighbours, the right one, the two lower ones and the left one. Odd rows pair a cell
	/// with the same and the next column in the rows above and below; even rows use the previous
	/// and the same column. So for (3, 4) the upper pair is (2, 4) and (2, 5), and for (4, 4) it is
	/// (3, 3) and (3, 4).
	/// </summary>
	void BlingMotion(Index idx){
		Bubble b = _grid.Get(idx.row, idx.col);
		if (idx.row > 0){
            if (idx.row % 2 == 1){
				b = _grid.Get(idx.row - 1, idx.col);
				if(b != null){
					b.bling(1);
				}
				
				if (idx.col < 10){
					b = _grid.Get(idx.row - 1, idx.col + 1);
					if(b != null){
						b.bling(2);
					}
				}
            }else{
				if (idx.col > 0){
					b = _grid.Get(idx.row - 1, idx.col - 1);
					if(b != null){
						b.bling(1);
					}
				}
				
				b = _grid.Get(idx.row - 1, idx.col);
				if(b != null){
					b.bling(2);
				}
                
            }
        }

        if (idx.col < 10)
        {
            b = _grid.Get(idx.row, idx.col + 1);
			if(b != null){
				b.bling(3);
			}
        }

        if (idx.row % 2 == 1)
        {
            b = _grid.Get(idx.row + 1, idx.col);
			if(b != null){
				b.bling(4);
			}
			
			b = _grid.Get(idx.row + 1, idx.col + 1);
			if(b != null){
				b.bling(5);
			}
        }else{
			if (idx.col > 0){
				b = _grid.Get(idx.row + 1, idx.col - 1);
				if(b != null){
					b.bling(4);
				}
			}
			
			b = _grid.Get(idx.row + 1, idx.col);
			if(b != null){
				b.bling(5);
			}
            
        }

		if (idx.col > 0)
        {
            b = _grid.Get(idx.row, idx.col - 1);
			if(b != null){
				b.bling(6);
			}
        }
		
		// BlingEnd parks the shooter 0.15 s later, after the neighbour reaction has started.
		Invoke("BlingEnd",0.15f);
	}
	
	/// <summary>
	/// Thunder and bomb shots are parked by their own paths, so the delayed park skips them. Any
	/// other shooter is snapped again from its current position and parked.
	/// </summary>
	void BlingEnd(){
		
		if(_shooter.type == Bubble.Type.THUNDER || _shooter.type == Bubble.Type.BUBBLE_THUNDER){
			return;
		}else if(_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2
			|| _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4
			|| _shooter.type == Bubble.Type.BOMB_5){
			return;
		}
		Index finalIndex = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
		ParkBubble(Misc.IndexToPosition(_boundRect, finalIndex));
				
	}

    /// <summary>
    /// Final step of every landing. It clears Vars_tutorial.touchEnable, so Update ignores touches
    /// until that flag is set true again, and counts the park toward the ceiling drop. Destroy
    /// takes effect at the end of the frame, so _shooter's type and position can still be read
    /// after it is called below.
    /// </summary>
    void ParkBubble(Vector3 currentPosition)
    {
		Vars_tutorial.touchEnable = false;
		_newRoot++;
		
		if(_shooter.type == Bubble.Type.FIRE || _shooter.type == Bubble.Type.RAIN || _shooter.type == Bubble.Type.THUNDER){
			
			// Fire, rainbow and thunder shooters never join the grid. Thunder clears its row, fire
			// drops whatever is no longer attached, and rainbow has already started rainMotion.
			_fired = false;
			Index destIdx = Misc.PositionToIndex(_boundRect,_shooter.transform.localPosition);
			Destroy(_shooter.gameObject);
			
			if(_shooter.type == Bubble.Type.THUNDER){
				
				removeThunderChain(destIdx);
			}
			
			if(_shooter.type == Bubble.Type.FIRE){
				if(Vars.sound == 1){
					Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"));
				}
				
				OnUnlink(destIdx);
			}
			
			shakePanel();	
			
		}else if(_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2
				|| _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4
				|| _shooter.type == Bubble.Type.BOMB_5){	
			
			_fired = false;
			
			Index destIdx = Misc.PositionToIndex(_boundRect,_shooter.transform.localPosition);
			
			// Bomb effect scale by cat level: 20 and up gives 2, 15 and up 1.5, 10 and up 1, lower
			// 0.8; so catLevel 12 gives 1.
			if(Vars.catLevel > 0){
				GameObject bombEffect = (GameObject)GameObject.Instantiate(effect_bomb,_shooter.transform.localPosition, Quaternion.identity);
				bombEffect.transform.localScale = new Vector3(0.85f,0.85f,1);
		        bombEffect.SendMessage("setScoreTxt", 100, SendMessageOptions.DontRequireReceiver);
				bombEffect.transform.parent = bubblePanel.transform;
				bombEffect.transform.localPosition = _shooter.transform.localPosition;
				
				if(Vars.catLevel >= 20){
					bombEffect.transform.localScale = new Vector3(2f,2f,1);
				}else if(Vars.catLevel >= 15){
					bombEffect.transform.localScale = new Vector3(1.5f,1.5f,1);
				}else if(Vars.catLevel >= 10){
					bombEffect.transform.localScale = new Vector3(1f,1f,1);
				}else if(Vars.catLevel >= 0){
					bombEffect.transform.localScale = new Vector3(0.8f,0.8f,1);
				}
			}
			
			Destroy(_shooter.gameObject);
			
			if(Vars.sound == 1){
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_fire"));
			}
		
			
			OnUnlink(destIdx);
						
		}else{
			// A shooter that filled a Null or random cell is placed by fillNull, so here the flag
			// is only reset.
			if(_shooter.isNull == true){
				_shooter.isNull = false;
				return;	
			}else if(_shooter.type == Bubble.Type.THORN_COLL){
				_fired = false;
				Index destIdx = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
				
				_grid.Remove(destIdx);
				getScore(_shooter.gameObject);
				
				Destroy(_shooter.gameObject);
				OnUnlink(destIdx);
                shakePanel();
				return;
			}
			
	        // If the target cell is already occupied, the shooter is left as it is and nothing
	        // further happens for this shot.
	        Index finalIndex = Misc.PositionToIndex(_boundRect, currentPosition);
	        Vector3 finalPos = Misc.IndexToPosition(_boundRect, finalIndex);
	
	        if (_grid.Get(finalIndex) != null)
	        {
	            return;
	        }
	
	        // Naming the bubble after its cell keeps it findable by the name-parsing methods.
	        // OnChain runs only after the bubble is in the grid, because GetChain starts from that
	        // cell.
	        _shooter.name = "Ball_" + finalIndex.row + "_" + finalIndex.col;
	        _shooter.transform.parent = bubblePanel.transform;
	        _shooter.transform.localPosition = finalPos;

	        _grid.Set(finalIndex, _shooter);

            OnChain(finalIndex);
            
            shakePanel();
			
		}
		

    }
	
	/// <summary>
	/// Acts only with no mission. Once _newRoot passes timeBeforeNewRoot, the count restarts,
	/// bubblePanel returns to the origin, and the ceiling comes down one row spacing, sqrt(3) *
	/// G.radius, about 52 for a radius of 30. Recalculate then repositions the bubbles against the
	/// new top.
	/// </summary>
	private void shakePanel(){
        if (_newRoot == timeBeforeNewRoot - 1 && MissionData.m_type == MissionData.MissionType.NONE)
        {
            
        }
        else if (_newRoot > timeBeforeNewRoot && MissionData.m_type == MissionData.MissionType.NONE)
        {
            _newRoot = 0;
            bubblePanel.transform.localPosition = new Vector3(0,0,0);
			
            float distance = Mathf.Sqrt(3) * G.radius;
            _compressorLevel++;

            _boundRect.top -= distance;
            _grid.Recalculate(_boundRect);
        }
	}

    #endregion

    #region Input

    /// <summary>
    /// Ignores z, so depth offsets between panels never affect contact.
    /// </summary>
    bool IsCloseEnough(Vector3 pos1, Vector3 pos2, float collisionEpsilon)
    {
        float dx = pos1.x - pos2.x;
        float dy = pos1.y - pos2.y;

        float distSqr = dx * dx + dy * dy;


        // Squared threshold compared against squared distance to avoid a square root: with radius
        // r and epsilon 0.45, bubbles collide when closer than 2*r*0.45 = 0.9r, so a shot may stop
        // inside a taken cell, which IsFinalParkingIndex then walks it back out of.
        float maxDistSqr = 2 * G.radius * collisionEpsilon * 2 * G.radius * collisionEpsilon;
        return distSqr <= maxDistSqr;
    }

    public void HandleTouchBegan(Finger f)
    {
        HandleTouchMoved(f);
    }

    /// <summary>
    /// Maps the pointer from pixels to a 768 by 1280 space centred on the screen. On a 1080 by 1920
    /// screen, a touch at (540, 1200) becomes (0, 160), and the angle from the cannon at (0, -324)
    /// is atan2(484, 0) = 90 degrees. Points less than 50 units above the cannon are ignored, and
    /// the angle is kept away from horizontal by G.shootingMinAngle.
    /// </summary>
    public void HandleTouchMoved(Finger f)
    {

        float x = (f.x - Screen.width / 2) * (768f / Screen.width);
        float y = (f.y - Screen.height / 2)*(1280f / Screen.height);



        Vector3 shooterPos = GetShooterPosition();
        if (y >= shooterPos.y + 50)
        {
            _shootingAngle = Mathf.Rad2Deg * Mathf.Atan2(y - shooterPos.y, x - shooterPos.x);
            _shootingAngle = Mathf.Clamp(_shootingAngle, 0.0f + G.shootingMinAngle, 180.0f - G.shootingMinAngle);
            cannon.setAngle(_shootingAngle - 90);
        }

    }

    public void HandleTouchCanceled(Finger f)
    {
    }

    /// <summary>
    /// Fires only when the release point is at least 50 units above the cannon, using whatever
    /// angle the last aim set; the release x is not used.
    /// </summary>
    public void HandleTouchEnded(Finger f)
    {

        float y = (f.y - Screen.height / 2) * (1280f / Screen.height);
        Vector3 shooterPos = GetShooterPosition();
        if (y >= shooterPos.y + 50)
        {
            StartFire();
        }
    
    }
    #endregion

    //#####################################################
    #region Misc


    void OnChain(Index index)
    {
        // The chain includes the parked bubble itself, so it plus two touching bubbles of its type
        // is enough. A chain that arrives while the previous combo window is still open schedules
        // comboHide one second later, and the window is then set to 2.5 s. Shorter chains end the
        // shot: the board may realign, a shooter is loaded and WinOrLose runs.
        List<Index> chain = GetChain(index);
        if (chain.Count >= 3)
        {
			if(comboTime > 0f){
               Invoke("comboHide",1.0f);
			}
			comboTime = 2.5f;
            StartCoroutine(RemoveBubbles(chain, RemoveType.ChainRemoval, index));
        }
        else
        {
			if(bubblArrangeCheck())
			{
			}
            else{
				LoadShooterBubble();
			}
			
			WinOrLose();
        }
    }
	
	void comboHide(){
		comboTxt.transform.localPosition = new Vector3(-1000,-221,-4);
	}

    /// <summary>
    /// Starts removing every bubble that GetUnlinked finds. An empty list still reaches the unlink
    /// branch, which loads the next shooter and checks the result.
    /// </summary>
    void OnUnlink(Index index)
    {
        List<Index> unlinked = GetUnlinked();
        StartCoroutine(RemoveBubbles(unlinked, RemoveType.UnlinkRemoval, index));
    }
	
	//####################
	
	void WinOrLose()
    {
        // Thorn-type bubbles that have moved below y -100 are removed first and taken off
        // thornCount, so they cannot block the clear test.
        for (int i = G.rows - 1; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble b = _grid.Get(i, j);
                if (b != null) {
                    if(b.type == Bubble.Type.THORN_L
                    || b.type == Bubble.Type.THORN_ML
                    || b.type == Bubble.Type.THORN_R
                    || b.type == Bubble.Type.THORN_MR){
                
                        if(b.transform.localPosition.y < -100){
                            b.removeThorn();
                            _grid.Remove(new Index(i,j));
                            thornCount--;
                        }
                    }
                }
            }
        }
        // The board counts as cleared when only thorn, slime and rock remain. Then, with the BUG
        // target every target must be gone, with the STAR target Vars.starComplete must reach
        // tCount, and any other target type wins outright.
        if (_grid.Count - thornCount == 0)
        {
            if (MissionData.t_type == MissionData.TargetType.BUG)
            {
                if (MissionData.tCount <= 0)
                {
                    winCallback();
                }
                else
                {
                    loseCallback();
                }
            }else if (MissionData.t_type == MissionData.TargetType.STAR)
            {
                if (Vars.starComplete >= MissionData.tCount)
                {
                    winCallback();
                }
                else
                {
                    loseCallback();
                }
            }
            else
            {
                winCallback();
            }
            return;
        }
		
        // Otherwise the round is lost when the tracked lowest bubble is below y -235, unless it is
        // falling, a creeper or itself a thorn type; Vars.lineOut marks that cause.
        if (lastBubble.transform.localPosition.y < -235 && lastBubble.name != "ball_fall" && lastBubble.name != "creeper")
        {
			if(lastBubble.type != Bubble.Type.THORN_L 
              && lastBubble.type != Bubble.Type.THORN_ML
              && lastBubble.type != Bubble.Type.THORN_R
              && lastBubble.type != Bubble.Type.THORN_MR) 
			{
			Vars.lineOut = true;
            loseCallback();
			}
        }
    }
    /// <summary>
    /// Adds this round's removed-bubble count to the saved lifetime total and writes it back.
    /// </summary>
    void checkAchivment(){
        Vars.totalRemoveBubble = PlayerPrefs.GetInt("totalRemoveBubble");
        Debug.Log("----------------------- totalRemoveBubble : " + Vars.totalRemoveBubble);
        Debug.Log("----------------------- removeBubble : " + Vars.removeBubble);
        if (Vars.totalRemoveBubble < 1000)
        {

        }
        else if (Vars.totalRemoveBubble < 3000)
        {

        }
        else if (Vars.totalRemoveBubble < 10000)
        {

        }

        Vars.totalRemoveBubble += Vars.removeBubble;
        PlayerPrefs.SetInt("totalRemoveBubble", Vars.totalRemoveBubble);
    }

    /// <summary>
    /// Shows the win once, guarded by gameEnd. It hides both cannon bubbles, saves the
    /// removed-bubble total and opens the win panel. Since LoadNextLevel sets curStage to -1, the
    /// clearLevel update runs only if the saved value is below -1. Every bubble left on the board
    /// is scored and dropped, and a fire or bomb shot still in play is parked so its effect
    /// resolves.
    /// </summary>
    void winCallback()
    {
		if(gameEnd == true){
			return;
		}
        if (_shooter != null)
        {
            _shooter.gameObject.GetComponent<UISprite>().enabled = false;
        }
        if (_next != null)
        {
            _next.gameObject.GetComponent<UISprite>().enabled = false;
        }
		
        checkAchivment();

		gameEnd = true;
		winPanel.transform.localPosition = new Vector3(0,0,0);
		winPanel.SendMessage("init");
		
		if(Vars.clearLevel < Vars.curStage){
            Vars.clearLevel = Vars.curStage;
			Vars.isNewLevel = true;
            PlayerPrefs.SetInt("clearLevel", Vars.clearLevel);
            Vars.logTxt = "setScore : " + Vars.clearLevel;
		}
		
		// Each win adds one heart and saves it.
		Vars.myHeart ++;
        PlayerPrefs.SetInt("myHeart", Vars.myHeart);
		
        for (int i = G.rows - 1; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble b = _grid.Get(i, j);
                if (b != null)
                {
					//점수
					getScore(b.gameObject);
					
                    FallEffect fall = b.gameObject.AddComponent<FallEffect>();
                    fall.gravity = 3.0f;
                    fall.initialAngle = Random.Range(15.0f, 175.0f);
                    fall.initialVelocity = Random.Range(20f, 50f) / 100;

                    Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
                    rig.useGravity = false;
                }
            }
        }

        Invoke("winSnd", 0.8f);

        Singleton<AudioManager>.Instance.StopMusic();
		
		if(_shooter != null && (_shooter.type == Bubble.Type.FIRE || _shooter.type == Bubble.Type.BOMB_1
				|| _shooter.type == Bubble.Type.BOMB_2 || _shooter.type == Bubble.Type.BOMB_3
				|| _shooter.type == Bubble.Type.BOMB_4 || _shooter.type == Bubble.Type.BOMB_5)){
					ParkBubble(_shooter.transform.localPosition);
		}

       
    }
    /// <summary>
    /// Runs every 0.1 s while MissionData.mCount is above 0, taking one off each time. A SHOOT
    /// mission launches a random-colour bubble with score 1000 per tick. A TIMER mission adds 300
    /// to a bonus shown beside an image cycling 1 to 5, so 4 remaining counts give 1200. When the
    /// count runs out, the TIMER bonus goes into Vars.score, and the win panel opens after 2 s for
    /// SHOOT or 1.5 s for TIMER.
    /// </summary>
    void winCountCheck(){
        
        cannon.gameObject.SetActive(false);
        if (MissionData.mCount > 0)
        {
            if(MissionData.m_type == MissionData.MissionType.SHOOT){
                _shooter = GetOneBubbleAtPosition(GetShooterPosition(),Bubble.GetRandomColor());
                _shooter.name = "ball_fall";
                _shooter.transform.parent = GameObject.Find("Panel_shooter").transform;
                _shooter.transform.localPosition = GetShooterPosition();

                _shooter.setScore(1000);
                LastBubbleEffect fall = _shooter.gameObject.AddComponent<LastBubbleEffect>();
                fall.gravity = 3.0f;
                fall.initialAngle = Random.Range(0f, 180.0f);
                fall.initialVelocity = Random.Range(20f, 50f)/70 ;
                Rigidbody rig = _shooter.gameObject.AddComponent<Rigidbody>();
                rig.useGravity = false;

                GameObject.Find("cat").SendMessage("drowBubble");
            }else if(MissionData.m_type == MissionData.MissionType.TIMER){
                GameEndAddScroe += 300;
                GameEndObjAtTime.enabled = true;
                GameEndObjLabel.enabled = true;
                GameEndObjLabel.text = "+" + GameEndAddScroe.ToString();
                GameEndObjAtTime.spriteName = "pet_18_" + GameEndObjAtTimeImgNum;
                GameEndObjAtTimeImgNum++;
                if (GameEndObjAtTimeImgNum == 6)
                {
                    GameEndObjAtTimeImgNum = 1;
                }
            }
			
			if(Vars.sound == 1){
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_1"), 0.2f);
			}
			
			Invoke("winCountCheck", 0.1f);
			
			MissionData.mCount --;
            GameObject.Find("Panel_Mission").SendMessage("setShootCount");
        }
        else
        {
            if(MissionData.m_type == MissionData.MissionType.SHOOT){
                Invoke("viewWinPanel", 2f);
            }else if (MissionData.m_type == MissionData.MissionType.TIMER){
                if (GameEndAddScroe > 0)
                {
                    Vars.score += GameEndAddScroe;
                    GameEndAddScroe = 0;
                }
                GameEndObjLabel.animation.Play("GameEndObjLabelAnim");
                GameEndObjAtTime.animation.Play("GameEndObjAtTimeAnim");
                Invoke("viewWinPanel", 1.5f);
            }
            
         }
    }
    /// <summary>
    /// Hides the timer count-up just before the win panel is shown.
    /// </summary>
    void viewWinPanel(){
        Debug.Log("viewWinPanel");
        GameEndObjAtTime.enabled = false;
        GameEndObjLabel.enabled = false;
        winPanel.SendMessage("viewPanel");
        
    }
    void winSnd(){
		Debug.Log("winSnd");
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_win"));
		}
	}

    /// <summary>
    /// Shows the loss: hides both cannon bubbles, saves the removed-bubble total, opens the lose
    /// panel, pauses play and marks the game ended; the lose sound follows 0.8 s later. Both
    /// _shooter and _next must exist when it runs.
    /// </summary>
    void loseCallback()
    {

        _shooter.gameObject.GetComponent<UISprite>().enabled = false;
        _next.gameObject.GetComponent<UISprite>().enabled = false;
        checkAchivment();
        losePanel.transform.localPosition = new Vector3(0,0,0);
        losePanel.SendMessage("init");

        gameEnd = true;
        Vars.pause = true;
        GameObject.Find("char").SendMessage("lose");
		
        Invoke("loseSnd", 0.8f);

        Singleton<AudioManager>.Instance.StopMusic();
    }
	void loseSnd(){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_lose"));
		}
	}

    /// <summary>
    /// Shows the pause panel; Update's Escape handling calls it while unpaused.
    /// </summary>
    void pause()
    {
        GameObject.Find("Panel_Pause").transform.localPosition = new Vector3(0, 0, 0);
        GameObject.Find("Panel_Pause").SendMessage("init");
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
    }
	
	/// <summary>
	/// Clears the tutorial flag before loading the level select scene.
	/// </summary>
	void backToMenu(){
        Vars.isTutorial = false;
		Application.LoadLevel("levelSelect");
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
	}
	//#####################################################
    #endregion
    //아이템

    void Fireball()
    {
        // Without a fireball in stock, this opens the buy panel for item 2 and pauses instead.
        // Otherwise only one item is allowed per shooter: the shooter becomes FIRE with the
        // fireball attached, the stock drops by one, and itemCheck saves the counts.
        if (Vars.myItem_2 == 0)
        {
            GameObject.Find("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("Panel_buyItem").SendMessage("setItem", 2, SendMessageOptions.DontRequireReceiver);
            Vars.pause = true;
            return;
        }

        if (useItem == true)
        {
            return;
        }
        useItem = true;
        GameObject go = (GameObject)GameObject.Instantiate(fireball, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.parent = _shooter.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = new Vector3(0, 0, 0);
        _shooter.type = Bubble.Type.FIRE;
        Vars.myItem_2--;
        itemCheck();
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
    }
    void Guide(GameObject button)
    {
        // Marks the guide as used and greys its button; it reads and changes no item count.
        GameObject.Find("isUsed").GetComponent<UISprite>().enabled = true;
        button.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);

        isGuide = true;
        cannon.useGuide();
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
    }

    void Rainbow()
    {
        // Turns the shooter into RAIN with the rainbow attached, once per shooter; no stock is
        // read or spent here.
        if (useItem == true)
        {
            return;
        }
        useItem = true;
        GameObject go = (GameObject)GameObject.Instantiate(rainbow, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.parent = _shooter.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = new Vector3(0, 0, 0);
        _shooter.type = Bubble.Type.RAIN;

		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);	
		}
    }
    void Thunder()
    {
        // Same pattern as Fireball, for item 3: the buy panel opens when out of stock; otherwise
        // one THUNDER conversion is allowed per shooter, spending one and saving.
        if (Vars.myItem_3 == 0)
        {
            GameObject.Find("Panel_buyItem").transform.localPosition = new Vector3(0, 0, 0);
            GameObject.Find("Panel_buyItem").SendMessage("setItem", 3, SendMessageOptions.DontRequireReceiver);
            Vars.pause = true;

            return;
        }

        if (useItem == true)
        {
            return;
        }
        useItem = true;
        GameObject go = (GameObject)GameObject.Instantiate(thunder, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.parent = _shooter.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.localPosition = new Vector3(0, 0, 0);
        _shooter.type = Bubble.Type.THUNDER;
        Vars.myItem_3--;
        itemCheck();
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
    }
	
	/// <summary>
	/// Removes one bubble touched by a fire or bomb shot. It scores it, takes slime and rock off
	/// thornCount so the clear test stays right, and drops it with a random fall. It then removes
	/// it from the grid using the row and column parsed from its Ball_row_col name before renaming
	/// it ball_fall. WinOrLose runs at once, so a round can end while the shot is still flying.
	/// </summary>
	void fireRemove(Bubble bubble){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"));
		}
			getScore(bubble.gameObject);
			
			if(bubble.isSlime == true){
				thornCount--;
			}
			
			if(bubble.type == Bubble.Type.Rock){
				thornCount--;
			}
			
            FallEffect fall = bubble.gameObject.AddComponent<FallEffect>();
            fall.gravity = 3.0f;
            fall.initialAngle = Random.Range(15.0f, 175.0f);
            fall.initialVelocity = Random.Range(20f, 50f) / 100;
            Rigidbody rig = bubble.gameObject.AddComponent<Rigidbody>();
            rig.useGravity = false;
			
			Index destIdx = new Index();
	        string[] parse = bubble.name.Split("_"[0]);
	        destIdx.row = int.Parse(parse[1]);
	        destIdx.col = int.Parse(parse[2]);
			
			_grid.Remove(destIdx);

            bubble.name = "ball_fall";
            
            WinOrLose();
	}

    /// <summary>
    /// A Skull or TARGET hit is cleared alone; any other hit clears every board bubble of the same
    /// type, each showing the rainbow effect. After one second they go through RemoveBubbles as a
    /// chain, so detached bubbles fall afterwards.
    /// </summary>
    IEnumerator rainMotion(Bubble bubble)
    {
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_rainbow"));
		}
        List<Index> chains = new List<Index>();

        if(bubble.type == Bubble.Type.Skull || bubble.type == Bubble.Type.TARGET){
            Index destIdx = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
            chains.Add(destIdx);
			bubble.rainbowEff();
        }else{
	        for (int i = G.rows - 1; i >= 0; i--)
	        {
	            for (int j = 0; j < G.cols; j++)
	            {
	                Bubble other = _grid.Get(i, j);
	                if (other != null)
	                {
	                    if (bubble.type == other.type)
	                    {
	                        chains.Add(new Index(i, j));
	
	                        other.rainbowEff();
	                    }
	                }
	            }
	        }
		}

        yield return new WaitForSeconds(1f);
        
        Index bubbleIdx = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
        StartCoroutine(RemoveBubbles(chains, RemoveType.ChainRemoval, bubbleIdx));
    }

    /// <summary>
    /// Plays the thunder effect and the neighbour reaction around where the shooter stopped, then
    /// parks it after one second; ParkBubble's THUNDER branch clears that row.
    /// </summary>
    IEnumerator OnThunder()
    {
		makeThunderEff(_shooter);
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_thunder"));
		}

        Index destIdx = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
        BlingMotion(destIdx);
        

        yield return new WaitForSeconds(1f);
		
		ParkBubble(_shooter.transform.localPosition);
    }
    
    /// <summary>
    /// Used when a shot hits a thunder cell. The effect and neighbour reaction play at that cell
    /// and the shooter is destroyed at once; after one second the cell's row is cleared. shakePanel
    /// runs without ParkBubble, so this shot does not add to _newRoot.
    /// </summary>
    IEnumerator thunderBubble(Bubble bubble){
        makeThunderEff(bubble);
        
        Index destIdx = Misc.PositionToIndex(_boundRect, bubble.transform.localPosition);
        BlingMotion(destIdx);
        
        Destroy(_shooter.gameObject);
        
        yield return new WaitForSeconds(1f);       
        removeThunderChain(destIdx);
        
        shakePanel();
    }
    /// <summary>
    /// The effect is placed at x 0, at the bubble's height in Panel_shooter space, in front at z
    /// -2.
    /// </summary>
    void makeThunderEff(Bubble bubble){
		
		GameObject thunderEff = (GameObject)GameObject.Instantiate(thunderEffect, new Vector3(0, 0, 0), Quaternion.identity);
        thunderEff.transform.parent = GameObject.Find("Panel_shooter").transform;
        thunderEff.transform.localScale = new Vector3(1, 1, 1);
		thunderEff.transform.localPosition = new Vector3(0,bubble.transform.localPosition.y,-2);
	}

    /// <summary>
    /// Collects every non-thorn bubble in idx's row and removes them as a chain, so detached
    /// bubbles drop afterwards.
    /// </summary>
    void removeThunderChain(Index idx)
    {
        List<Index> thunderChain = new List<Index>();
        for (int i = G.rows - 1; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble bubble = _grid.Get(i, j);
                if (bubble != null)
                {
                    if (bubble.isThorn == false && idx.row == i)
                    {
                        thunderChain.Add(new Index(i, j));
                    }
                }
            }
        }
		
        StartCoroutine(RemoveBubbles(thunderChain, RemoveType.ChainRemoval, idx));
    }

    IEnumerator OnRainBow()
    {
        yield return new WaitForSeconds(1.3f);
    }
	

    void thornColl(Bubble bubble)
    {
    }

    /// <summary>
    /// Puts the shooter into the cell held by a Null or random bubble, whose index comes from its
    /// name. A random cell gives the shooter a random colour already on the board and waits 1.5 s.
    /// A Null cell, already given the shooter's colour by IsCollidingOthers, passes that colour
    /// back and waits 0.5 s. OnChain then runs with the shooter's type as the seed, and afterwards
    /// the replaced cell object is destroyed.
    /// </summary>
    IEnumerator fillNull(Bubble bubble)
    {
        string[] parse = bubble.name.Split("_"[0]);
        Index idx = new Index(int.Parse(parse[1]), int.Parse(parse[2]));
        if (bubble.type == Bubble.Type.BUBBLE_RANDOM)
        {
            bubble.GetComponent<UISprite>().enabled = false;

            _shooter.type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
			_shooter.setRandom();
            _shooter.name = bubble.name;
            _grid.Set(idx, _shooter);
            _shooter.transform.localPosition = bubble.transform.localPosition;
            _shooter.fillMotion();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            _shooter.type = bubble.type;
            _shooter.name = bubble.name;
            _grid.Set(idx, _shooter);
            _shooter.transform.localPosition = bubble.transform.localPosition;
            _shooter.fillMotion();

            yield return new WaitForSeconds(0.5f);
        }
        OnChain(idx);
        Destroy(bubble.gameObject);
    }

    /// <summary>
    /// Asks the grid for the slime target of the given bubble's cell, whose index is parsed from
    /// its name; a target that is found gets image 19 and counts toward thornCount.
    /// </summary>
    public void makeSlime(Bubble bubble)
    {
        string[] parse = bubble.name.Split("_"[0]);
        Index idx = new Index(int.Parse(parse[1]), int.Parse(parse[2]));
        Bubble slimeBubble = _grid.getSlimeBubble(idx);
        if (slimeBubble != null)
        {
            slimeBubble.setImg(19);
			thornCount++;
        }
    }
    /// <summary>
    /// Refreshes the four item buttons Guide, rainbow, FireBall and Thunder from Vars items 0 to 3.
    /// A lock value of 0 shows the lock sprite, disables the button message and hides the count;
    /// otherwise a positive stock shows its number and an empty one shows a plus. The four counts
    /// are then saved to PlayerPrefs.
    /// </summary>
    void itemCheck()
    {
		if(Vars.myItem_0_lock == 0){
			GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Guide").gameObject;
            itemBtn.GetComponent<UISprite>().spriteName = "bubble_item_lock";
			itemBtn.GetComponent<UIButtonMessage>().enabled = false;
            itemBtn.transform.FindChild("itemCountBg").gameObject.SetActive(false);
		}else if (Vars.myItem_0 > 0)
        {
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Guide").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "" + Vars.myItem_0;
        }
        else
        {

            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Guide").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
        }
		
	
        if (Vars.myItem_1_lock == 0)
		{
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("rainbow").gameObject;
            itemBtn.GetComponent<UISprite>().spriteName = "bubble_item_lock";
			itemBtn.GetComponent<UIButtonMessage>().enabled = false;
            itemBtn.transform.FindChild("itemCountBg").gameObject.SetActive(false);
		}else if (Vars.myItem_1 > 0)
        {
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("rainbow").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "" + Vars.myItem_1;
        }
        else
        {

            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("rainbow").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
        }
		
		if(Vars.myItem_2_lock == 0)
		{
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("FireBall").gameObject;
            itemBtn.GetComponent<UISprite>().spriteName = "bubble_item_lock";
			itemBtn.GetComponent<UIButtonMessage>().enabled = false;
            itemBtn.transform.FindChild("itemCountBg").gameObject.SetActive(false);
		}else if (Vars.myItem_2 > 0)
        {
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("FireBall").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "" + Vars.myItem_2;
        }
        else
        {

            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("FireBall").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
        }


		if(Vars.myItem_3_lock == 0){
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Thunder").gameObject;
            itemBtn.GetComponent<UISprite>().spriteName = "bubble_item_lock";
			itemBtn.GetComponent<UIButtonMessage>().enabled = false;
            itemBtn.transform.FindChild("itemCountBg").gameObject.SetActive(false);
		}else if (Vars.myItem_3 > 0)
        {
            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Thunder").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_2";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "" + Vars.myItem_3;
        }
        else
        {

            GameObject itemBtn = GameObject.Find("Panel_item").transform.FindChild("Thunder").gameObject;
            itemBtn.transform.FindChild("itemCountBg").GetComponent<UISprite>().spriteName = "but_item_1";
            itemBtn.transform.FindChild("itemCountBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = "+";
        }

        


        PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
        PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
        PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
        PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);

    }
	/// <summary>
	/// Hands the current stage to the map tool through Vars.editMap, then loads that scene with
	/// curStage set to 0.
	/// </summary>
	void editMap(){
		Vars.editMap = Vars.curStage;
		Vars.curStage = 0;
		Application.LoadLevel("mapTool");
	}
	
	/// <summary>
	/// Continuing a SHOOT mission adds 5 shots (a TIMER mission adds 11 counts) before play is
	/// restored and the mission panel is told to restart.
	/// </summary>
	void continueGame_shoot(){
        MissionData.mCount += 5;
        continueGame();
		GameObject.Find("Panel_Mission").SendMessage("restartGame_shoot");    
	}

    void continueGame_time()
    {
        MissionData.mCount += 11;
        continueGame();
        GameObject.Find("Panel_Mission").SendMessage("restartGame_time");
    }
    /// <summary>
    /// Undoes loseCallback's visible changes and restarts the music. gameEnd and pause stay set for
    /// 0.3 s until resetGameEnd, so Update ignores input in that gap.
    /// </summary>
    void continueGame()
    {
        _shooter.gameObject.GetComponent<UISprite>().enabled = true;
        _next.gameObject.GetComponent<UISprite>().enabled = true;
        losePanel.transform.localPosition = new Vector3(0, -1500, 0);
        Singleton<AudioManager>.Instance.PlayMusic(Vars.snd.getSnd("bgm_play"), 1f);

        Invoke("resetGameEnd", 0.3f);
    }
    /// <summary>
    /// Clears the continue-without-gold flag and asks the lose panel to switch its image.
    /// </summary>
    void continueCancel(){
        Vars.isContinueNotGold = false;
        losePanel.SendMessage("viewImg");
    }
    /// <summary>
    /// Returns the character to idle and unpauses, so Update handles input and flight again.
    /// </summary>
    void resetGameEnd()
    {
        GameObject.Find("char").SendMessage("idle");
        Vars.pause = false;
		gameEnd = false;
    }
}
