/*
 * Runs the local player's side of a two-player real-time bubble-shooter match over a Google Play
 * room. After a random stage and country are chosen, sendMyData repeats a STAGE record to the peer
 * every second until init receives the guest's stage number and builds the board through
 * LoadNextLevel. Each shot then follows one path: Update aims and fires, FixedUpdate steps the
 * bubble through IsFinalParkingIndex, and ParkBubbleBeforeBling, BlingMotion, BlingEnd and
 * ParkBubble snap it into the grid and report the hit cell to the peer. OnChain removes a
 * same-type group of three or more, OnUnlink drops bubbles cut off from row 0, and WinOrLose ends
 * the match. All steps share _grid, _boundRect, _shooter, _next, _visited, lastBubble and the
 * isGameStart and gameEnd flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start reads the BubbleGrid from the same GameObject, and every board operation goes through it.
/// </summary>
public class MultyManager : MonoBehaviour {
	public UISprite bg;
	public GameObject ball;
	public GameObject effect;
	public GameObject effect_change;
	public CannonScript cannon;
	public GameObject compressor;
	private int _compressorLevel;
	public GameObject bubblePanel;
	public GameObject bubblePanel_large;
	/// <summary>
	/// Set to 0 by init and LoadNextLevel, and raised by one on each ParkBubble call.
	/// </summary>
	private int _newRoot;
	private BubbleGrid _grid;
	public int timeBeforeNewRoot = 5;
	/// <summary>
	/// The bubble being aimed and fired. LoadShooterBubble replaces it, and ParkBubble moves it
	/// into the grid.
	/// </summary>
	private Bubble _shooter;
	private Bubble _next;
	/// <summary>
	/// Set by StartFire and cleared once the bubble stops. While it is set, FixedUpdate moves the
	/// shot and Update ignores input.
	/// </summary>
	private bool _fired;
	/// <summary>
	/// Degrees measured from the positive x axis, so 90 points straight up. HandleTouchMoved clamps
	/// it to G.shootingMinAngle .. 180 - G.shootingMinAngle.
	/// </summary>
	private float _shootingAngle = 90f;
	/// <summary>
	/// Play area in panel coordinates. Every index-to-position conversion uses it, so when
	/// arrangeBubble shifts top and bottom, the whole board moves.
	/// </summary>
	private LBRect _boundRect;
	/// <summary>
	/// Direction of the shot per unit of speed, built from cos and sin of the angle. A side wall
	/// flips the sign of _dx.
	/// </summary>
	private float _dx;
	private float _dy;
	/// <summary>
	/// A fraction of one bubble diameter. With 0.45 and a radius of 30, centres closer than 27
	/// units count as touching.
	/// </summary>
	public float collisionEpsilon = 0.45f;
	public UISprite rect;
	/// <summary>
	/// Allocated in init as G.rows + 20 by G.cols. The searches read only cells that IsIndexValid
	/// accepts.
	/// </summary>
	private bool[,] _visited;
	/// <summary>
	/// ChainRemoval destroys bubbles and then starts an unlink pass. UnlinkRemoval makes bubbles
	/// fall and then ends the turn.
	/// </summary>
	private enum RemoveType {ChainRemoval, UnlinkRemoval};

	/// <summary>
	/// A bubble in the lowest occupied row. bubblArrangeCheck parses its row from the name
	/// "Ball_row_col", and WinOrLose tests its y position.
	/// </summary>
	private Bubble lastBubble;

	private bool testMode;
	public GameObject parent;
	/// <summary>
	/// Mirror board; LoadNextLevel copies every starting bubble into it.
	/// </summary>
	private Panel_bubble_guest guest;
	/// <summary>
	/// Indices 0 to 2 are written, so the array needs at least three labels.
	/// </summary>
	public UILabel[] labels;

	private void Awake () {
	
	}

	public UISprite startImg;

	private void setString() {
		if(Vars.andoidManager) {
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang["pause"];//"Pause";
		labels[1].text = Ranguage.rang["resume"];//"Resume";
		labels[2].text = Ranguage.rang["confirmok"];//"Confirm";

		// The start sprite is chosen by the selectCountry value: 7, 8 and 9 each have their own
		// sprite, and every other value uses the default one.
		if(Vars.selectCountry == 7) {
			startImg.spriteName = "start_jp";
		} else if(Vars.selectCountry == 8) {
			startImg.spriteName = "start_ch_1";
		} else if(Vars.selectCountry == 9) {
			startImg.spriteName = "start_ch_2";
		} else {
			startImg.spriteName = "start_en";
		}
	}

	// Use this for initialization
	void Start () {
		setString();
		// Clears the flag that WinOrLose sets when the bottom bubble passes the line.
		Vars.lineOut = false;
		Singleton<AudioManager>.Instance.StopMusic();

		_grid = GetComponent<BubbleGrid>();
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			Vars.viewRanking = 0;
		}

		// Only UI and audio setup happens here. The board is built later in init, once the guest's
		// stage number arrives.
		cannon.isBattle();
	}

	/// <summary>
	/// Range(0, 10) on ints returns 0..9, so each case maps one value to a code; an existing
	/// country is kept. The stage number and background are always re-rolled, and the first
	/// sendMyData runs one second later.
	/// </summary>
	void makeRanNum() {
		//국가가 정해진 상황이 아니라면 
		if(Vars.myCountry == string.Empty) {
			int ran = UnityEngine.Random.Range(0, 10);
			switch(ran) {
				case 0:
					Vars.myCountry = "jp";
					break;
				case 1:
					Vars.myCountry = "cn";
					break;
				case 2:
					Vars.myCountry = "us";
					break;
				case 3:
					Vars.myCountry = "au";
					break;
				case 4:
					Vars.myCountry = "it";
					break;
				case 5:
					Vars.myCountry = "fr";
					break;
				case 6:
					Vars.myCountry = "br";
					break;
				case 7:
					Vars.myCountry = "ca";
					break;
				case 8:
					Vars.myCountry = "de";
					break;
				case 9:
					Vars.myCountry = "za";
					break;
			}
		}
		// The integer Range excludes its upper bound, so the stage is 0..12.
		Vars.multy_stage = UnityEngine.Random.Range(0, 13);
		Invoke("sendMyData", 1f);

		// Gives 1..6, i.e. sprites background_1 to background_6.
		int backNum = UnityEngine.Random.Range(1, 7);
		bg.spriteName = "background_"+backNum;
	}

	/// <summary>
	/// Toggles test mode and tints the clicked sprite white when it is on and grey when it is off.
	/// While it is on, sendMyData forces stage 20.
	/// </summary>
	void setTest(GameObject obj) {
		if(test) {
			test = false;
			obj.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
		} else {
			test = true;
			obj.GetComponent<UISprite>().color = new Color(1, 1, 1);
		}
	}

	private bool test;
	/// <summary>
	/// Becomes true after the first board shift. From then on, outside mission mode,
	/// bubblArrangeCheck only shifts the board down.
	/// </summary>
	private bool isFirst;
	/// <summary>
	/// Sends "STAGE=stage,country,wins,losses,score,name,iconUrl", with "none" in place of a
	/// missing icon, and repeats every second until init sets isGameStart. If the room is not
	/// active, it returns without scheduling another attempt, so the loop stops there.
	/// </summary>
	void sendMyData() {
		//rtm을 할 수 있는 상태가 아니라면 연결하지 않음 
		if(GooglePlayRTM.instance.currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE) {
			return;
		}
		
		if(test) {
			Vars.multy_stage = 20;
		}
		string data = "STAGE="+Vars.multy_stage+","+Vars.myCountry+","+Vars.multy_win+","+Vars.multy_lose+","+Vars.multy_score;
		data += ","+GooglePlayManager.instance.player.name;

		if(GooglePlayManager.instance.player.hasIconImage) {
			data += ","+GooglePlayManager.instance.player.iconImageUrl;
		} else {
			data += ",none";
		}

		GameObject.Find("Panel_RTM").SendMessage("sendMessage", data, SendMessageOptions.DontRequireReceiver);
		//게스트가 들어오지 않았을 경우 재시도 
		if(!isGameStart) {
			Invoke("sendMyData", 1f);
		}
	}

	/// <summary>
	/// Sums both players' stage numbers, so each side derives the same level. For example, 5 and 7
	/// give curStage 12, which LoadNextLevel turns into level 912. A repeated call returns at once.
	/// </summary>
	void init(int guestStageNum) {
		//이미 게임이 시작되었을 경우 start 중지 
		if(isGameStart) {
			return;
		}

		isGameStart = true;
		// Moves the matchmaking panel out of view rather than disabling it; replay moves it back
		// to the origin.
		GameObject.Find("Panel_RTM").transform.localPosition = new Vector3(1500, 0, 0);
		GameObject.Find("Panel_bubble_guest").SendMessage("init");
		GameObject.Find("Panel_ShowMode").SendMessage("init");

		Vars.curStage = Vars.multy_stage+guestStageNum;

		// GetChain and GetUnlinked write into this array, so a shot cannot be resolved before init
		// has run.
		_visited = new bool[G.rows + 20, G.cols];

		timeBeforeNewRoot = 5;
		_newRoot = 0;
		LoadNextLevel();

		gameEnd = false;
		
		Singleton<AudioManager>.Instance.PlayMusic(Vars.snd.getSnd("bgm_play"), 0.5f);
	}

	/// <summary>
	/// First destroys every grid bubble and the shooter and next bubbles, then loads the level and
	/// rebuilds the grid. Each bubble is placed both in the grid and on the guest mirror, hidden
	/// until LoadShooterBubble reveals it.
	/// </summary>
	public void LoadNextLevel () {
		for (int row = G.rows - 1; row >= 0; row--) {
			for (int col = 0; col < G.cols; col++) {
				var b = _grid.Get(row, col);
				if (b != null) {
					_grid.Remove(new Index(row, col));
					Destroy(b.gameObject);
				}
			}
		}
		if (_next != null) {
			Destroy(_next.gameObject);
			_next = null;
		}
		if (_shooter != null) {
			Destroy(_shooter.gameObject);
			_shooter = null;
		}
		// Adds the level offset on every call, so curStage must hold the plain stage sum on entry.
		Vars.curStage += 900;
		LevelData level = Levels.Instance.GetLevel(Vars.curStage);
		_grid.Reset();
		guest = GameObject.Find("Panel_bubble_guest").GetComponent<Panel_bubble_guest>();
		_newRoot = 0;
		// Hex rows sit sqrt(3) * radius apart, and one diameter is added for the first row. For
		// example, lastLine 10 and radius 30 give 519.6 + 60 = 579.6.
		float height = Mathf.Sqrt(3) * G.lastLine * G.radius + 2 * G.radius;
		_boundRect = new LBRect(-365f, -268f, 730f, height);

		// The frame sprite is resized and moved to match the bounds. arrangeBubble repeats these
		// three lines after each shift.
		rect.width = 740;
		rect.height = (int)(_boundRect.top - _boundRect.bottom);
		rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2);

		_compressorLevel = 0;

		// A missing level leaves the board empty, and the shooter step then loads nothing.
		if (level != null) {
			for (int i = 0; i < G.rows; i++) {
				for (int j = 0; j < G.cols; j++) {
					int id = level.data[i, j];
					if (id != 0) {
						var newBubble = GetOneBubbleAtPosition(Misc.IndexToPosition(_boundRect, new Index(i, j), -1), Bubble.CharToType(id));
						guest.setBubble(i, j, Bubble.CharToType(id));
						_grid.Set(i, j, newBubble);
						newBubble.name = "Ball_"+i+"_"+j;
						// Cells are filled in row-major order, so this ends on the rightmost
						// bubble of the highest-numbered row.
						lastBubble = newBubble;
						
						newBubble.GetComponent<UISprite>().enabled = false;
					}
				}
			}
		}

		// When the check returns true, arrangeBubble has already loaded the shooter. Otherwise it
		// is loaded here, so either way one shooter is created.
		if(bubblArrangeCheck()) {
		} else {
			LoadShooterBubble();
		}
		
		Vars.andoidManager.googleAnalytics.LogEvent("MultyGameStart", Vars.myCountry, Vars.clearLevel.ToString(), 1);

		Vars.playTime = 4;
	}
	/// <summary>
	/// 버블 배치 체크.. 구형버전 checkLine 로직 
	/// </summary>
	/// <returns><c>true</c>, if arrange check was bublled, <c>false</c> otherwise.</returns>
	private bool bubblArrangeCheck() {
		// Bubbles being removed are renamed "ball_fall". That name has no numeric row part, so
		// parsing it would throw.
		if(lastBubble != null && lastBubble.name != "ball_fall") {
			string[] nameParts = lastBubble.name.Split('_');
			// rowShift is the row of the lowest tracked bubble minus the row under y = -150. The board
			// is shifted by half a row step per row of difference, e.g. rowShift 2 gives sqrt(3) *
			// radius.
			Index lineIndex = Misc.PositionToIndex(_boundRect, new Vector3(0, -150, 0));
			int rowShift = int.Parse(nameParts[1]) - lineIndex.row;
			// A positive rowShift lowers the board's bounds and a negative one raises them. In
			// mission mode, after the first shift, only upward moves (negative shifts) are kept,
			// and a zero shift still reloads the shooter.
			if(MissionData.m_type != MissionData.MissionType.NONE && isFirst && rowShift > 0) {
				rowShift = 0;
			}
			float distance = Mathf.Sqrt(3)*G.radius/2f*rowShift;
			if(MissionData.m_type != MissionData.MissionType.NONE) {
				arrangeBubble(distance);
				isFirst = true;
				return true;
			} else if(rowShift < 0) {
				arrangeBubble(distance);
				isFirst = true;
				return true;
			} else if(!isFirst) {
				arrangeBubble(distance);
				isFirst = true;
				return true;
			}
		}
		// False means the caller must call LoadShooterBubble itself.
		return false;
	}

	/// <summary>
	/// Moves both edges by the same distance, so the height stays the same. The grid then re-places
	/// its bubbles against the new bounds before the frame and shooter are refreshed.
	/// </summary>
	private void arrangeBubble(float distance) {
		_boundRect.top += distance;
		_boundRect.bottom += distance;
		_grid.Recalculate(_boundRect);

		rect.width = 740;
		rect.height = (int)(_boundRect.top - _boundRect.bottom);
		rect.transform.localPosition = new Vector3(-370, _boundRect.bottom, -2);
		LoadShooterBubble();
	}

	private void arrangeBubbleEnd() {
		LoadShooterBubble();
	}

	/// <summary>
	/// Advances the fired bubble by one step per physics tick. Nothing moves until init has run,
	/// and nothing moves after game end or during a pause.
	/// </summary>
	void FixedUpdate () {
		//게임이 끝났다면 물리 연산 잠시 중지 
		if(gameEnd) {
			return;
		}

		if(!isGameStart) {
			return;
		}
		
		//포즈 상태가 아니라면 돔 
		if(Vars.pause) {
			return;
		}

		if (_fired) {
			Vector3 pos = _shooter.transform.localPosition;
			float x = pos.x;
			float y = pos.y;
			// The wall check may flip dx, so the returned direction is stored back for the next
			// tick.
			ParkingStateInfo info = IsFinalParkingIndex(G.bubbleSpeed, collisionEpsilon, x, y,
				_dx, _dy, true);
			_dx = info.dx;
			_dy = info.dy;
			x = info.x;
			y = info.y;
			if (info.final) {
				ParkBubbleBeforeBling(new Vector3(x, y));
				// Cleared while BlingEnd is still pending. A new shot still cannot start, because
				// StartFire requires a shooter resting at the loading spot.
				_fired = false;
			} else {
				if (_shooter != null) {
					_shooter.transform.localPosition = new Vector3 (x, y, -1);
				}
			}
		}
	}

	void Update () {
		// Escape is handled even after game end. During a match it toggles pause, during
		// matchmaking it restarts the RTM panel, and otherwise it leaves to the menu.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			//RTM 사용 중일 경우 RTM 중지 키 
			if(isGameStart) {
				if(Vars.pause) {
					GameObject.Find("Panel_Pause").SendMessage("resume");
				} else {
					pause();
				}
			} else if(GooglePlayRTM.instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING || GooglePlayRTM.instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_INVITING || GooglePlayRTM.instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_CONNECTING) {
				GameObject.Find("Panel_RTM").SendMessage("restart");
			} else {
				backToMenu();
			}
		}
		
		if(gameEnd) {
			return;
		}

		if(!isGameStart) {
			return;
		}

		if(Vars.pause) {
			return;
		}
		// The compressor sprite sits 20 units above the board's top edge and follows every shift.
		compressor.transform.localPosition = new Vector3 (0f, _boundRect.top + 20, 0f);

		if (_fired == false) {
			// A release aims and fires in one step. On the same frame the else-if chain below
			// calls HandleTouchEnded again, and that call returns inside StartFire because _fired
			// is already set.
			if (Input.GetMouseButtonUp (0)) {
				Finger f = new Finger ();
				f.x = Input.mousePosition.x;
				f.y = Input.mousePosition.y;
				HandleTouchBegan (f);
				HandleTouchEnded (f);
			}
			if (Input.GetMouseButtonDown (0)) {
				Finger f = new Finger ();
				f.x = Input.mousePosition.x;
				f.y = Input.mousePosition.y;
				HandleTouchBegan (f);
			} else if (Input.GetMouseButtonUp (0)) {
				Finger f = new Finger ();
				f.x = Input.mousePosition.x;
				f.y = Input.mousePosition.y;
				HandleTouchEnded (f);
			} else if (Input.GetMouseButton (0)) {
				Finger f = new Finger ();
				f.x = Input.mousePosition.x;
				f.y = Input.mousePosition.y;
				HandleTouchMoved (f);
			} 
		}
	}

	/// <summary>
	/// Moves the shot one step of dx, dy times speed. It bounces off the side walls, stops at the
	/// top edge, and stops on touching any grid bubble. For example, with left -365 and radius 30,
	/// x is clamped to -335 and dx is negated.
	/// </summary>
	private ParkingStateInfo IsFinalParkingIndex(float speed, float epsilon, float x, float y,
	                                             float dx, float dy, bool playSound = false) {
		bool final = false;
		x += dx * speed;
		y += dy * speed;
		if (x < _boundRect.left + G.radius) {
			x = _boundRect.left + G.radius;
			dx *= -1;

			if(Vars.sound == 1) {
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_rebound"), 1);				
			}
		}
		if (x > _boundRect.right - G.radius) {
			x = _boundRect.right - G.radius;
			dx *= -1;

			if(Vars.sound == 1) {
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_rebound"), 1);				
			}
		}
		// Reaching the top stops the shot without any collision test.
		if (y > _boundRect.top - G.radius) {
			y = _boundRect.top - G.radius;
			final = true;
		}

		if (!final && IsCollidingOthers(new Vector3 (x, y), epsilon)) {
			final = true;
			// FIRE bubbles pass through other bubbles and stop only at the top edge.
			if(_shooter.type == Bubble.Type.FIRE) {
				final = false;
			}
		}
		if (final) {
			Index idx = Misc.PositionToIndex(_boundRect, new Vector3 (x, y));
			// When the cell under the stop point is taken, back up by two steps at a time until
			// the cell under it is free, then snap to that cell.
			if (_grid.Get(idx) != null) {
				while (_grid.Get(Misc.PositionToIndex(_boundRect, new Vector3 (x, y))) != null) {
					x -= dx * 2;
					y -= dy * 2;
				}

				idx = Misc.PositionToIndex(_boundRect, new Vector3 (x, y));
				Vector3 newPos = Misc.IndexToPosition(_boundRect, idx, -1);
				x = newPos.x;
				y = newPos.y;
			}
		}

		return new ParkingStateInfo(final, x, y, dx, dy);
	}

	/// <summary>
	/// Turns the current angle into a unit direction. For example, 90° gives dx 0 and dy 1, and 60°
	/// gives dx 0.5 and dy about 0.866.
	/// </summary>
	private void StartFire() {
		if (_fired) {
			return;
		}
		if (_shooter == null) {
			return;
		}
		// The shooter must be exactly at its loading spot, which is false while a parked shot is
		// still waiting to be replaced.
		if (_shooter.transform.localPosition != GetShooterPosition()) {
			return;
		}

		_fired = true;
		_next.animation.Play("nextBubbleMove_battle");
		GameObject.Find("cat").SendMessage("drowBubble");

		_dx = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
		_dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_shoot"));
		}
	}

	//shooter가 콜리전에 충돌할 경우 1을 반환함 
	public bool IsCollidingOthers(Vector3 shooterPosition, float epsilon) {
		for (int row = G.rows - 1; row >= 0 ; --row) {
			for (int col = 0; col < G.cols; ++col) {
				Bubble b = _grid.Get(row, col);
				if (b != null) {
					Vector3 pos = b.transform.localPosition;
					if (IsCloseEnough(shooterPosition, pos, epsilon)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Bubble이 collider와 충돌시 필터 프로세스 별도로 시작.
	/// </summary>
	private void ParkBubbleBeforeBling(Vector3 currentPosition) {
		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_collision"));
		}
		Index idx = Misc.PositionToIndex(_boundRect, currentPosition);
		Vector3 adjustedPosition = Misc.IndexToPosition(_boundRect, idx, -1);

		Destroy (_shooter.GetComponent<Rigidbody> ());
		if(!_shooter.isNull) {
			_shooter.transform.localPosition = adjustedPosition;
		}

		BlingMotion(idx);
	}
	/// <summary>
	/// 해당 index를 중심으로 6방향의 버블의 움직임을 체크하는 기능.
	/// col에 의하여 4가지 경우로 체크 row_col_schema.ai 참조
	/// </summary>
	/// <param name="idx">Index.</param>
	private void BlingMotion(Index idx) {
		var b = _grid.Get(idx.row, idx.col);
		// b.blingState idle -> bouncing. 6 neighbours 
		// state 1
		if (idx.row > 0) {
			if (idx.row % 2 == 1) {
				//bouncing up 1 down 2 up
				b = _grid.Get (idx.row-1, idx.col);
				if (b != null) {
					b.bling (1);
				}
				if (idx.col < 10) {
					b = _grid.Get (idx.row-1, idx.col+1);
					if(b != null) {
						b.bling (2);
					}
				}
			} else {
				//odd rows
				if (idx.col > 0) {
					b = _grid.Get (idx.row-1, idx.col-1);
					if (b != null) {
						b.bling (1);
					}
				}
				b = _grid.Get (idx.row-1, idx.col);
				if (b != null) {
					b.bling (2);
				}
			}
		}
		// state 2. same in row
		if (idx.col < 10) {
			b = _grid.Get (idx.row, idx.col+1);
			if (b != null) {
				b.bling (3);
			}
		}
		// state 3. down
		if (idx.row % 2 == 1) {
			//bounce down 4, 5
			b = _grid.Get (idx.row+1, idx.col);
			if (b != null) {
				b.bling (4);
			}
			b = _grid.Get (idx.row+1, idx.col+1);
			if (b != null) {
				b.bling (5);
			}
		} else {
			if (idx.col > 0) {
				b = _grid.Get (idx.row+1, idx.col-1);
				if (b != null) {
					b.bling (4);
				}
			}
			b = _grid.Get (idx.row+1, idx.col);
			if (b != null) {
				b.bling (5);
			}
		}
		// state 3. same in row
		if (idx.col > 0) {
			b = _grid.Get (idx.row, idx.col-1);
			if (b != null) {
				b.bling (6);
			}
		}

		// The 0.15 s delay lets the bounce play before the shot is placed in the grid.
		Invoke("BlingEnd", 0.15f);
	}

	/// <summary>
	/// For THUNDER, BUBBLE_THUNDER and BOMB_1 to BOMB_5 it returns before ParkBubble, so those
	/// shots are not added to the grid here.
	/// </summary>
	private void BlingEnd() {
		//버블 전기버블일 경우 Bling end 처리 없음 
		if(_shooter.type == Bubble.Type.THUNDER || _shooter.type == Bubble.Type.BUBBLE_THUNDER) {
			return;
		}
		if(_shooter.type == Bubble.Type.BOMB_1 || _shooter.type == Bubble.Type.BOMB_2 || _shooter.type == Bubble.Type.BOMB_3 || _shooter.type == Bubble.Type.BOMB_4 || _shooter.type == Bubble.Type.BOMB_5) {
			return;
		}

		Index idx = Misc.PositionToIndex(_boundRect, _shooter.transform.localPosition);
		ParkBubble(Misc.IndexToPosition(_boundRect, idx, -1));
	}

	/// <summary>
	/// Places the shot in the grid and tells the peer "row,col,type". For example, row 3, col 5,
	/// type 2 gives "3,5,2". The "Ball_r_c" name is what bubblArrangeCheck and LoadShooterBubble
	/// parse. If the cell is taken, it returns without sending or chaining.
	/// </summary>
	private void ParkBubble(Vector3 currentPosition) {
		_newRoot++;

		Index idx = Misc.PositionToIndex(_boundRect, currentPosition);
		Vector3 adjustedPosition = Misc.IndexToPosition(_boundRect, idx, -1);
		if (_grid.Get(idx) != null) {
			return;
		}
		
		//게스트에게 자신이 현재 맞춘 것을 보내줌 
		string hit = idx.row+","+idx.col+","+(int)_shooter.type;
		GameObject.Find("Panel_RTM").SendMessage("sendMessage", hit, SendMessageOptions.DontRequireReceiver);

		_shooter.name = "Ball_"+idx.row+"_"+idx.col;
		_shooter.transform.parent = bubblePanel.transform;
		_shooter.transform.localPosition = adjustedPosition;

		_grid.Set(idx, _shooter);

		OnChain(idx);
	}
	//게스트로부터 받은 문자열 가공하여 게스트 보드에 버블을 맞추는 일 
	void guestMatch(string str) {
		guest.receiveData(str);
	}

	/// <summary>
	/// Removes one bubble per step with a short wait between them, scoring each one and renaming it
	/// so the row parser skips it. Chain removal destroys bubbles and then runs an unlink pass.
	/// Unlink removal lets them fall and then finishes the turn.
	/// </summary>
	private IEnumerator RemoveBubbles(List<Index> bubbles, RemoveType type, Index index) {
		for (int i = 0; i < bubbles.Count; ++i) {
			Bubble b = _grid.Get(bubbles[i]);
			if (b == null) {
				yield return new WaitForSeconds(0.02f); // because _grid isn't parallel with views, we need to wait or it may crash
				continue;
			}

			getScore(b.gameObject);

			b.name = "ball_fall";

			if (type == RemoveType.UnlinkRemoval) {
				FallEffect fall = b.gameObject.AddComponent<FallEffect>();
				fall.gravity = 3;

				// The first bubble falls at 15° and the last at 165°, and the rest get a random
				// angle between 15° and 175°.
				if(i == 0) {
					fall.initialAngle = 15f;
				} else if(i == bubbles.Count - 1) {
					fall.initialAngle = 165;
				} else {
					fall.initialAngle = UnityEngine.Random.Range(15f, 175f);
				}
				// Gives an initial speed between 0.10 and 0.20.
				fall.initialVelocity = UnityEngine.Random.Range(10f, 20f)/100f;

				Rigidbody rig = b.gameObject.AddComponent<Rigidbody>();
				rig.useGravity = false;
			} else {
				Destroy(b.gameObject);
			}
			_grid.Remove(bubbles[i]);

			if(type == RemoveType.ChainRemoval) {
				if(Vars.sound == 1) {
					Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_chain"));
				}
				yield return new WaitForSeconds(0.02f); // because _grid isn't parallel with views, we need to wait or it may crash
			} else {
				if(Vars.sound == 1) {
					Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_unchain"));
				}
				yield return new WaitForSeconds(0.005f); // because _grid isn't parallel with views, we need to wait or it may crash
			}
			
		}

		// Every chain removal is followed by an unlink pass, even when nothing is left hanging.
		if (type == RemoveType.ChainRemoval) {
			OnUnlink (index);
		} else {
			if(bubblArrangeCheck()) {
			} else if (_grid.Count > 0) {
				LoadShooterBubble ();
			}
			WinOrLose ();
		}
	}

	/// <summary>
	/// Spawns the score effect where the bubble was and passes it the bubble's score. The effect is
	/// then moved under the bubble panel at the same local position and enlarged to 1.3.
	/// </summary>
	private void getScore(GameObject obj) {
		GameObject effObj = Instantiate(effect, obj.transform.localPosition, Quaternion.identity) as GameObject;
		effObj.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		effObj.SendMessage("setScoreTxt", obj.GetComponent<Bubble>().score, SendMessageOptions.DontRequireReceiver);
		effObj.transform.parent = bubblePanel.transform;
		effObj.transform.localPosition = obj.transform.localPosition;
		effObj.transform.localScale = new Vector3(1.3f, 1.3f, 1f);

	}

	/// <summary>
	/// Breadth-first search from startIndex over neighbours of the shooter's type, marking each
	/// member Linked. The result includes the start cell, so ParkBubble must place the shooter
	/// there first. A shooter of type None yields only the start cell.
	/// </summary>
	private List<Index> GetChain(Index startIndex) {
		Bubble startBubble = _shooter;
		Bubble.Type targetType = startBubble.type;

		List<Index> chain = new List<Index>();

		ClearVisitedList();

		List<Index> nextToCheck = new List<Index>();
		nextToCheck.Add(startIndex);

		_visited[startIndex.row, startIndex.col] = true;
		
		while (nextToCheck.Count != 0) {
			Index current = nextToCheck[0];
			nextToCheck.RemoveAt(0);
			
			_grid.Get(current.row, current.col).setRemoveType(Bubble.RemoveType.Linked);

			chain.Add(current);

			Index[] neighbours = Misc.GetNeighbours(current);
			foreach (Index next in neighbours) {
				if (InNewChain(next, targetType)) {
					nextToCheck.Add(next);
					_visited[next.row, next.col] = true;
				}
			}
		}

		return chain;
	}

	/// <summary>
	/// Resets only the first G.rows rows, which are the only rows the searches use.
	/// </summary>
	private void ClearVisitedList() {
		for (int i = 0; i < G.rows; ++i) {
			for (int j = 0; j < G.cols; ++j) {
				_visited[i,j] = false;
			}
		}
	}

	/// <summary>
	/// Flood-fills from each non-thorn bubble in row 0. Every unreached non-thorn bubble is marked
	/// Unlinked and returned. Thorn bubbles neither anchor others nor fall. lastBubble ends on the
	/// last attached bubble in row-major order, which is one in the lowest occupied row.
	/// </summary>
	private List<Index> GetUnlinked() {
		List<Index> result = new List<Index>();
		ClearVisitedList();

		for (int i = 0; i < G.cols; ++i) {
			if(_grid.Get(0,i) != null && !_grid.Get(0,i).isThorn) {
				result.Add(new Index(0, i));
				_visited[0, i] = true;
			}
		}

		// The same list serves as the queue and is empty when the loop ends.
		while (result.Count != 0) {
			Index current = result[0];
			result.RemoveAt(0);

			Index[] neighbours = Misc.GetNeighbours(current);
			foreach (Index next in neighbours) {
				if (IsIndexValid(next) && !_visited[next.row, next.col] && _grid.Get(next) != null && !_grid.Get(next).isThorn) {
					result.Add(next);
					_visited[next.row, next.col] = true;
				}
			}
		}

		List<Index> removedList = new List<Index> ();
		for (int i = 0; i < G.rows; ++i) {
			for (int j = 0; j < G.cols; ++j) {
				if (_grid.Get (i, j) != null && !_visited [i, j]) {
					if(!_grid.Get(i, j).isThorn) {
						_grid.Get(i, j).setRemoveType(Bubble.RemoveType.Unlinked);
						removedList.Add (new Index (i, j));
					}
				} else if(_grid.Get(i, j) != null) {
					lastBubble = _grid.Get(i, j);
				}
			}
		}
		return removedList;
	}

	private bool IsIndexValid(Index index) {
		return !(index.row < 0 || index.row >= G.rows || index.col < 0 || index.col >= G.cols);
	}

	/// <summary>
	/// A target type of None never matches, so only bubbles of that exact type join the chain.
	/// </summary>
	private bool InNewChain(Index next, Bubble.Type type) {
		if (IsIndexValid(next) && !_visited[next.row, next.col] && _grid.Get(next) != null) {
			Bubble bubble = _grid.Get(next);
			//target type이 있을 경우(fire 타입)
			if(type != Bubble.Type.None) {
				if (bubble.type == type) {
					return true;
				}
			} 

		}
		return false;
	}

	private Vector3 GetShooterPosition() {
		return new Vector3(0f, -600, -1f);
	}

	private Vector3 GetNextPosition() {
		return new Vector3(199f, -607f, -1f);
	}

	/// <summary>
	/// Only runs the reload when bubbles remain. The shooter copies next's type if checkMatch
	/// accepts it, or else takes a random board colour, or Color1 when the board has no types. A
	/// fresh next bubble is then made, and afterwards hidden bubbles below y 630 are revealed and
	/// lastBubble is moved to the highest row index.
	/// </summary>
	public void LoadShooterBubble() {
		
		if (_grid.Count > 0) {
			if (_next == null) {
				_next = GetOneBubbleAtPosition(GetNextPosition());
			}
			// Captured before the new bubbles are made, and used again for the Color1 fallback of
			// the next bubble.
			List<Bubble.Type> boardTypes = _grid.GetAllUniqueTypes();
			if(_grid.checkMatch(_next.type)) {
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), _next.type);
			} else if(_grid.checkMatch(_next.type)) {
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes()));
			}else if(boardTypes.Count == 0) {
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.Type.Color1);
			} else {
				_shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes()));
			}
			_shooter.name = "shooter";
			_shooter.transform.parent = GameObject.Find ("Panel_shooter").transform;
			_shooter.transform.localPosition = GetShooterPosition();
			cannon.setPointImg((int)_shooter.type);

			// The old next bubble is destroyed only after its type has been copied into the
			// shooter.
			Destroy(_next.gameObject);
			_next = GetOneBubbleAtPosition(GetNextPosition());
			if(!_grid.checkMatch(_next.type) && boardTypes.Count == 0) {
				_next.type = Bubble.Type.Color1;
				_next.setImg(1);
			} else {
			}
			_next.name = "next";
			_next.transform.parent = GameObject.Find ("Panel_shooter").transform;
			_next.transform.localPosition = GetNextPosition();
			
			// The Rigidbody is added without gravity; ParkBubbleBeforeBling destroys it when the
			// shot stops.
			Rigidbody rigidbody = _shooter.gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
		}
		// Reset even when the grid is empty, so input is never left blocked.
		_fired = false;

		//자연스러운 로직을 위해 라인을 침범할 경우 미리 버블을 안보이게 함. 
		//입장 버블을 통해 미리 버블이 출현하는 모습 확인 코드 
		if(lastBubble == null) {
			return;
		}

		string[] nameParts = lastBubble.name.Split('_');
		for (int row = G.rows - 1; row >= 0 ; --row) {
			for (int col = 0; col < G.cols; ++col) {
				Bubble b = _grid.Get(row, col);
				if (b != null) {
					// Bubbles stay hidden above y 630 and appear once a board shift brings them
					// below that line.
					if(b.transform.localPosition.y < 630) {
						b.GetComponent<UISprite>().enabled = true;
					}
					// The row parsed from the name decides which bubble becomes lastBubble, so
					// grid bubbles must keep the "Ball_r_c" naming.
					if(int.Parse(nameParts[1]) < row) {
						lastBubble = _grid.Get(row, col);
						nameParts = lastBubble.name.Split('_');
					}
					if(b.isSlime) {
						b.checkSlimeCount();
					}
				}
			}
		}
	}

	/// <summary>
	/// Swaps only the types and images of the shooter and next bubbles, so both objects stay where
	/// they are.
	/// </summary>
	private void changeBubble() {
		Bubble.Type temp = _shooter.type;
		_shooter.type = _next.type;
		_shooter.setImg((int)_shooter.type);

		_next.type = temp;
		_next.setImg((int)_next.type);

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_change"), 1);
		}

		cannon.setPointImg((int)_shooter.type);
	}

	/// <summary>
	/// Keeps the numeric local position across the reparent, so position is read in the parent's
	/// space. A type of None draws a random colour from those on the board.
	/// </summary>
	private Bubble GetOneBubbleAtPosition(Vector3 position, Bubble.Type type = Bubble.Type.None) {
		GameObject go = Instantiate (ball, position, Quaternion.identity) as GameObject;
		go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		Vector3 loc = go.transform.localPosition;
		go.transform.parent = parent.transform;
		go.transform.localPosition = loc;
		go.transform.localScale = new Vector3(1f, 1f, 1f);

		if (type == Bubble.Type.None) {
			type = Bubble.GetRandomColorFromList(_grid.GetAllUniqueTypes());
		}
		Bubble b = go.GetComponent<Bubble>();
		b.setImg((int)type);
		b.type = type;
		return b;
	}

	/// <summary>
	/// Compares squared distances, so no square root is needed. For example, radius 30 and epsilon
	/// 0.45 give a limit of 27² = 729.
	/// </summary>
	private bool IsCloseEnough(Vector3 pos1, Vector3 pos2, float collisionEpsilon) {
		float dx = pos1.x - pos2.x;
		float dy = pos1.y - pos2.y;
		float dist2 = dx * dx + dy * dy;
		float maxDist2 = (2 * G.radius) * collisionEpsilon * ((2 * G.radius) * collisionEpsilon);
		return dist2 <= maxDist2;
	}

	public void HandleTouchBegan (Finger f) {
		HandleTouchMoved (f);
	}
	
	/// <summary>
	/// Maps screen pixels to a 768 by 1280 space with the origin at the centre; a touch at the
	/// middle of the screen gives (0, 0). Aiming only reacts when y is between -550 and 400.
	/// </summary>
	public void HandleTouchMoved (Finger f) {
		float x = (f.x - Screen.width / 2) * (768f / Screen.width);
		float y = (f.y - Screen.height / 2) * (1280f / Screen.height);
		Vector3 shooterPos = GetShooterPosition();
		if (y >= shooterPos.y + 50 && y <= shooterPos.y + 1000) {
			_shootingAngle = Mathf.Atan2 (y - shooterPos.y, x - shooterPos.x) * Mathf.Rad2Deg;
			_shootingAngle = Mathf.Clamp (_shootingAngle, 0 + G.shootingMinAngle, 180 - G.shootingMinAngle); // dead zone z축에 4도 정도 오차 보이는 부분 값을 넓힘.

			// The cannon rotation is 0 for a shot straight up, hence the offset of 90.
			cannon.setAngle(_shootingAngle-90);
		}
	}
	
	public void HandleTouchCanceled (Finger f) {

	}
	
	/// <summary>
	/// The fire band starts at -520, 30 units above the aim band, so a release just over the cannon
	/// aims without firing.
	/// </summary>
	public void HandleTouchEnded (Finger f) {
		float y = (f.y - Screen.height / 2) * (1280f / Screen.height);
		Vector3 shooterPos = GetShooterPosition();
		if (y >= shooterPos.y + 80 && y <= shooterPos.y + 1000) {
			StartFire ();
		}
	}

	/// <summary>
	/// The count includes the parked shot itself, so two touching bubbles of the same type plus the
	/// shot make a removable chain.
	/// </summary>
	private void OnChain(Index index) {
		List<Index> chain = GetChain (index);
		if (chain.Count >= 3) {
			StartCoroutine (RemoveBubbles (chain, RemoveType.ChainRemoval, index));
		} else {
			if(bubblArrangeCheck()) {
			} else {
				LoadShooterBubble ();
			}
			WinOrLose();
		}
	}

	/// <summary>
	/// Runs even when nothing hangs loose; the coroutine then goes straight to reloading the
	/// shooter and the win check.
	/// </summary>
	private void OnUnlink(Index index) {
		List<Index> unlinked = GetUnlinked ();
		StartCoroutine (RemoveBubbles (unlinked, RemoveType.UnlinkRemoval, index));
	}

	private bool gameEnd;
	public UISprite gameEndImg;
	public UISprite gameEndTxt;
	public UILabel gameEndLabel;
	
	/// <summary>
	/// An empty grid wins. The match is lost when the lowest tracked bubble drops below y -500, and
	/// the peer is then sent "GAMEWIN".
	/// </summary>
	private void WinOrLose () {
		//win
		if (_grid.Count <= 0) {
			winCallback();
			return;
		}
		//lose
		if(lastBubble == null) {
			return;
		}

		if(lastBubble.transform.localPosition.y < -500) {
			Vars.lineOut = true;
			loseCallback();
			GameObject.Find("Panel_RTM").SendMessage("sendMessage", "GAMEWIN", SendMessageOptions.DontRequireReceiver);
			return;
		}
	}

	/// <summary>
	/// Returns at once if the match has already ended. Otherwise it shows the end panel, tells the
	/// peer "GAMEEND", adds one win and 2 points saved in PlayerPrefs, hides both bubbles and stops
	/// input.
	/// </summary>
	private void winCallback() {
		Debug.Log("win");
		if(gameEnd) {
			return;
		}

		gameEndImg.spriteName = "hero_clear_1";
		gameEndTxt.spriteName = "win_en";
		
		if(Vars.selectCountry == 7) {
			gameEndTxt.spriteName = "win_jp";
		} else if(Vars.selectCountry == 8) {
			gameEndTxt.spriteName = "win_ch_1";
		} else if(Vars.selectCountry == 9) {
			gameEndTxt.spriteName = "win_ch_2";
		} else {
			gameEndTxt.spriteName = "win_en";
		}

		gameEndImg.MakePixelPerfect();
		gameEndTxt.MakePixelPerfect();
		gameEndLabel.text = "You Win!";
		gameEndLabel.text = "POINT +2";
		GameObject.Find("Panel_RTM").SendMessage("sendMessage", "GAMEEND", SendMessageOptions.DontRequireReceiver);
		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(0, 0, 0);
		Vars.multy_win++;
		PlayerPrefs.SetInt("multy_win", Vars.multy_win);
		
		Vars.multy_score +=2;
		PlayerPrefs.SetInt("multy_score", Vars.multy_score);

		if(_shooter != null) {
			_shooter.gameObject.GetComponent<UISprite>().enabled = false;
		}
		if(_next != null) {
			_next.gameObject.GetComponent<UISprite>().enabled = false;
		}

		gameEnd = true;
		isGameStart = false;
		Singleton<AudioManager>.Instance.StopMusic();

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_win"), 1);
		}
	}

	/// <summary>
	/// The same ending as winCallback, but it sends nothing to the peer and adds only 1 point.
	/// </summary>
	private void winCallbackWithLeftPear() {
		if(gameEnd) {
			return;
		}
		
		gameEndLabel.text = "Guest Left! \n You Win!";
		gameEndLabel.text = "POINT +1";
		gameEndImg.spriteName = "hero_clear_1";
		gameEndTxt.spriteName = "win_en";
		
		if(Vars.selectCountry == 7) {
			gameEndTxt.spriteName = "win_jp";
		} else if(Vars.selectCountry == 8) {
			gameEndTxt.spriteName = "win_ch_1";
		} else if(Vars.selectCountry == 9) {
			gameEndTxt.spriteName = "win_ch_2";
		} else {
			gameEndTxt.spriteName = "win_en";
		}
		
		gameEndImg.MakePixelPerfect();
		gameEndTxt.MakePixelPerfect();
		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(0, 0, 0);
		Vars.multy_win++;
		PlayerPrefs.SetInt("multy_win", Vars.multy_win);
		
		Vars.multy_score +=1;
		PlayerPrefs.SetInt("multy_score", Vars.multy_score);

		if(_shooter != null) {
			_shooter.gameObject.GetComponent<UISprite>().enabled = false;
		}
		if(_next != null) {
			_next.gameObject.GetComponent<UISprite>().enabled = false;
		}

		gameEnd = true;
		isGameStart = false;
		Singleton<AudioManager>.Instance.StopMusic();

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_win"), 1);
		}
	}

	/// <summary>
	/// Adds one win and 1 point, sends nothing to the peer, and hides both bubbles.
	/// </summary>
	private void winCallbackWithGusetLose() {
		gameEndLabel.text = "You Win!";
		gameEndLabel.text = "POINT +1";

		gameEndImg.spriteName = "hero_clear_1";
		gameEndTxt.spriteName = "win_en";
		
		if(Vars.selectCountry == 7) {
			gameEndTxt.spriteName = "win_jp";
		} else if(Vars.selectCountry == 8) {
			gameEndTxt.spriteName = "win_ch_1";
		} else if(Vars.selectCountry == 9) {
			gameEndTxt.spriteName = "win_ch_2";
		} else {
			gameEndTxt.spriteName = "win_en";
		}
		
		gameEndImg.MakePixelPerfect();
		gameEndTxt.MakePixelPerfect();
		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(0, 0, 0);
		Vars.multy_win++;
		PlayerPrefs.SetInt("multy_win", Vars.multy_win);
		
		Vars.multy_score +=1;
		PlayerPrefs.SetInt("multy_score", Vars.multy_score);

		if(_shooter != null) {
			_shooter.gameObject.GetComponent<UISprite>().enabled = false;
		}
		if(_next != null) {
			_next.gameObject.GetComponent<UISprite>().enabled = false;
		}

		gameEnd = true;
		isGameStart = false;
		Singleton<AudioManager>.Instance.StopMusic();

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_win"), 1);
		}
	}

	/// <summary>
	/// Adds one loss saved in PlayerPrefs and shows the lose sprites; a second call returns at
	/// once.
	/// </summary>
	private void loseCallback() {
		if(gameEnd) {
			return;
		}
		gameEndLabel.text = "You Lose!";
		gameEndLabel.text = "";

		gameEndImg.spriteName = "hero_fail_1";
		gameEndTxt.spriteName = "lose_en";
		
		if(Vars.selectCountry == 7) {
			gameEndTxt.spriteName = "lose_jp";
		} else if(Vars.selectCountry == 8) {
			gameEndTxt.spriteName = "lose_ch_1";
		} else if(Vars.selectCountry == 9) {
			gameEndTxt.spriteName = "lose_ch_2";
		} else {
			gameEndTxt.spriteName = "lose_en";
		}
		
		gameEndImg.MakePixelPerfect();
		gameEndTxt.MakePixelPerfect();

		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(0, 0, 0);
		Vars.multy_lose++;
		PlayerPrefs.SetInt("multy_lose", Vars.multy_lose);

		if(_shooter != null) {
			_shooter.gameObject.GetComponent<UISprite>().enabled = false;
		}
		_next.gameObject.GetComponent<UISprite>().enabled = false;

		gameEnd = true;
		isGameStart = false;
		Singleton<AudioManager>.Instance.StopMusic();

		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_lose"), 1);
		}
	}

	/// <summary>
	/// When already paused it asks the pause panel to resume; otherwise it moves the panel to the
	/// origin and initialises it.
	/// </summary>
	private void pause() {
		if(Vars.pause) {
			GameObject.Find("Panel_Pause").SendMessage("resume");
		} else {
			GameObject.Find("Panel_Pause").transform.localPosition = new Vector3(0, 0, 0);
			GameObject.Find("Panel_Pause").SendMessage("init");
		}
		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
	}

	/// <summary>
	/// True from init until a game-end callback, replay or retry. It gates input and physics, and
	/// decides whether leaving counts as a loss.
	/// </summary>
	private bool isGameStart = false;
	/// <summary>
	/// Leaving during a match counts and saves a loss before the menu scene loads.
	/// </summary>
	private void backToMenu() {
		GameObject.Find("Panel_RTM").SendMessage("quit");
		if(isGameStart) {
			Vars.multy_lose++;
			PlayerPrefs.SetInt("multy_lose", Vars.multy_lose);
		}
		Application.LoadLevel("levelSelect");
		if(Vars.sound == 1) {
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		}
	}

	/// <summary>
	/// Counts a loss only when leaving a match still in progress. It then moves the pause and end
	/// panels away and returns to matchmaking.
	/// </summary>
	private void replay() {
		if(!gameEnd && isGameStart) {
			Vars.multy_lose++;
			PlayerPrefs.SetInt("multy_lose", Vars.multy_lose);
		}
		isGameStart = false;
		GameObject.Find("Panel_Pause").transform.localPosition = new Vector3(0, 2000, 0);
		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(-1200, 0, 0);
		GameObject.Find("Panel_RTM").transform.localPosition = new Vector3(0, 0, 0);
		GameObject.Find("Panel_RTM").SendMessage("restart");
	}

	/// <summary>
	/// Picks a new stage and sends the STAGE record at once, then restarts the one-second
	/// sendMyData loop until init runs again.
	/// </summary>
	private void retry() {
		Vars.multy_stage = UnityEngine.Random.Range(0, 13);
		GameObject.Find("Panel_GameEnd").transform.localPosition = new Vector3(-1200, 0, 0);

		string data = "STAGE="+Vars.multy_stage+","+Vars.myCountry+","+Vars.multy_win+","+Vars.multy_lose+","+Vars.multy_score;
		data += ","+GooglePlayManager.instance.player.name;
		
		if(GooglePlayManager.instance.player.hasIconImage) {
			data += ","+GooglePlayManager.instance.player.iconImageUrl;
		} else {
			data += ",none";
		}
		GameObject.Find("Panel_RTM").SendMessage("sendMessage", data, SendMessageOptions.DontRequireReceiver);
		isGameStart = false;
		
		//게스트가 들어오지 않았을 경우 재시도 
		if(!isGameStart) {
			Invoke("sendMyData", 1f);
		}
	}
	
}
