/*
 * Connects the game to Google Play Games services: it signs the player in, reports achievements,
 * loads leaderboard scores, and saves or restores progress as a cloud snapshot. Awake publishes
 * the component in Vars and calls init, which subscribes most handlers and keeps the object alive
 * across scene loads; OnDestroy removes those handlers again. After a successful connection the
 * handlers load achievements, request stage scores and look up saved games, and the first saved
 * game found is loaded and may prompt the player to restore it. Achievement requests go through
 * unlockAchievmnet, which records pending ids in the shared ids array; the ACHIEVEMENTS_LOADED
 * listener empties that array once every request has answered. Saving turns Vars fields and some
 * PlayerPrefs values into a JSON string, and restoring parses that string back into both before
 * reloading the level-select scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnionAssets.FLE;

public class GPGManager : AndroidNativeExampleBase
{
    /// <summary>
    /// Used only as the label in front of the player's score in the status bar after leaderboards
    /// load.
    /// </summary>
    private const string LEADERBOARD_NAME = "Star Ranking";
    private const string PIE_GIFT_ID = "Pie";
    /// <summary>
    /// Looked up by OnLeaderBoardsLoaded, UpdateBoardInfo and showLeaderBoard; if the manager holds
    /// no board under this id, OnLeaderBoardsLoaded returns early and leaves the status bar as it
    /// was.
    /// </summary>
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_RANKING_ID";

    /// <summary>
    /// 응답이 온 리퀘스트 수
    /// </summary>
    private int responseCount=0;

    private GPLeaderBoard loadedLeaderBoard;

    private int score = 100;

    /// <summary>
    /// Slots for achievement ids that unlockCheck found known but still locked. Once Start has run,
    /// string.Empty marks a free slot, and the ACHIEVEMENTS_LOADED listener counts the filled slots
    /// as outstanding requests. When all ten slots are taken, unlockCheck records nothing more
    /// until the listener clears them.
    /// </summary>
    private string[] ids = new string[10];

    /// <summary>
    /// Indexed by num - 1 in unlockAchievmnet, so entry 0 serves num 1 and entry 23 serves num 24;
    /// the order here must match the branch for each number there.
    /// </summary>
    private string[] achievementIds = new string[]
    {
        "ACHIEVEMENT_ID_01",          //1-10clear  1
        "ACHIEVEMENT_ID_02",          //1-30clear  2
        "ACHIEVEMENT_ID_03",          //3-10clear  3
        "ACHIEVEMENT_ID_04",          //3-30clear  4
        "ACHIEVEMENT_ID_05",          //골드 500개  5
        "ACHIEVEMENT_ID_06",          //열쇠 2개  6
        "ACHIEVEMENT_ID_07",          //사자우리 68개  7
        "ACHIEVEMENT_ID_08",          //사자우리 1440개  8
        "ACHIEVEMENT_ID_09",          //곰우리 88개  9
        "ACHIEVEMENT_ID_10",          //곰우리 1520개  10
        "ACHIEVEMENT_ID_11",          //조명우리 60개  11
        "ACHIEVEMENT_ID_12",          //조명우리 1120개  12
        "ACHIEVEMENT_ID_13",          //개우리 50개  13
        "ACHIEVEMENT_ID_14",          //개우리 1000개  14
        "ACHIEVEMENT_ID_15",          //토끼우리 30개  15
        "ACHIEVEMENT_ID_16",          //토끼우리 700개  16
        "ACHIEVEMENT_ID_17",          //두더지잡기 30개  17
        "ACHIEVEMENT_ID_18",          //두더지잡기 500개  18
        "ACHIEVEMENT_ID_19",          //낚시하기 20개  19
        "ACHIEVEMENT_ID_20",          //낚시하기 300개  20
        "ACHIEVEMENT_ID_21",          //동전던지기 20개  21
        "ACHIEVEMENT_ID_22",          //동전던지기 400개  22
        "ACHIEVEMENT_ID_23",          //로터리기 30개  23
        "ACHIEVEMENT_ID_24",          //로터리기 500개  24     
    };

	// Use this for initialization
	public override void Awake () {
		// PlayerPrefs.GetString returns an empty string when the key was never stored, so
		// Vars.googlePlayAuth starts empty on a fresh install.
		Vars.googlePlayAuth =PlayerPrefs.GetString("googlePlayAuth");
		
		// Set before init registers ActionConnectionResultReceived, because that handler calls
		// LoadSavedGames through this Vars reference.
		Vars.gpgManager = GetComponent<GPGManager>();
        init();
	}

    void Start()
    {
        // Setting every slot to string.Empty is what lets unlockCheck find a free slot; until this
        // runs, the array holds nulls, and null compares unequal to string.Empty.
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = string.Empty;
        }
    }

    /// <summary>
    /// 업적 해제를 한다.
    /// </summary>
    /// <param name="num"></param>
    /// <param name="count"></param>
    public void unlockAchievmnet(int num,int count)
    {
        // With no network, or with no connected session, the call is dropped entirely: nothing is
        // recorded in ids and no request goes out.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;

        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
        {
            return;
        }

        // Each branch tests num first, so the && short-circuits and achievementIds is indexed only
        // for the matching number; a num outside 1 to 24 matches no branch and does nothing.
        // unlockCheck returns false only for an achievement that is known and still locked, and it
        // records that id in ids as a side effect. Example: num 7 with count 5 checks entry 6 and,
        // if it is still locked, increments it by 5.
        if(num == 1 && !unlockCheck(achievementIds[num-1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 2 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 3 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        // Numbers 4, 5, 6, 11, 17, 18, 20 and 22 call UnlockAchievementById and ignore count; the
        // other sixteen numbers increment by count.
        if (num == 4 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 5 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 6 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 7 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 8 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 9 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 10 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 11 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 12 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 13 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 14 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 15 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 16 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 17 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 18 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 19 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 20 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 21 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 22 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(achievementIds[num - 1]);

        if (num == 23 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);

        if (num == 24 && !unlockCheck(achievementIds[num - 1]))
            SA_Singleton<GooglePlayManager>.instance.IncrementAchievementById(achievementIds[num - 1], count);
    }

    /// <summary>
    /// 중복방지를 위해 체크 한다.
    /// 리턴이 false이면 중복이다.
    /// 리턴이 true이면 중복이 아니다.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool unlockCheck(string id)
    {
        // Returns true, which skips the request, when the manager has no entry for the id or the
        // entry is already unlocked. Only a known, locked achievement returns false, and it is
        // queued in the first free slot of ids. Example: if ids starts with A followed by free
        // slots, a locked B lands in slot 1.
        GPAchievement achievement = SA_Singleton<GooglePlayManager>.instance.GetAchievement(id);

        if (achievement != null)
        {
            if(achievement.state == GPAchievementState.STATE_UNLOCKED)
            {
                return true;
            }
            else
            {
                for(int i=0;i<ids.Length;i++)
                {
                    if(ids[i]==string.Empty)
                    {
                        ids[i] = id;
                        // The break stops one call from filling more than one slot. Two calls for
                        // the same id still fill two slots, and the listener merges them only when
                        // they sit next to each other.
                        break;
                    }
                }
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs from Awake, so the listeners exist before any Start. Each subscription here has a
    /// matching removal in OnDestroy, so adding a listener needs an edit in both places.
    /// </summary>
    public void init()
    {
        Debug.Log("aaa");
        // Keeps this object, and with it every subscription below, alive across scene loads such
        // as the one resetData triggers.
        DontDestroyOnLoad(gameObject);

        GooglePlayManager.instance.LoadToken();

        GooglePlayConnection.instance.addEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
        GooglePlayConnection.instance.addEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;


        GooglePlayManager.instance.addEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
        // loadAchievements adds a second, one-shot listener for this same event, so a load that it
        // starts reaches both handlers.
        GooglePlayManager.instance.addEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievmnetsLoadedInfoListner);


        GooglePlayManager.instance.addEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
        GooglePlayManager.instance.addEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnScoreListLoaded);
        GooglePlayManager.instance.addEventListener(GooglePlayManager.RANKING_REQUEST_RECEIVED, OnRankingListLoaded);
        //For this kind of event we use fucntion with data to get type GooglePlayGiftRequestResult object
        GooglePlayManager.instance.addEventListener(GooglePlayManager.SEND_GIFT_RESULT_RECEIVED, OnGiftResult);
        //For this kind of event we use fucntion with data to get int Gifts Cound
        GooglePlayManager.instance.addEventListener(GooglePlayManager.PENDING_GAME_REQUESTS_DETECTED, OnPendingGiftsDetected);
        //For this kind of event we use fucntion with data to get array of GooglePlayGameRequest objects
        GooglePlayManager.instance.addEventListener(GooglePlayManager.GAME_REQUESTS_ACCEPTED, OnGameRequestAccepted);


        GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;

        // Handles a session that was already connected before the listeners above were added.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }


        //Example Usage Of New Saved Games API
        addSaveDataListener();
    }

    void OnDestroy()
    {
        // Each group of listeners is removed only while its singleton still exists, so teardown
        // does not reach a destroyed manager.
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            GooglePlayConnection.instance.removeEventListener(GooglePlayConnection.PLAYER_CONNECTED, OnPlayerConnected);
            GooglePlayConnection.instance.removeEventListener(GooglePlayConnection.PLAYER_DISCONNECTED, OnPlayerDisconnected);
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }

        if (!SA_Singleton<GooglePlayManager>.IsDestroyed)
        {
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.ACHIEVEMENT_UPDATED, OnAchievementUpdated);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.SCORE_SUBMITED, OnScoreSubmited);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.SCORE_REQUEST_RECEIVED, OnScoreListLoaded);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.RANKING_REQUEST_RECEIVED, OnRankingListLoaded);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.SEND_GIFT_RESULT_RECEIVED, OnGiftResult);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.PENDING_GAME_REQUESTS_DETECTED, OnPendingGiftsDetected);
            GooglePlayManager.instance.removeEventListener(GooglePlayManager.GAME_REQUESTS_ACCEPTED, OnGameRequestAccepted);

            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;


            GooglePlayManager.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievmnetsLoadedInfoListner);
        }


        //Example Usage Of New Saved Games API
        removeSaveDataListener();
    }

    public void ConncetButtonPress()
    {
        Debug.Log("GooglePlayManager State  -> " + GooglePlayConnection.state.ToString());
        // Connects only when no session exists; the empty branch leaves a live session as it is.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
        }
        else
        {
            GooglePlayConnection.instance.connect();
        }
    }

    void GetAccs()
    {
        GooglePlayManager.instance.RetrieveDeviceGoogleAccounts();
    }

    void RetrieveToken()
    {
        GooglePlayManager.instance.LoadToken();
    }

    public void showLeaderBoardsUI()
    {
        GooglePlayManager.instance.ShowLeaderBoardsUI();
        SA_StatusBar.text = "Showing Leader Boards UI";
    }

    public void loadLeaderBoards()
    {
        // Added on each call and removed by OnLeaderBoardsLoaded itself on the first result, so
        // the handler does not stay attached after the load finishes.
        GooglePlayManager.instance.addEventListener(GooglePlayManager.LEADERBOARDS_LOADED, OnLeaderBoardsLoaded);
        GooglePlayManager.instance.LoadLeaderBoards();
    }

    public void resetRanking()
    {
        // Clears both the ranking board and the stage board whose ids come from Vars.
        GooglePlayManager.instance.ResetLeaderBoard(Vars.leaderBoard_ranking);
        GooglePlayManager.instance.ResetLeaderBoard(Vars.leaderBoard_stage);
    }

    public void showLeaderBoard()
    {
        GooglePlayManager.instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    public void submitScore()
    {
    }

    public void showAchievementsUI()
    {
        GooglePlayManager.instance.ShowAchievementsUI();
    }

    public void loadAchievements()
    {
        // One-shot like loadLeaderBoards: OnAchievementsLoaded removes this listener when the
        // result arrives.
        GooglePlayManager.instance.addEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievementsLoaded);
        GooglePlayManager.instance.LoadAchievements();
    }

    public void reportAchievement()
    {
        GooglePlayManager.instance.UnlockAchievement("achievement_simple_achievement_example");
    }

    public void incrementAchievement(string aId)
    {
        GooglePlayManager.instance.IncrementAchievementById(aId, 1);
    }

    public void revealAchievement()
    {
        GooglePlayManager.instance.RevealAchievement("achievement_hidden_achievement_example");
    }

    public void ResetAchievement()
    {
        // Makes the same call as ResetAllAchievements below.
        GooglePlayManager.instance.ResetAllAchievements();

    }
    public void ResetAllAchievements()
    {
        GooglePlayManager.instance.ResetAllAchievements();
    }

    public void OpenInbox()
    {
        GooglePlayManager.instance.ShowRequestsAccepDialog();
    }

    public void clearDefaultAccount()
    {
        GooglePlusAPI.instance.ClearDefaultAccount();
    }


    public void RequestAdvertisingId() {
        // Subscribed just before the request and removed again by the handler, so each result is
        // handled once for its request.
        GooglePlayUtils.ActionAdvertisingIdLoaded += ActionAdvertisingIdLoaded;
        SA_Singleton<GooglePlayUtils>.instance.GetAdvertisingId();
    }

    void  ActionAdvertisingIdLoaded (GP_AdvertisingIdLoadResult res) {
        GooglePlayUtils.ActionAdvertisingIdLoaded -= ActionAdvertisingIdLoaded;
		if(res.IsSucceeded) {
			AndroidMessage.Create("Succeeded", "Advertising Id: " + res.id);
		} else {
			AndroidMessage.Create("Failed", "Advertising Id failed to loaed");
		}
	}

    /// <summary>
    ///  업적 로딩 결과 응답에 대한 처리.
    ///  
    ///  해제 요청이 2개 발생하면 이곳에서 응답을 처리한다.(중복으로 요청할 경우 응답은 1번만 온다)
    /// </summary>
    void  OnAchievmnetsLoadedInfoListner() {
        // 업적 요청 개수를 구한다.
        int requestCount = 0;
        // Every filled slot counts as one outstanding request, and every ACHIEVEMENTS_LOADED event
        // counts as one response; processing starts only when the two numbers are equal. Example:
        // with three queued ids, the first two events only raise responseCount to 1 and then 2,
        // and the third event triggers the processing.
        for (int i = 0; i < ids.Length;i++ )
        {
            if (ids[i] != string.Empty)
                requestCount++;
        }

        // 업적 요청 개수가 0이면 그냥 return한다.
        if (requestCount == 0)
            return;

        // 응답이온 횟수를 증가 시킨다.
        responseCount++;

        // 요청 개수와 응답 횟수가 동일하면 응답을 처리한다.
        if(responseCount == requestCount)
        {
            // lastId skips an id that equals the one just before it, so the slots A, A, B append A
            // and B once each; only repeats that sit next to each other are merged.
            string lastId = string.Empty;

            // 전체적 응답 횟수를 다시 검색한다.
            for(int i=0;i<responseCount;i++)
            {
                // 중복 처리
                if (lastId != ids[i])
                {
                    lastId = ids[i];
                    // The state is read back from the manager after the load, so only achievements
                    // it now reports as unlocked are appended.
                    GPAchievement achievement = SA_Singleton<GooglePlayManager>.instance.GetAchievement(ids[i]);

                    // 업적이 해제 되었으면 처리한다.
                    if (achievement != null && achievement.state == GPAchievementState.STATE_UNLOCKED)
                    {
                        // 업적 해제된 ID를 부부완료에 합한다.
                        Vars.achievementComplete += achievement.id + ",";
                        // Each unlocked achievement adds its id and a trailing comma to the list,
                        // and the list is saved at once under the achievementComplete key.
                        PlayerPrefs.SetString("achievementComplete",Vars.achievementComplete);
                    }
                }
            }

            Debug.Log("Vars.achievementComplete : " + Vars.achievementComplete);

            // 처리후 체크할 수를 다시 0으로해준다.
            responseCount = 0;

            // 요청 ids초기화
            for (int i = 0; i < ids.Length;i++)
            {
                // Clearing both the counter and the slots ends the batch, so the next unlockCheck
                // starts a new count from slot 0.
                ids[i] = string.Empty;
            }
        }
    }

    void OnAchievementsLoaded(CEvent e) {
        // Removes itself before doing anything else, so the listener added by loadAchievements
        // runs once per load.
        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.ACHIEVEMENTS_LOADED, OnAchievementsLoaded);
        GooglePlayResult result = e.data as GooglePlayResult;
        if (result.isSuccess) {

            foreach (string id in SA_Singleton<GooglePlayManager>.instance.achievements.Keys) {
            }

        } else {
        }
    }

    void OnAchievementUpdated(CEvent e) {
    }


    void OnLeaderBoardsLoaded(CEvent e) {
        // Removes itself first, matching the listener added in loadLeaderBoards.
        SA_Singleton<GooglePlayManager>.instance.removeEventListener(GooglePlayManager.LEADERBOARDS_LOADED, OnLeaderBoardsLoaded);
        GooglePlayResult result = e.data as GooglePlayResult;
        if (result.isSuccess) {
            // 스테이지 리더보드 정보 로딩(여기서는 stage를 쉽게 표기하기 위해 star를 사용했다.)
            if(SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null)
            {
                // Returning here skips both the status-bar update and UpdateBoardInfo when the
                // board is missing.
                return;
            }

            // 최초 로딩 정보 저장.
            Vars.loadedStarRank = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);

            // Shows the current player's all-time global score. Example: a score of 1200 gives the
            // text "Star Ranking  score  1200".
            string infoString =  LEADERBOARD_NAME + "  score  " + SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME,
                    GPCollectionType.GLOBAL).score.ToString();

            SA_StatusBar.text = infoString;

        } else {
            // On failure the library's message replaces the status text, and UpdateBoardInfo still
            // runs below.
            SA_StatusBar.text = result.message;
        }

        UpdateBoardInfo();
    }

    void UpdateBoardInfo() {

        if(SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null)
        {
            return;
        }
    }

    void OnScoreSubmited(CEvent e) {
        GooglePlayResult result = e.data as GooglePlayResult;
        Debug.Log("Score Submited:  " + result.message);
    }

    void OnScoreUpdated() {
        UpdateBoardInfo();
    }

    void OnPlayerDisconnected() {
    }

    void OnPlayerConnected() {
    }

    /// <summary>
    /// On a successful connection this loads achievements and the all-time stage scores, marks the
    /// session as connected, and then looks for cloud saves. The cloud-save lookup can lead to the
    /// restore prompt.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
        if (result.IsSuccess) {
            loadAchievements();
            LoadScore();

            // Only the value in memory is set here; this method does not write it to the
            // googlePlayAuth PlayerPrefs key that Awake reads.
            Vars.googlePlayAuth = "connected";

            // The saved-games lookup continues in ActionAvailableGameSavesLoaded, which may load a
            // snapshot and lead to the restore prompt.
            Vars.gpgManager.LoadSavedGames();

        } else {
        }

        // Runs on success and on failure alike, so the status bar always shows the result code.
        SA_StatusBar.text = "ConnectionResul:  " + result.code.ToString();
    }

    void OnGiftResult(CEvent e) {
        GooglePlayGiftRequestResult result = e.data as GooglePlayGiftRequestResult;
        SA_StatusBar.text =  "Gift Send Result:  " + result.code.ToString();
    }

    void OnPendingGiftsDetected(CEvent  e) {
        // A dialog opens each time pending requests are detected; the player's answer arrives in
        // OnPromtGiftDialogClose.
        AndroidDialog dialog = AndroidDialog.Create("Pending Gifts Detected", "You got few gifts from your friends, do you whant to take a look?");
        dialog.addEventListener(AndroidDialog.COMPLETE, OnPromtGiftDialogClose);
    }

    void OnPromtGiftDialogClose(CEvent e) {
        (e.dispatcher as AndroidDialog).removeEventListener(AndroidDialog.COMPLETE, OnPromtGiftDialogClose);
        // The handler has already unsubscribed from its own dialog; only a YES answer opens the
        // requests inbox.
        AndroidDialogResult result = (AndroidDialogResult) e.data;
        if (result == AndroidDialogResult.YES) {
            GooglePlayManager.instance.ShowRequestsAccepDialog();
        }
    }

    void OnGameRequestAccepted(CEvent e) {
    }

    void ActionAvailableDeviceAccountsLoaded(List<string> accounts) {

        string accountsList = "Device contains following google accounts:\n";
        // Builds the text from the manager's deviceGoogleAccountList rather than the accounts
        // parameter, one account per line.
        foreach (string acc in SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList) {
            accountsList +=  acc + "\n";
        }

        AndroidDialog dialog = AndroidDialog.Create("Accounts Loaded", accountsList, "Sign With Fitst one", "Do Nothing");

        dialog.OnComplete += SighDialogComplete;
    }

    void SighDialogComplete(AndroidDialogResult res) {
        if (res == AndroidDialogResult.YES) {
            // YES signs in with the first account in that list.
            GooglePlayConnection.instance.connect(SA_Singleton<GooglePlayManager>.instance.deviceGoogleAccountList[0]);
        }
    }

    void ActionOAuthTokenLoaded(string token) {
    }

    /// <summary>
    /// 점수를 로딩한다.(1스테이지 랭킹)
    /// </summary>
    public void LoadScore()
    {
        // Uses the stage board id from Vars. The result comes back as SCORE_REQUEST_RECEIVED and
        // is handled by OnScoreListLoaded; ActionConnectionResultReceived calls this method after
        // each successful sign-in.
        Debug.Log("_______    LoadScore    _______");
        //obviously boardtimespan and collection type can be changed
        GPBoardTimeSpan span = GPBoardTimeSpan.ALL_TIME;
        GPCollectionType type = GPCollectionType.GLOBAL;

        //request 25 players from leaderboard centered to current player
        SA_Singleton<GooglePlayManager>.instance.LoadPlayerCenteredScores(Vars.leaderBoard_stage, span, type, 25);
    }

    /// <summary>
    /// 점수 로딩 완료
    /// </summary>
    void OnScoreListLoaded(CEvent  e)
    {
        Debug.Log("_______    OnScoreListLoaded    _______");
        // Takes the board from the manager under the same id that LoadScore requested, so
        // Vars.loadedLeaderBoard holds the latest load.
        Vars.loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(Vars.leaderBoard_stage);

        // 랭킹 창 보는 방법을 초기화
        Vars.viewRanking = 0;   
    }


    /// <summary>
    /// 랭킹을 로딩한다. (배틀 랭킹)
    /// </summary>
    public void LoadRanking()
    {
        Debug.Log("_______    LoadRanking    _______");
        //obviously boardtimespan and collection type can be changed
        GPBoardTimeSpan span = GPBoardTimeSpan.ALL_TIME;
        GPCollectionType type = GPCollectionType.GLOBAL;

        // Unlike LoadScore, this asks for the top 25 scores of the battle board rather than a
        // window around the player; the answer goes to OnRankingListLoaded.
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(Vars.leaderBoard_battle, span, type, 25);
    }

    /// <summary>
    /// 랭킹 로딩 완료
    /// </summary>
    void OnRankingListLoaded(CEvent e)
    {
        Debug.Log("_______    OnRankingListLoaded    _______");

        // GameObject.Find returns only active objects, so the panel is notified only while it is
        // present and active in the scene.
        if(GameObject.Find("Panel_BattleRank"))
        {
            GameObject.Find("Panel_BattleRank").SendMessage("rankingListLoaded");
        }
    }

    private void addSaveDataListener() {
        // Subscribed once, from init; ActionGameSaveResult and ActionAvailableGameSavesLoaded are
        // instead added for each request.
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
    }

    private void removeSaveDataListener() {
        // The check keeps teardown away from a saved-games manager that was never created.
        if (SA_Singleton<GooglePlaySavedGamesManager>.HasInstance) {
            GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
        }
    }

    public void CreateNewSnapshot()
    {
        // The save runs as a coroutine because the cover image is read only at the end of the
        // frame.
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }

    public void LoadSavedGames()
    {
        // One-shot: ActionAvailableGameSavesLoaded removes this subscription when the list
        // arrives.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();
    }

    private void ShowSavedGamesUI() {
        int maxNumberOfSavedGamesToShow = 5;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.ShowSavedGamesUI("See My Saves", maxNumberOfSavedGamesToShow);
    }

    void ActionNewGameSaveRequest() {
        SA_StatusBar.text = "New  Game Save Requested, Creating new save..";

        Debug.Log("New  Game Save Requested, Creating new save..");
        // A new-save request from the saved-games UI goes through the same coroutine as
        // CreateNewSnapshot.
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }

    void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {
        Debug.Log("ActionGameSaveLoaded: " + result.message);
        if (result.isSuccess) {
            GP_Snapshot spanpshot = result.Snapshot;

            Debug.Log("Snapshot.Title: " + spanpshot.meta.Title);
            Debug.Log("Snapshot.Description: " + spanpshot.meta.Description);
            Debug.Log("Snapshot.CoverImageUrl): " + spanpshot.meta.CoverImageUrl);
            Debug.Log("Snapshot.LastModifiedTimestamp: " + spanpshot.meta.LastModifiedTimestamp);

            Debug.Log("Snapshot.stringData: " + spanpshot.stringData);

            Debug.Log("Snapshot.bytes.Length: " + spanpshot.bytes.Length);

            // Stored in Vars.jsondata so resetData can read it if the player accepts the restore
            // dialog.
            Vars.jsondata = LitJson.JsonMapper.ToObject(result.Snapshot.stringData);

            // Vars.recoverData forces the prompt once and is then cleared; otherwise the prompt
            // appears only when the cloud save reached a higher level. Example: a local clearLevel
            // of 12 and a saved clearLevel of 15 show the dialog; a saved value of 12 or lower
            // shows nothing.
            if(Vars.recoverData)
            {
                Vars.recoverData = false;

                // The DATE line shows Vars.lastSaveDate, which ActionAvailableGameSavesLoaded set
                // from the save's description before requesting this load.
                AndroidDialog dialog = AndroidDialog.Create(Ranguage.rang["continue"],"LEVEL : " + Vars.jsondata["clearLevel"].ToString() + "\nDATE : " + Vars.lastSaveDate);
                dialog.OnComplete += OnSpanshotLoadDialogComplete;
            }
            else
            {
                // 이 전에 플레이한 것보다 저장되어 있으면 
                if(Vars.clearLevel < int.Parse(Vars.jsondata["clearLevel"].ToString()))
                {
                    AndroidDialog dialog = AndroidDialog.Create(Ranguage.rang["continue"],"LEVEL : " + Vars.jsondata["clearLevel"].ToString() + "\nDATE : " + Vars.lastSaveDate);
                    dialog.OnComplete += OnSpanshotLoadDialogComplete;
                }
            }
        } else {
            AndroidMessage.Create("Fail", "Game Saves failed!");
        }
    }

    /// <summary>
    /// 저장이 완료되면 호출 된다.
    /// </summary>
    /// <param name="result"></param>
    void ActionGameSaveResult(GP_SpanshotLoadResult result) {
        // Removes itself, matching the subscription that MakeScreenshotAndSaveGameData makes for
        // each save.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        Debug.Log("ActionGameSaveResult: " + result.message);
        if (result.isSuccess) {
            // On success the date is stored only when the save panel is found; without the panel,
            // lastSaveDate keeps its old value.
            if(GameObject.Find("Panel_SaveData"))
            {
                GameObject.Find("Panel_SaveData").SendMessage("saveEnd");

                Debug.Log("Games Saved Description: " + result.Snapshot.meta.Description);
                // The description holds the save time written in MakeScreenshotAndSaveGameData, so
                // it serves as the last-save date.
                Vars.lastSaveDate = result.Snapshot.meta.Description;
                PlayerPrefs.SetString("lastSaveDate",Vars.lastSaveDate); 
            }
        } else {

            if(GameObject.Find("Panel_SaveData"))
            {
                GameObject.Find("Panel_SaveData").SendMessage("saveEndWithFail");
            }
        }
    }

    void ActionConflict(GP_SnapshotConflict result) {
        Debug.Log("Conflict Detected: ");
        GP_Snapshot server = result.Snapshot;
        GP_Snapshot local = result.ConflictingSnapshot;

        // The newer snapshot wins, and on equal timestamps the server copy is kept. Example: a
        // server timestamp of 1000 and a local one of 1500 resolve to the local copy.
        GP_Snapshot resolved = server;
        if (server.meta.LastModifiedTimestamp < local.meta.LastModifiedTimestamp) {
            resolved = local;
        }

        result.Resolve(resolved);
    }


    void ActionAvailableGameSavesLoaded(GooglePlayResult res) {
        // Unsubscribes first, matching the subscription made in LoadSavedGames.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

        if (res.isSuccess) {


            foreach (GP_SnapshotMeta meta in SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves) {

                Debug.Log("Meta.Title: " + meta.Title);
                Debug.Log("Meta.Description: " + meta.Description);
                Debug.Log("Meta.CoverImageUrl): " + meta.CoverImageUrl);
                Debug.Log("Meta.LastModifiedTimestamp: " + meta.LastModifiedTimestamp);
            }

            // Only the first listed save is loaded, by its title; its description and title are
            // copied into Vars first so the restore dialog can show the date.
            if (SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count > 0) {
                GP_SnapshotMeta selectedGameSaveMeta = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[0];

                Vars.lastSaveDate = selectedGameSaveMeta.Description;
                Vars.lastSaveTitle = selectedGameSaveMeta.Title;

                SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName(selectedGameSaveMeta.Title);
                // Returning here skips the cancel message below, because the load result goes to
                // ActionGameSaveLoaded instead.
                return;
            }
        } else {
            AndroidMessage.Create("Fail", "Available Game Saves Load failed");
        }
        // With no save, or when the list failed, the save panel's load ends here.
        if(GameObject.Find("Panel_SaveData")) GameObject.Find("Panel_SaveData").SendMessage("loadDataCancel");
    }

    void OnSpanshotLoadDialogComplete(AndroidDialogResult res) {
        
        // YES restores the save into Vars and PlayerPrefs; any other answer tells an open save
        // panel that the load was cancelled.
        if(res == AndroidDialogResult.YES)
        {
            resetData();
        }
        else
        {
            if(GameObject.Find("Panel_SaveData"))
            {
                GameObject.Find("Panel_SaveData").SendMessage("loadDataCancel");
            }
        }
    }

    IEnumerator MakeScreenshotAndSaveGameData() {
        // ReadPixels copies from the current render target, so waiting for the end of the frame
        // lets it read a finished frame.
        yield return new WaitForEndOfFrame();

        //Let's create some texture, so we can save it as cover rimage for our save
        int width = 2;
        int height = 2;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Copies a 2 by 2 block from the lower-left corner of the screen; Apply then uploads it to
        // the texture before it is passed on.
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        //Some custom data about the save;
        long TotalPlayedTime = 20000;

        // Every save uses the same name, while the description changes to the current time in
        // yyyy.MM.dd H:mm form; that text later becomes lastSaveDate.
        string currentSaveName = "BUBBLEPOP";
        string description = System.DateTime.Now.ToString("yyyy.MM.dd H:mm");

        //Rigister for an event, if Even if the Selected Game Save Is exist we are still going to create New 
        //Because it has diffrent Description
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;


        // The JSON string from getSaveData becomes the snapshot's string data, which
        // ActionGameSaveLoaded later parses back.
        string saveData = getSaveData();

        Debug.Log("saveData:" + saveData);
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, saveData, TotalPlayedTime);

        Destroy(Screenshot);
    }

    private string getSaveData()
    {
        // Every value is written as a quoted string, so resetData turns the numbers back with
        // int.Parse on ToString. Keys must match the ones read there; for example, DownBricks from
        // PlayerPrefs is saved under the key DownBrick.
        string data = "{";
        data += "\"gold\":\"" + Vars.myGold + "\",";
        data += "\"heart\":\"" + Vars.myHeart + "\",";
        data += "\"maxheart\":\"" + Vars.maxHeart + "\",";
        data += "\"lastHeartChargeTime\":\"" + Vars.lastHeartChargeTime + "\",";
        data += "\"skull\":\"" + Vars.skull + "\",";
        data += "\"item0\":\"" + Vars.myItem_0 + "\",";
        data += "\"item1\":\"" + Vars.myItem_1 + "\",";
        data += "\"item2\":\"" + Vars.myItem_2 + "\",";
        data += "\"item3\":\"" + Vars.myItem_3 + "\",";
        data += "\"clearLevel\":\"" + Vars.clearLevel + "\",";
        data += "\"key\":\"" + Vars.key + "\",";
        data += "\"catLevel\":\"" + Vars.catLevel + "\",";
        data += "\"checkedStar\":\"" + Vars.checkedStar + "\",";
        data += "\"dailyEvent\":\"" + Vars.dailyEvent + "\",";
        // getStar and getScore are copied as they are from PlayerPrefs, as comma-separated lists
        // that resetData splits again.
        data += "\"getStar\":\"" + PlayerPrefs.GetString("getStar") + "\",";

        int DownBricks = PlayerPrefs.GetInt("DownBricks");
        data += "\"DownBrick\":\"" + DownBricks + "\",";

        int DownBlock = PlayerPrefs.GetInt("DownBlock");
        data += "\"DownBlock\":\"" + DownBlock + "\",";

        data += "\"multy_win\":\"" + Vars.multy_win + "\",";
        data += "\"multy_lose\":\"" + Vars.multy_lose + "\",";
        data += "\"multy_score\":\"" +Vars.multy_score + "\",";

        // The last pair has no trailing comma, so the closing brace follows a value.
        data += "\"getScore\":\"" + PlayerPrefs.GetString("getScore") + "\"";
        data += "}";
        return data;
    }

    /// <summary>
    /// 모든 저장 대이터를 초기화
    /// </summary>
    private void resetData()
    {
        // 발광자재 개수 초기화
        if(Vars.jsondata.ToJson().Contains("DownBrick"))
        {
            // These five keys are optional: each is restored only when its name appears anywhere
            // in the serialized JSON text, so a save without them leaves the local values
            // untouched.
            int DownBricks = int.Parse(Vars.jsondata["DownBrick"].ToString());
            PlayerPrefs.SetInt("DownBricks", DownBricks);
        }
        
        // 아이템1 DOWN 개수 초기화
        if (Vars.jsondata.ToJson().Contains("DownBlock"))
        {
            int DownBlock = int.Parse(Vars.jsondata["DownBlock"].ToString());
            PlayerPrefs.SetInt("DownBlock", DownBlock);
        }

        // 멀티 기록 초기화
        if(Vars.jsondata.ToJson().Contains("multy_win"))
        {
            Vars.multy_win = int.Parse(Vars.jsondata["multy_win"].ToString());
            PlayerPrefs.SetInt("multy_win", Vars.multy_win);
        }
        
        if (Vars.jsondata.ToJson().Contains("multy_lose"))
        {
            Vars.multy_lose = int.Parse(Vars.jsondata["multy_lose"].ToString());
            PlayerPrefs.SetInt("multy_lose", Vars.multy_lose);
        }
        
        if (Vars.jsondata.ToJson().Contains("multy_score"))
        {
            Vars.multy_score = int.Parse(Vars.jsondata["multy_score"].ToString());
            PlayerPrefs.SetInt("multy_score", Vars.multy_score);
        }
       
        // 선물을 받았는지 체크하는 날짜 초기화(날짜를 변경해서 데이터를 새로고침 할 수 있도록 한다.
        // The gift-check date is set to today during a restore.
        Vars.date = System.DateTime.Now.ToString("yyyy/MM/dd");
        PlayerPrefs.SetString("date", Vars.date);

        // 재화 초기화
        Vars.myGold = int.Parse(Vars.jsondata["gold"].ToString());
        // From here on every key is read without a check, and int.Parse throws on a value that is
        // not a whole number; either failure ends the restore before the scene reload.
        PlayerPrefs.SetInt("myGold", Vars.myGold);

        // 하트 초기화
        Vars.myHeart = int.Parse(Vars.jsondata["heart"].ToString());
        PlayerPrefs.SetInt("myHeart", Vars.myHeart);

        // 최대 하트 초기화
        Vars.maxHeart = int.Parse(Vars.jsondata["maxheart"].ToString());
        PlayerPrefs.SetInt("maxHeart", Vars.maxHeart);

        // 마지막 하트 충전 시간 초기화
        Vars.lastHeartChargeTime = int.Parse(Vars.jsondata["lastHeartChargeTime"].ToString());
        PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);

        // 1 ~ 2 아이템 초기화
        Vars.myItem_0 = int.Parse(Vars.jsondata["item0"].ToString());
        PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);

        Vars.myItem_1 = int.Parse(Vars.jsondata["item1"].ToString());
        PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);

        Vars.myItem_2 = int.Parse(Vars.jsondata["item2"].ToString());
        PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);

        Vars.myItem_3 = int.Parse(Vars.jsondata["item3"].ToString());
        PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);

        // 최대 클리어 레벨 초기화
        Vars.clearLevel = int.Parse(Vars.jsondata["clearLevel"].ToString());
        PlayerPrefs.SetInt("clearLevel", Vars.clearLevel);

        // 해골기호 초기화
        Vars.skull = int.Parse(Vars.jsondata["skull"].ToString());
        PlayerPrefs.SetInt("skull", Vars.skull);

        // 열쇠 초기화
        Vars.key = int.Parse(Vars.jsondata["key"].ToString());
        PlayerPrefs.SetInt("key", Vars.key);

        // 고양이 초기화
        Vars.catLevel = int.Parse(Vars.jsondata["catLevel"].ToString());
        PlayerPrefs.SetInt("catLevel", Vars.catLevel);

        // 별 중복 방지 체크 초기화
        Vars.checkedStar = int.Parse(Vars.jsondata["checkedStar"].ToString());
        PlayerPrefs.SetInt("checkedStar", Vars.checkedStar);
        
        // 이벤트 중 계속하기를 선택했는지 체크하는 초기화
        Vars.dailyEvent = int.Parse(Vars.jsondata["dailyEvent"].ToString());
        PlayerPrefs.SetInt("dailyEvent", Vars.dailyEvent);

        /// 0 :안받음 1:받음

        Vars.totalStar = 0;
        // Vars.totalStar is rebuilt from the star list, and the raw list is first stored back in
        // PlayerPrefs.
        string starData = Vars.jsondata["getStar"].ToString();
        PlayerPrefs.SetString("getStar", starData);
        if (starData == string.Empty)
        {
            // 그냥 모두 0으로 초기화
            for (int i = 0; i < Vars.getStars.Length; i++)
            {
                Vars.getStars[i] = 0;
            }
        }
        else
        {
            string[] star = starData.Split(',');

            for (int i = 0; i < Vars.getStars.Length; i++)
            {
                // The condition i < star.Length - 1 leaves out the last split element, which is
                // empty when the list ends in a comma. Example: "1,0,1," splits into four parts;
                // slots 0 to 2 become 1, 0 and 1, totalStar becomes 2, and later slots keep their
                // earlier values.
                if (i < star.Length -1)
                {
                    Vars.getStars[i] = int.Parse(star[i]);
                    Vars.totalStar += int.Parse(star[i]);
                }
            }
        }

        string scoreData = Vars.jsondata["getScore"].ToString();
        PlayerPrefs.SetString("getScore", scoreData);

        if (scoreData == string.Empty)
        {
            // 그냥 모두 0으로 초기화
            for (int i = 0; i < Vars.getScores.Length; i++)
            {
                Vars.getScores[i] = 0;
            }
        }
        else
        {
            string[] score = scoreData.Split(',');

            for (int i = 0; i < Vars.getScores.Length; i++)
            {
                // Each getScores slot takes the element at the same position in the split list.
                Vars.getScores[i] = int.Parse(score[i]);
            }
        }

        // Loads the level-select scene so it reads the restored values; this object survives the
        // load because of DontDestroyOnLoad in init.
        Application.LoadLevel("levelSelect");
    }

    /// <summary>
    /// 앱 구매를 한다.
    /// </summary>
    public void openMoreGames()
    {
        // Logs the click to analytics before opening the store page.
        Vars.andoidManager.googleAnalytics.LogEvent("MoreGames", "click", "lormelin", 1);         
        string url = "http://play.google.com/store/apps/dev?id=DEVELOPER_ID_PLACEHOLDER";
        AndroidNativeUtility.OpenAppRatingPage(url);
    }
}
