/*
 * Runs the lobby for a two-player Google Play real-time match: it shows and hides the lobby
 * buttons and the searching indicator, fills the panels for the local player and the opponent, and
 * passes messages between the room and a scene object named "Controller". Start hides most of the
 * controls and subscribes to GooglePlayConnection and GooglePlayRTM events, and OnDestroy removes
 * the same handlers. OnRoomUpdate follows the room status, shows the opponent while connecting and
 * starts the game once for each active phase, using the isActive flag. Incoming data is decoded
 * from UTF-8 in OnGCDataReceived and handled by keyword. Win, lose and score counts are kept in
 * PlayerPrefs and static Vars fields, and submitScore packs the score with a country code before
 * it is sent to the leaderboard.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public class RTMManager : MonoBehaviour
{
    public GameObject myPanel;
    public GameObject guestPanel;
    public UITexture myIcon;
    public UILabel myName;
    public UITexture guestIcon;
    public UILabel guestName;
    public GameObject connectBtn;
    public GameObject autoMatchBtn;
    public GameObject inviteBtn;
    public GameObject LeaveBtn;
    public GameObject quitBtn;
    public GameObject gameEndCloseBtn;
    public GameObject gameEndRetryBtn;
    public GameObject battleRank;

    private bool isGameStart = false;

    public UILabel status;
    public GameObject connecting;
	public UISprite connectingImg;
	public Panel_bubble_guest guest;

    public Texture[] ranIcons;

    public UISprite worldMap;
	
	/// <summary>
	/// Saved score captured in Start; quit compares the current score against it, so a score is
	/// only submitted when it has grown during this visit.
	/// </summary>
	private int startWinPoint = 0;
	
    private bool isGuest = false;
    /// <summary>
    /// Invitation id from OnInvite, kept until the dialog result accepts it.
    /// </summary>
    private string inviteId;
    /// <summary>
    /// Becomes true the first time the room reports ACTIVE, so repeated ACTIVE updates don't send
    /// makeRanNum again; any other status, and LeaveRoom, reset it to false.
    /// </summary>
    private bool isActive = false;

	
	void Awake(){
	}
	
	void Update(){
	}
	
    // Use this for initialization
    void Start()
    {
		// Read before any match is played so that quit has a baseline to compare with.
		startWinPoint = PlayerPrefs.GetInt("multy_score");
        worldMap.alpha = 0.5f;
        autoMatchBtn.SetActive(false);
        battleRank.SetActive(false);
        quitBtn.SetActive(false);
        inviteBtn.SetActive(false);
        LeaveBtn.SetActive(false);
        connecting.SetActive(false);
        connectingImg.enabled = false;
        this.transform.localPosition = new Vector3(0, 0, 0);
        myName.text = "Player Disconnected";
        guestPanel.SetActive(false);
        guestIcon.enabled = false;
        guestName.enabled = false;

        // Every handler added here is removed in OnDestroy; these are static events, so a handler
        // left subscribed would still be called after this component is destroyed.
        GooglePlayRTM.ActionInvitationReceived += OnInvite;
        GooglePlayRTM.ActionLeftRoom += OnRoomLeft;
        GooglePlayRTM.ActionRoomCreated += OnRoomCreated;

        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("connection_result_received", OnConnectionResult);
        // When the player is already signed in, the panel is filled straight away and any positive
        // stored score is submitted, without waiting for the player_connected event.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
			if(Vars.multy_score > 0){
				SA_Singleton<GooglePlayManager>.instance.submitScoreById(Vars.leaderBoard_battle, submitScore());
			}
        }
            
        GooglePlayRTM.ActionDataRecieved += OnGCDataReceived;
        GooglePlayRTM.ActionRoomUpdated += OnRoomUpdate;
        GooglePlayRTM.ActionPeerLeft += OnPeerLeft;
        GooglePlayRTM.ActionPeersDisconnected += OnPeersDisconnected;

    }


    void OnDestroy(){
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("connection_result_received", OnConnectionResult);

        GooglePlayRTM.ActionInvitationReceived -= OnInvite;
        GooglePlayRTM.ActionLeftRoom -= OnRoomLeft;
        GooglePlayRTM.ActionRoomCreated -= OnRoomCreated;
        GooglePlayRTM.ActionDataRecieved -= OnGCDataReceived;
        GooglePlayRTM.ActionRoomUpdated -= OnRoomUpdate;
        GooglePlayRTM.ActionPeerLeft -= OnPeerLeft;
        GooglePlayRTM.ActionPeersDisconnected -= OnPeersDisconnected;
    }

    /// <summary>
    /// Shows the guest panel, then waits in half-second steps until the player's icon is assigned
    /// before displaying it; the name is set only after that wait.
    /// </summary>
    IEnumerator setGuest(GooglePlayerTemplate player)
    {
        Debug.Log("setGuest  " + player.hasIconImage.ToString() + "   " + player.name);
        guestPanel.SetActive(true);
        guestIcon.enabled = true;
        guestName.enabled = true;
        if (player.hasIconImage)
        {
            while (player.icon == null)
            {
                yield return new WaitForSeconds(0.5f);
            }
            guestIcon.mainTexture = player.icon;
        }
        guestName.trueTypeFont = Vars.andoidManager.checkCharTexture(player.name);
        guestName.text = player.name;
    }

    /// <summary>
    /// When the player is already connected this calls setReady, which shows the same controls that
    /// the lines below show again; otherwise it only starts a connect, and OnPlayerConnected fills
    /// the panel later.
    /// </summary>
    private void ConncetButtonPress()
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            setReady();
        }
        else
        {
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }
        autoMatchBtn.SetActive(true);
        battleRank.SetActive(true);
        quitBtn.SetActive(true);
        inviteBtn.SetActive(true);
        worldMap.alpha = 0.5f;




    }

    private void setReady()
    {
        autoMatchBtn.SetActive(true);
        battleRank.SetActive(true);
        quitBtn.SetActive(true);
        inviteBtn.SetActive(true);
        worldMap.alpha = 0.5f;
    }



    private void ShowWatingRoom()
    {
        SA_Singleton<GooglePlayRTM>.instance.ShowWaitingRoomIntent();
    }

    /// <summary>
    /// Returns to the lobby: it clears the find flag, restores the own panel, blanks and hides the
    /// guest panel, leaves the room, shows the lobby buttons again and hides the search indicator.
    /// It also clears isActive so the next ACTIVE room can start a game, resets the bubble guest
    /// and stops the music.
    /// </summary>
    private void LeaveRoom()
    {
        GooglePlayRTM.isFind = false;
        setMyPanel();
        resetGuestPanel();
		guestPanel.SetActive(false);
	    guestIcon.enabled = false;
    	guestName.enabled = false;

        isGuest = false;
        SA_Singleton<GooglePlayRTM>.instance.LeaveRoom();
        autoMatchBtn.SetActive(true);
        battleRank.SetActive(true);
        quitBtn.SetActive(true);
        inviteBtn.SetActive(true);
        worldMap.alpha = 0.5f;

        LeaveBtn.SetActive(false);
        connecting.SetActive(false);
		connectingImg.enabled = false;
        isActive = false;
		guest.resetGuest();
		Singleton<AudioManager>.Instance.StopMusic();
    }

	
	private void find(){
        if (Vars.sound == 1)
        {
            Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), precedence: 0.3f);
        }

        findMatch();
	}

    /// <summary>
    /// Requests an auto-match for exactly one opponent (min and max both 1, variant 0), then
    /// switches the screen to searching: lobby buttons hidden, map fully opaque and the search
    /// animation playing.
    /// </summary>
    private void findMatch()
    {
        GooglePlayRTM.isFind = true;
        int rMax = 1;
        int rMin = 1;
        int variant = 0;
        SA_Singleton<GooglePlayRTM>.instance.FindMatch(rMax, rMin, variant);

        autoMatchBtn.SetActive(false);
        battleRank.SetActive(false);
        quitBtn.SetActive(false);
        inviteBtn.SetActive(false);
        worldMap.alpha = 1f;
        connecting.SetActive(true);
		connectingImg.enabled = true;
        connectingImg.animation.Play("MultyPlaySearchAnim");
    }

    /// <summary>
    /// Shows the same searching state as findMatch and moves Panel_RTM back to the origin, but
    /// sends no match request.
    /// </summary>
    private void retry()
    {
        GameObject rtmObj = GameObject.Find("Panel_RTM");
        rtmObj.transform.localPosition = new Vector3(0, 0, 0);

        autoMatchBtn.SetActive(false);
        battleRank.SetActive(false);
        quitBtn.SetActive(false);
        inviteBtn.SetActive(false);
        worldMap.alpha = 1f;
        connecting.SetActive(true);
		connectingImg.enabled = true;
        connectingImg.animation.Play("MultyPlaySearchAnim");
    }
	
	

	private void invite(){
        if (Vars.sound == 1)
        {
            Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), precedence: 0.3f);
        }
		InviteFriends();
	}
    private void InviteFriends()
    {
        //These are the GooglePlay samples respectively MAX and MIN automatch parameters.
        //They also specify the exact amount of automatched players.
        //So, in our example, the MAX players to auto match is one player and MIN is also one player.
        //Basically in this case we are sending to our invite pop up exactly one player.
        int rMax = 1;
        int rMin = 1;

        // Unlike findMatch, this shows LeaveBtn so the player can cancel, and it doesn't start the
        // search animation.
        SA_Singleton<GooglePlayRTM>.instance.OpenInvitationBoxUI(rMax, rMin);
        autoMatchBtn.SetActive(false);
        battleRank.SetActive(false);
        quitBtn.SetActive(false);
        inviteBtn.SetActive(false);
        worldMap.alpha = 1f;
        LeaveBtn.SetActive(true);
        connecting.SetActive(true);
		connectingImg.enabled = true;
    }

    /// <summary>
    /// Plays the button sound when sound is on, then leaves the room with no score submission.
    /// </summary>
    private void restart()
    {
        if (Vars.sound == 1)
        {
            Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), precedence: 0.3f);
        }
        LeaveRoom();
    }

    /// <summary>
    /// Submits only when the score is positive and higher than it was at Start; for example, a
    /// start value of 10 and a current score of 12 submits, while 12 and 12 does not.
    /// </summary>
    private void quit()
    {
		if(startWinPoint<Vars.multy_score && Vars.multy_score>0){
			SA_Singleton<GooglePlayManager>.instance.submitScoreById(Vars.leaderBoard_battle, submitScore());
		}
		
        if (Vars.sound == 1)
        {
            Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), precedence: 0.3f);
        }
        LeaveRoom();
    }

    /// <summary>
    /// Called on sign-in, and from Start when already signed in: it hides the connect button, shows
    /// the lobby and fills the own panel.
    /// </summary>
    private void OnPlayerConnected()
    {
        Debug.Log("OnPlayerConnected");
        connectBtn.SetActive(false);
        autoMatchBtn.SetActive(true);
        battleRank.SetActive(true);
        quitBtn.SetActive(true);
        inviteBtn.SetActive(true);
        worldMap.alpha = 0.5f;
        setMyPanel();
    }

    /// <summary>
    /// Keeps showing the player's last icon but replaces the name with the disconnected text.
    /// </summary>
    private void OnPlayerDisconnected()
    {
        Debug.Log("OnPlayerDisconnected");

        myIcon.mainTexture = SA_Singleton<GooglePlayManager>.instance.player.icon;
        myName.text = "Player Disconnected";
    }

    /// <summary>
    /// The connection result code is only logged; the UI is not changed here.
    /// </summary>
    private void OnConnectionResult(CEvent e)
    {
        GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
        Debug.Log("OnConnectionResult : " + result.code.ToString());

    }

    /// <summary>
    /// Reloads win, lose and score from PlayerPrefs into Vars on every call, so the panel always
    /// shows the saved values.
    /// </summary>
    private void setMyPanel()
    {
        myIcon.mainTexture = SA_Singleton<GooglePlayManager>.instance.player.icon;
        myName.trueTypeFont = Vars.andoidManager.checkCharTexture(SA_Singleton<GooglePlayManager>.instance.player.name);
        myName.text = SA_Singleton<GooglePlayManager>.instance.player.name;
		Vars.multy_win = PlayerPrefs.GetInt("multy_win");
        Vars.multy_lose = PlayerPrefs.GetInt("multy_lose");
        Vars.multy_score = PlayerPrefs.GetInt("multy_score");
        // With no country set, Random.Range(0, 10) picks one of the ten cases (the upper bound is
        // exclusive), so the flag sprite and submitScore always have a code; it is stored in
        // Vars.myCountry and is not picked again while that field is set.
        if (Vars.myCountry == string.Empty)
        {
            int ran = UnityEngine.Random.Range(0, 10);
			switch (ran)
            {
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
		
		

		// Flag sprite names are the lowercase country code plus "-hd", the same scheme used for
		// the guest panel and the ranking rows.
		myPanel.transform.FindChild("flag_my").gameObject.GetComponent<UISprite>().spriteName = Vars.myCountry.ToLower()+"-hd";
        // The label named Lebel_battle receives the win count and Lebel_win receives the lose
        // count, matching the layout used in setGuestPanel.
        UILabel battleLeb = myPanel.transform.FindChild("Lebel_battle").gameObject.GetComponent<UILabel>();
		battleLeb.text = Vars.multy_win.ToString();
		
        UILabel winLeb = myPanel.transform.FindChild("Lebel_win").gameObject.GetComponent<UILabel>();
		winLeb.text = Vars.multy_lose.ToString();
		
        UILabel scoreLeb = myPanel.transform.FindChild("Lebel_score").gameObject.GetComponent<UILabel>();
		scoreLeb.text = Vars.multy_score.ToString();
    }

    /// <summary>
    /// Expects comma-separated fields: point, country, battle, win, score, name, url. For example
    /// "120,jp,5,3,40,guest,none" sends 120 to Controller.init, sets the flag to "jp-hd" and the
    /// labels to 5, 3 and 40, and loads no icon. Data with fewer than seven fields or a non-integer
    /// number is logged and changes nothing; fields after the seventh are ignored.
    /// </summary>
    private void setGuestPanel(String data)
    {
        char[] delimiterChars = { ',' };
        string[] words = data.Split(delimiterChars);
        int pPoint, battle, win, score;
        if (words.Length < 7
            || !int.TryParse(words[0], out pPoint)
            || !int.TryParse(words[2], out battle)
            || !int.TryParse(words[3], out win)
            || !int.TryParse(words[4], out score))
        {
            Debug.Log("invalid guest data : " + data);
            return;
        }
        string pCountry = words[1];
        string name = words[5];
        string url = words[6];
        // DontRequireReceiver means that a Controller without an init method is skipped silently
        // rather than logging an error.
        GameObject.Find("Controller").SendMessage("init", pPoint, SendMessageOptions.DontRequireReceiver);
        guestName.trueTypeFont = Vars.andoidManager.checkCharTexture(name);
        guestName.text = name;
        // The icon is downloaded only when the text doesn't contain "none" and isWebUrl accepts
        // it.
        if (!url.Contains("none") && isWebUrl(url))
            StartCoroutine(loadGuestIcon(url));
        guestPanel.transform.FindChild("flag_my").gameObject.GetComponent<UISprite>().spriteName = pCountry.ToLower()+"-hd";
        UILabel battleLeb = guestPanel.transform.FindChild("Lebel_battle").gameObject.GetComponent<UILabel>();
        battleLeb.text = battle.ToString();
        UILabel winLeb = guestPanel.transform.FindChild("Lebel_win").gameObject.GetComponent<UILabel>();
        winLeb.text = win.ToString();
        UILabel scoreLeb = guestPanel.transform.FindChild("Lebel_score").gameObject.GetComponent<UILabel>();
        scoreLeb.text = score.ToString();
    }

    /// <summary>
    /// True only for an absolute URI with an http or https scheme; relative paths and other schemes
    /// such as file give false.
    /// </summary>
    private static bool isWebUrl(string url)
    {
        Uri uri;
        return Uri.TryCreate(url, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    private IEnumerator loadGuestIcon(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        guestIcon.mainTexture = www.texture;
    }

    /// <summary>
    /// Puts dashes in the guest labels, hides the panel and pre-assigns a random fallback icon.
    /// Random.Range(0, 23) returns 0 to 22, so ranIcons must hold at least 23 textures.
    /// </summary>
    private void resetGuestPanel()
    {
        guestPanel.transform.FindChild("flag_my").gameObject.GetComponent<UISprite>().spriteName = "default_country-hd";
        UILabel battleLeb = guestPanel.transform.FindChild("Lebel_battle").gameObject.GetComponent<UILabel>();
        battleLeb.text = "-";
        UILabel winLeb = guestPanel.transform.FindChild("Lebel_win").gameObject.GetComponent<UILabel>();
        winLeb.text = "-";
        UILabel scoreLeb = guestPanel.transform.FindChild("Lebel_score").gameObject.GetComponent<UILabel>();
        scoreLeb.text = "-";
		guestIcon.enabled = false;
    	guestName.enabled = false;
		guestPanel.SetActive(false);
		

        int ran = UnityEngine.Random.Range(0, 23);
		guestIcon.mainTexture  = ranIcons[ran];
	    
    }

    /// <summary>
    /// Stores the id first, because the dialog answers later through OnInvDialogComplete, which
    /// reads inviteId.
    /// </summary>
    void OnInvite(string invitationId)
    {
        Debug.Log("OnInvite");

        inviteId = invitationId;

        AndroidDialog dialog = AndroidDialog.Create("초대", "친구로부터 초대를 받았습니다.", "게임하기", "Open Inbox");
        dialog.OnComplete += OnInvDialogComplete;
    }

    /// <summary>
    /// YES joins the stored invitation, NO opens the invitation inbox, and any other result does
    /// nothing.
    /// </summary>
    private void OnInvDialogComplete(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                SA_Singleton<GooglePlayRTM>.instance.AcceptInviteToRoom(inviteId);
                break;
            case AndroidDialogResult.NO:
                SA_Singleton<GooglePlayRTM>.instance.OpenInvitationInBoxUI();
                break;
        }
    }

    void OnRoomLeft(GP_RTM_Result package)
    {
    }

    void OnRoomCreated(GP_GamesStatusCodes code)
    {
    }

    /// <summary>
    /// Public entry point for other scripts; the text goes out UTF-8 encoded as one reliable packet
    /// to every participant.
    /// </summary>
    public void sendMessage(string str)
    {
        SendData(str);
    }

    private void SendData(string str)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] buffer = encoding.GetBytes(str);

        SA_Singleton<GooglePlayRTM>.instance.SendDataToAll(buffer, GP_RTM_PackageType.RELIABLE);
    }

    /// <summary>
    /// Data is ignored unless the room is ACTIVE. Keywords are tested with Contains in a fixed
    /// order, so a message containing both GAMEEND and STAGE counts as GAMEEND. STAGE and RETRY
    /// carry guest data after '=': "STAGE=120,jp,5,3,40,guest,none" passes the text after the first
    /// '=' to setGuestPanel, and anything after a second '=' is dropped. Any other text is
    /// forwarded to Controller as guestMatch.
    /// </summary>
    void OnGCDataReceived(GP_RTM_Network_Package package)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        String str = encoding.GetString(package.buffer);
        string sender = package.participantId;
        Debug.Log("DataReceived!!  date:" + str + " sender:" + sender);
        if (SA_Singleton<GooglePlayRTM>.instance.currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE)
        {
            return;
        }
        // The status label shows the current stage and the raw message.
        status.text = "stage:"+Vars.multy_stage+"  data : " + str;
        if (str.Contains("GAMEEND"))
        {
            GameObject.Find("Controller").SendMessage("loseCallback");

        }else if(str.Contains("GAMEWIN")){
			GameObject.Find("Controller").SendMessage("winCallbackWithGusetLose");
		}
        else if (str.Contains("STAGE"))
        {
            string[] words = str.Split('=');
            if (words.Length > 1)
                setGuestPanel(words[1]);
        }
        else if (str.Contains("RETRY")){
			string[] words = str.Split('=');
            if (words.Length > 1)
                setGuestPanel(words[1]);
		}else{
            GameObject.Find("Controller").SendMessage("guestMatch", str, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// During an active game, an opponent who leaves counts as a win through the Controller;
    /// otherwise the guest panel is cleared and a new auto-match search starts.
    /// </summary>
    void OnPeerLeft(string[] ids)
    {
        Debug.Log("guest out");
        if (SA_Singleton<GooglePlayRTM>.instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE)
        {
			GameObject.Find("Controller").SendMessage("winCallbackWithLeftPear");
        }
        else
        {
            resetGuestPanel();
			findMatch();
            isGuest = false;
        }
    }

    /// <summary>
    /// Uses the same rule as OnPeerLeft when peers disconnect instead of leaving.
    /// </summary>
    void OnPeersDisconnected(string[] id)
    {
        Debug.Log("guest out");
        if (SA_Singleton<GooglePlayRTM>.instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE)
        {
			GameObject.Find("Controller").SendMessage("winCallbackWithLeftPear");
        }
        else
        {
            resetGuestPanel();
			findMatch();
            isGuest = false;
        }
    }

    /// <summary>
    /// Every update shows the status and participant count in the status label; the branches below
    /// then update the lobby to match the room state.
    /// </summary>
    void OnRoomUpdate(GP_RTM_Room room)
    {
        status.text = "Room State: " + room.status.ToString() + "   player : "+room.partisipants.Count;

        if (room.status == GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE)
		{
            // Guard so that the game starts only once per active phase.
            if (isActive) return;
			Debug.Log("gamestate : start Game");
			// RequireReceiver makes Unity log an error when the Controller has no makeRanNum
			// method.
			GameObject.Find("Controller").SendMessage("makeRanNum", SendMessageOptions.RequireReceiver);
            connecting.SetActive(false);
			connectingImg.enabled = false;
            isActive = true;
		}
        else
        {
            // While auto-matching or inviting, the Leave button and the searching indicator stay
            // visible.
            if (room.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING)
            {
                LeaveBtn.SetActive(true);
                connecting.SetActive(true);
				connectingImg.enabled = true;
            }
			if(room.status == GP_RTM_RoomStatus.ROOM_STATUS_INVITING){
                LeaveBtn.SetActive(true);
                connecting.SetActive(true);
				connectingImg.enabled = true;
			}
			// The guest panel is filled only when exactly two participants are present. A
			// participant whose profile GetPlayerById resolves is shown only if it is not the
			// local player; an unresolved participant is shown by display name with a random icon
			// from ranIcons.
			if (room.status == GP_RTM_RoomStatus.ROOM_STATUS_CONNECTING)
            {
                LeaveBtn.SetActive(false);
                Debug.Log("-------------------------------------------");

                if (room.partisipants.Count == 2)
                {
                    int c = 0;
                    foreach (GP_Partisipant player in room.partisipants)
					{
						string displayName = player.DisplayName;
                        Debug.Log("player DisplayName : " + displayName);
                        Debug.Log("player    id       : " + player.playerId);

                        GooglePlayerTemplate pw = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(player.playerId);
                        c++;
                        if (pw != null)
                        {
                            status.text = status.text + "\n  " + pw.name + "   " + player.status.ToString();
                            if (pw.playerId != SA_Singleton<GooglePlayManager>.instance.player.playerId)
                            {
                                guestPanel.SetActive(true);
                                guestIcon.enabled = true;
                                guestName.enabled = true;
                                if (pw.hasIconImage)
                                {
                                    guestIcon.mainTexture = pw.icon;
                                }
                                guestName.trueTypeFont = Vars.andoidManager.checkCharTexture(pw.name);
                                guestName.text = pw.name;

                            }
                        }
                        else
                        {
                            Debug.Log("player " + c + " null !! " + displayName);
                            guestPanel.SetActive(true);
                            guestIcon.enabled = true;
                            guestName.enabled = true;
                            guestName.trueTypeFont = Vars.andoidManager.checkCharTexture(displayName);
                            guestName.text = displayName;
				            int ran = UnityEngine.Random.Range(0, 23);
							guestIcon.mainTexture  = ranIcons[ran];
				
                        }
                    }
                }
                Debug.Log("========================================");
            }
            // Any status other than ACTIVE clears the flag, so the next ACTIVE update starts a
            // game again.
            isActive = false;
        }

    }
    /// <summary>
    /// Zeros the win, lose and score counters in both Vars and PlayerPrefs, so both stay the same.
    /// </summary>
    private void resetScore()
    {
        Vars.multy_win = 0;
        PlayerPrefs.SetInt("multy_win", Vars.multy_win);
        Vars.multy_lose = 0;
        PlayerPrefs.SetInt("multy_lose", Vars.multy_lose);
        Vars.multy_score = 0;
        PlayerPrefs.SetInt("multy_score", Vars.multy_score);

    }
    /// <summary>
    /// Converts the country code with Vars.StringToBinary and reads the result as base 2, then
    /// appends that number's decimal digits after the score. For example, if the conversion gave
    /// "101" (5) and the score is 12, the submitted value is 125. int.Parse throws when the joined
    /// digits exceed the int range.
    /// </summary>
    private int submitScore()
    {
        int country = Convert.ToInt32(Vars.StringToBinary(Vars.myCountry), 2);
        int score = int.Parse(Vars.multy_score.ToString() + country.ToString());
		Debug.Log("------------------------------------------------------");
		Debug.Log("------------------------------------------------------");
		Debug.Log("------------------------------------------------------");
        Debug.Log("submit Score = " + score);
		Debug.Log("------------------------------------------------------");
		Debug.Log("------------------------------------------------------");
		Debug.Log("------------------------------------------------------");
		Debug.Log("------------------------------------------------------");
		return score;
    }
}
