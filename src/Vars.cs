/*
 * Holds the game's shared state in static fields that any code can read and write directly:
 * manager references, hearts, gold, items, settings flags, the current stage, per-stage stars and
 * scores, match tallies and dungeon progress. Nothing here guards these values or locks them
 * across threads. Two helpers turn a string into eight-digit binary groups and back, and a second
 * small class holds the tutorial step and touch flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

class Vars{
    /// <summary>
    /// Filled by soundSource.Awake with the one surviving sound object, so code that reads it
    /// before that Awake runs gets null.
    /// </summary>
    static public soundSource snd;
    static public FaceBookManager FBManager;
    static public GoogleMobileAdBanner banner;
    static public AndroidManager andoidManager;
    static public bool gameEnd_boom=false;
    static public string version = "Ver 1.3.8";
    static public string date = string.Empty;
    static public int dailyEvent = 0;
    
    static public int country = 0;
    static public int selectCountry = 0;
    static public string deviceCountry = string.Empty;

    static public int myHeart = 5;
    static public int maxHeart = 5;
    static public int lastHeartChargeTime = 0;
    public static int chargeTime = 900;
    static public int myGold = 0;
    static public int myItem_0 = 0;
    static public int myItem_1 = 0;
    static public int myItem_2 = 0;
    static public int myItem_3 = 0;
    static public int myItem_0_lock = 0;
    static public int myItem_1_lock = 0;
    static public int myItem_2_lock = 0;
    static public int myItem_3_lock = 0;
    static public int sound = 1;
    static public int bgm = 1;
    static public int notify = 0;
    static public int tutorialLevel = 1;
    static public int isReview = 0;
    static public int clearLevel = 0;
    static public int retryLevel = 0;
    static public bool isNewLevel = false;
    static public bool pause = false;
    static public bool isContinueNotGold = false;

    static public int curMode = 0;
    static public int curStage = 0;
    static public int catLevel = 1;
    static public int catChangeCount = 30;
    static public int score = 0;
    static public int skull = 0;
    static public int key = 0;

    /// <summary>
    /// Must stay declared above getStars and getScores, because static initializers run in text
    /// order; this way both arrays get 301 slots, indexes 0 to 300. If it were moved below them, it
    /// would still read 0 at that point and each array would get one slot. Changing totalStage
    /// later does not resize the arrays.
    /// </summary>
    static public int totalStage = 300;
    static public int[] getStars = new int[totalStage+1];       //byStage
    static public int totalStar = 0;
    static public int[] getScores = new int[totalStage + 1];    //byStage
    static public int checkedStar = 0;
    static public int star_prevStep = 0;
    static public int linkedScore = 100;
    static public int unlinkedScore = 100;
    static public string starPoint = string.Empty;

    static public int starComplete = 0;

    static public string missionData = string.Empty;

    static public bool lineOut = false;

    static public int shareItemNum = 1;
    static public int shareItem_1_time = 0;
    static public int shareItem_2_time = 0;
    static public int shareItem_3_time = 0;
    static public int shareItem_4_time = 0;
    static public int shareItem_5_time = 0;

    static public int editMap = 0;

    static public bool isFall = false;
    static public Panel_UI UI = null;
    static public string FB_friend = string.Empty;
    static public string logTxt = string.Empty;
    static public Dictionary<string, int> GetDict = new Dictionary<string, int>();

    static public bool IsInterstisialsAdReady = false;

    static public int playTime = 0;

    //=========Google Play Service=========
    static public GPGManager gpgManager = null;
    static public string googlePlayAuth = string.Empty;
    static public bool isGooglePlayLogin = false;
    //======================================

    static public int totalRemoveBubble = 0;
    static public int removeBubble = 0;
    static public Billing billing = null;

    //=========튜토리얼 추가관련 (2015.1027)=======
    static public bool isTutorial = false;
    static public int tutorialClear = 0;

    static public int itemTutorial = 0;
    static public int collectionCount = 0;

    static public string achievementComplete = string.Empty;
    static public GPLeaderBoard loadedLeaderBoard = null;
    static public GPLeaderBoard loadedStarRank = null;
    static public int viewRanking = 0;

    static public string leaderBoard_ranking = "YOUR_LEADERBOARD_RANKING_ID";
    static public string leaderBoard_stage = "YOUR_LEADERBOARD_STAGE_ID";
    static public string leaderBoard_battle = "YOUR_LEADERBOARD_BATTLE_ID";
    //=========튜토리얼 추가관련 (2015.1027)=======

    static public bool isTest = false;
    
    static public string myCountry = string.Empty;
    static public int multy_win = 0;
    static public int multy_lose = 0;
    static public int multy_score = 0;
    static public int multy_stage = 0;
    static public float screenWid = 0.0f;

    static public string lastSaveDate = string.Empty;
    static public string lastSaveTitle = string.Empty;
    static public JsonData jsondata = null;


    static public bool recoverData = false;
    static public int curTimetoSecond = 0;
    
    // 2016.6.16 던전모드
    static public int dungeonEnable = 0;
    static public bool dungeon = false;
    static public int dungeonStage = 1;
    /// <summary>
    /// Sixteen slots, indexes 0 to 15, the same size as getDungeonScores. Nothing here checks
    /// dungeonStage against that size.
    /// </summary>
    static public int[] getDungeonStars = new int[16];
    static public int totalDungeonStar = 0;
    static public int[] getDungeonScores = new int[16];
    static public int bossHp = 0;   

    /// <summary>
    /// Writes each character's code in base 2, left-padded with zeros to eight digits, so 'A' (65)
    /// becomes 01000001 and an empty string gives an empty result. A code above 255 yields more
    /// than eight digits, since PadLeft never shortens.
    /// </summary>
    static public string StringToBinary(string data)
    {
        StringBuilder sb = new StringBuilder();

        foreach (char c in data.ToCharArray())
        {
            sb.Append(Convert.ToString((int)c, 2).PadLeft(8, '0'));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Parses the input eight digits at a time as base-2 bytes and decodes them as ASCII, so
    /// 01000001 gives back "A". The length must be a multiple of eight or Substring throws, and any
    /// group that is not all 0s and 1s makes ToByte throw. Bytes from 128 up decode as '?', so a
    /// round trip restores only characters below 128.
    /// </summary>
    static public string BinaryToString(string data)
    {
        List<Byte> byteList = new List<Byte>();

        for (int i = 0; i < data.Length; i += 8)
        {
            byteList.Add(Convert.ToByte(data.Substring(i, 8), 2));
        }
        return Encoding.ASCII.GetString(byteList.ToArray());
    }

}
//=========튜토리얼 추가관련 (2015.1027)=======
class Vars_tutorial {
    /// <summary>
    /// Tutorial step counter starting at 1; touchEnable has no initializer and so starts false.
    /// </summary>
    static public int step = 1;
    static public bool touchEnable;
}
//=========튜토리얼 추가관련 (2015.1027)=======
