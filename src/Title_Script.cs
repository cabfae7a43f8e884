/*
 * Runs the title screen. It fits the background and version label to the screen's aspect, loads
 * saved progress and options from PlayerPrefs into Vars, maps the device country code to a
 * language and loads that language's text table. getVars reads every saved value and then calls
 * init, which sets checkVars; toStart does nothing until then. Panels are shown by moving them to
 * the origin and hidden by moving them off to the side, with isChangeCountry and isExit tracking
 * which one is open.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using System.Collections.Generic;

public class Title_Script : MonoBehaviour {
	
	public UISprite bg;
	public UILabel startBtn;
	public UILabel startLang;
	public GameObject langBtnObj;
	public GameObject startBtnObj;
	public UILabel version;
	public UILabel[] labels;
	
	bool checkVars;
	
	Vector3 verPos;

	bool checkLogin;
	
	void Awake(){
		// 16/9.6 is about 1.667, the height-to-width ratio of 800 by 480. screenWid is that
		// divided by this screen's ratio, so 1080 by 1920 gives 1.778 and a screenWid of about
		// 0.94, while 480 by 800 gives exactly 1.
		float adjustRatio = 16f/9.6f; // 480/800
		float myRatio = (float)Screen.height/(float)Screen.width;
		// The version label's starting position is kept so that Update scales its x from the
		// original each frame instead of compounding.
		verPos = version.transform.localPosition;
		Vars.screenWid = adjustRatio/myRatio;
		Debug.Log("Vars.screenWid : "+Vars.screenWid);
	}
	
	// Use this for initialization
	void Start () {
		Vars.lastSaveDate = PlayerPrefs.GetString("lastSaveDate");
		version.text = Vars.version;
		countryPanel.transform.localPosition = new Vector3(1000,0,0);
	}
	
	void init(){
		checkCounrty();
		
		Vars.country = Vars.selectCountry;
		startLang.text = Lang.lagn(1);
		startBtn.text = Lang.lagn(2);
		
		checkImg.SetActive(false);		
		// The banner is created only once and kept in Vars, then hidden here; the exit panel is
		// what shows it.
		if(Vars.banner==null){
			Vars.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.MEDIUM_RECTANGLE);
		}
		if(Vars.banner!=null) Vars.banner.Hide();
		
		checkVars = true;

		langBtnObj.SetActive(true);
		startBtnObj.SetActive(true);
		loadTxtFile();
	}
	
	// Update is called once per frame
	void Update () {
		
		float adjustRatio = 16f/9.6f; // 480/800
		float myRatio = (float)Screen.height/(float)Screen.width;
		Vars.screenWid = adjustRatio/myRatio;

		// The background is enlarged only on screens relatively wider than 480 by 800; other
		// screens keep their current scale.
		if(Vars.screenWid>1) bg.transform.localScale = new Vector3(Vars.screenWid,Vars.screenWid,1);

		version.transform.localPosition = new Vector3(verPos.x*Vars.screenWid,verPos.y,verPos.z);
	
		// Back closes the country panel if it is open. Otherwise it toggles the exit panel,
		// showing the banner and sending checkFreeGold to the panel when it opens.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(isChangeCountry==true){
				closeCountryPanel();
			}else if(isExit==true){
				isExit = false;
				if(Vars.banner!=null) Vars.banner.Hide();
				exitPanel.transform.localPosition = new Vector3(2000,0,0);
			}else{
				isExit = true;
				if(Vars.banner!=null) Vars.banner.Show();
				exitPanel.transform.localPosition = new Vector3(0,0,0);
				exitPanel.SendMessage("checkFreeGold");
			}
			
		}
		
		// Calls the Play Games connect once, on the first frame where both managers are available.
		if(SA_Singleton <GooglePlayManager>.instance!=null && !checkLogin && Vars.gpgManager != null){
			checkLogin = true;
			Vars.gpgManager.ConncetButtonPress();
		}
	}
	
	void viewStart() {
		startBtn.enabled = true;
	}
	
	void toStart(){
		// checkVars is set only in init, so a press before the saved values are loaded is ignored.
		if(checkVars==false) return;
		if(Vars.tutorialClear==1){
			Application.LoadLevel("levelSelect");
		}else{
			Application.LoadLevel("TutorialScene");
		}
	}
	
	void getVars(){
		Vars.sound = PlayerPrefs.GetInt("sound");
		Vars.bgm = PlayerPrefs.GetInt("bgm");
		Vars.notify = PlayerPrefs.GetInt("notify");
		
		Vars.date = PlayerPrefs.GetString("date");
		
		if(Vars.date.Length<5){ // 첫 시작이면 옵션을 켬
			Vars.sound = 1;
			Vars.bgm = 1;
			Vars.notify = 1;
			PlayerPrefs.SetInt("sound",Vars.sound);
			PlayerPrefs.SetInt("bgm",Vars.bgm);
			PlayerPrefs.SetInt("notify",Vars.notify);
		}
		
		Vars.dailyEvent = PlayerPrefs.GetInt("dailyEvent");
		
		Vars.country = PlayerPrefs.GetInt("country");
		
		Vars.myGold = PlayerPrefs.GetInt("myGold");
		
		Vars.myHeart = PlayerPrefs.GetInt("myHeart");
		Vars.maxHeart = PlayerPrefs.GetInt("maxHeart");
		// A stored 0 is read as no value saved, so the heart cap defaults to 5 and is written
		// back.
		if(Vars.maxHeart==0) {
			Vars.maxHeart = 5;
			PlayerPrefs.SetInt("maxHeart",Vars.maxHeart);
		}
		Vars.lastHeartChargeTime = PlayerPrefs.GetInt("lastHeartChargeTime");
		
		Vars.myItem_0 = PlayerPrefs.GetInt("myItem_0");
		Vars.myItem_1 = PlayerPrefs.GetInt("myItem_1");
		Vars.myItem_2 = PlayerPrefs.GetInt("myItem_2");
		Vars.myItem_3 = PlayerPrefs.GetInt("myItem_3");
		
		Vars.clearLevel = PlayerPrefs.GetInt("clearLevel");
		
		Vars.skull = PlayerPrefs.GetInt("skull");
		Vars.key = PlayerPrefs.GetInt("key");
		
		Vars.catLevel = PlayerPrefs.GetInt("catLevel");
		
		Vars.myItem_0_lock = PlayerPrefs.GetInt("myItem_0_lock");
		Vars.myItem_1_lock = PlayerPrefs.GetInt("myItem_1_lock");
		Vars.myItem_2_lock = PlayerPrefs.GetInt("myItem_2_lock");
		Vars.myItem_3_lock = PlayerPrefs.GetInt("myItem_3_lock");
		
		string getStar = PlayerPrefs.GetString("getStar");
		if(getStar == string.Empty){
			for(int i=0;i<Vars.getStars.Length;i++){
				Vars.getStars[i] = 0;
			}
		}else{
			// The last token is always skipped, which fits a string ending in a comma. For example
			// "3,2," splits into "3", "2" and an empty token, giving stars 3 and 2 and adding 5 to
			// totalStar.
			string[] getStars = getStar.Split(","[0]);
			for(int i=0;i<Vars.getStars.Length;i++){
				if(i<getStars.Length-1){
					Vars.getStars[i] = int.Parse(getStars[i]);
					
					Vars.totalStar += int.Parse(getStars[i]);
				}
			}
		}

		string getScore = PlayerPrefs.GetString("getScore");
		if(getScore == string.Empty){
			for(int i=0;i<Vars.getScores.Length;i++){
				Vars.getScores[i] = 0;
			}
		}else{
			// Scores are parsed for every slot with no token skipped, so the stored string needs
			// at least Vars.getScores.Length numeric entries.
			string[] getScores = getScore.Split(","[0]);
			for(int i=0;i<Vars.getScores.Length;i++){
				Vars.getScores[i] = int.Parse(getScores[i]);
			}
		}
		
		Vars.shareItemNum = PlayerPrefs.GetInt("shareItemNum");
		Vars.shareItem_1_time = PlayerPrefs.GetInt("shareItem_1_time");
		Vars.shareItem_2_time = PlayerPrefs.GetInt("shareItem_2_time");
		Vars.shareItem_3_time = PlayerPrefs.GetInt("shareItem_3_time");
		Vars.shareItem_4_time = PlayerPrefs.GetInt("shareItem_4_time");
		Vars.shareItem_5_time = PlayerPrefs.GetInt("shareItem_5_time");
			
		Vars.tutorialClear = PlayerPrefs.GetInt("tutorialClear");
		
		Vars.star_prevStep = Vars.totalStar;
		
		Vars.collectionCount = PlayerPrefs.GetInt("collectionCount");
		
		Vars.achievementComplete = PlayerPrefs.GetString("achievementComplete");
		
		init();
	}
	
	public GameObject countryPanel;
	public GameObject checkImg;
	bool isChangeCountry;
	
	public GameObject exitPanel;
	bool isExit;
	
	void viewCountryPanel(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
		countryPanel.transform.localPosition = new Vector3(0,0,0);
		isChangeCountry = true;
	}
	
	void closeCountryPanel(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
		countryPanel.transform.localPosition = new Vector3(1000,0,0);
		isChangeCountry = false;
	}
	
	void changeCountry(GameObject obj){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
		// Button names carry a two-digit number after the 11-character prefix "countryBtn_", so
		// "countryBtn_07" gives 7 and "countryBtn_12" gives 12.
		int countryNum = int.Parse( obj.name.Substring(11,2) );
		Vars.selectCountry = countryNum;
		Vars.country = Vars.selectCountry;
		PlayerPrefs.SetInt("selectCountry", Vars.selectCountry);
		
		
		// Only KO (font 2) and JA, ZH and ZH_TW (font 1) switch the two labels' font; other
		// choices keep whatever font the labels already have.
		if(Vars.selectCountry==1){
			Vars.deviceCountry = "KO";	// 한국
			
			startLang.trueTypeFont = Vars.andoidManager.font[2];
			startBtn.trueTypeFont = Vars.andoidManager.font[2];
		}else if(Vars.selectCountry==2){
			Vars.deviceCountry = "EN";	// 영국
		}
		else if(Vars.selectCountry==3){
			Vars.deviceCountry = "RU";	// 러시아
		}
		else if(Vars.selectCountry==4)
			Vars.deviceCountry = "FR";	// 프랑스
		else if(Vars.selectCountry==5)
			Vars.deviceCountry = "ES";	// 스페인
		else if(Vars.selectCountry==6)
			Vars.deviceCountry = "DE";	// 독일
		else if(Vars.selectCountry==7){
			Vars.deviceCountry = "JA";	// 일본
			startLang.trueTypeFont = Vars.andoidManager.font[1];
			startBtn.trueTypeFont = Vars.andoidManager.font[1];
		}
		else if(Vars.selectCountry==8){
			Vars.deviceCountry = "ZH";
			startLang.trueTypeFont = Vars.andoidManager.font[1];
			startBtn.trueTypeFont = Vars.andoidManager.font[1];
		}
		else if(Vars.selectCountry==9){
			Vars.deviceCountry = "ZH_TW";
			startLang.trueTypeFont = Vars.andoidManager.font[1];
			startBtn.trueTypeFont = Vars.andoidManager.font[1];
		}
		else if(Vars.selectCountry==10)
			Vars.deviceCountry = "IT";
		else if(Vars.selectCountry==11){
			Vars.deviceCountry = "VI";
		}
		else if(Vars.selectCountry==12){
			Vars.deviceCountry = "PT";
		}
		else if(Vars.selectCountry==13){
			Vars.deviceCountry = "ID";
		}
		
		// loadTxtFile at the end reads Vars.deviceCountry, so the code must be set before that
		// call.
		PlayerPrefs.SetString("deviceCountry", Vars.deviceCountry);
		
		checkImg.SetActive(true);
		
		startLang.text = Lang.lagn(1);
		startBtn.text = Lang.lagn(2);
		
		// Numbers below 10 need the leading zero to match the button names. The check mark sits 60
		// units left of the chosen button.
		if(countryNum<10){
			
			checkImg.transform.localPosition = new Vector3(GameObject.Find("countryBtn_0"+countryNum).transform.localPosition.x-60,GameObject.Find("countryBtn_0"+countryNum).transform.localPosition.y,0);
		}else{
			
			checkImg.transform.localPosition = new Vector3(GameObject.Find("countryBtn_"+countryNum).transform.localPosition.x-60,GameObject.Find("countryBtn_"+countryNum).transform.localPosition.y,0);
		}
		
		loadTxtFile();
	}
	
	
	
	/// <summary>
	/// Writes a dictionary as "key:value" pairs joined by commas, so a=1 and b=2 give "a:1,b:2";
	/// GetDict reads that format back.
	/// </summary>
	string GetLine(Dictionary<string, int> d) {
	    var sb = new StringBuilder();
	    foreach (var val in d)
	        sb.Append(val.Key).Append(":").Append(val.Value).Append(',');
	    return sb.ToString().TrimEnd(',');
	}
	
	Dictionary<string, int> GetDict(string s) {
	    var dict = new Dictionary<string, int>();
	    // Splitting on both separators leaves keys and values alternating, so the string must hold
	    // whole pairs. A repeated key has its values summed, so "a:1,a:2" gives a=3.
	    var tokens = s.Split(new char[] { ':', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
	    for (int i = 0; i < tokens.Length; i += 2) {
	        string key = tokens[i]; string valueText = tokens[i+1];
	        int value = int.Parse(valueText);
	        if (dict.ContainsKey(key))
	            dict[key] += value;
	        else
	            dict.Add(key, value);
	    }
	    return dict;
	}

	void checkCounrty(){
		// Any code not matched after upper-casing falls back to 2, the same as EN.
		Vars.selectCountry = 2;
		if(Vars.deviceCountry.ToUpper() == "KO"){
			Vars.selectCountry = 1;
		}else if(Vars.deviceCountry.ToUpper() == "EN"){
			Vars.selectCountry = 2;
		}else if(Vars.deviceCountry.ToUpper() == "RU"){
			Vars.selectCountry = 3;
		}else if(Vars.deviceCountry.ToUpper() == "FR"){
			Vars.selectCountry = 4;
		}else if(Vars.deviceCountry.ToUpper() == "ES"){
			Vars.selectCountry = 5;
		}else if(Vars.deviceCountry.ToUpper() == "DE"){
			Vars.selectCountry = 6;
		}else if(Vars.deviceCountry.ToUpper() == "JA"){
			Vars.selectCountry = 7;
		}else if(Vars.deviceCountry.ToUpper() == "ZH"){
			Vars.selectCountry = 8;
		}else if(Vars.deviceCountry.ToUpper() == "ZH_TW"){
			Vars.selectCountry = 9;
		}else if(Vars.deviceCountry.ToUpper() == "IT"){
			Vars.selectCountry = 10;
		}else if(Vars.deviceCountry.ToUpper() == "VI"){
			Vars.selectCountry = 11;
		}else if(Vars.deviceCountry.ToUpper() == "PT"){
			Vars.selectCountry = 12;
		}else if(Vars.deviceCountry.ToUpper() == "ID"){
			Vars.selectCountry = 13;
		}
		
		PlayerPrefs.SetInt("selectCountry", Vars.selectCountry);
	}
	
	private void loadTxtFile() {
		// The table is replaced on every call, so switching language drops the old entries. If the
		// resource is missing, the table stays empty.
		Ranguage.rang =	new Dictionary<string, string>();

		string deviceCountry = Vars.deviceCountry.ToUpper();
		if(Vars.selectCountry == 2) deviceCountry = "EN";
		deviceCountry = "Lang/"+deviceCountry;
		Debug.Log("aaaa   "+deviceCountry);
		TextAsset settings = (TextAsset)Resources.Load(deviceCountry, typeof(TextAsset));
		if (settings == null) { return; }
		using (FastStringReader sr = new FastStringReader(settings.text)) {
			bool endFile = false;
			while (!endFile) {
				var strLine = sr.ReadLine();
				if (strLine == null) { 
					endFile = true;
					sr.Close();
					break; 
				}
				// Each line gives a key before its first colon and a value up to the next colon,
				// so text after a second colon is dropped. A line with no colon ends reading, and
				// a repeated key makes Dictionary.Add throw.
				string[] cutLine = strLine.Split(":"[0]);
				if(cutLine.Length < 2){
					endFile = true;
					sr.Close();
					break;
				}
				
				Ranguage.rang.Add(cutLine[0],cutLine[1]);
			}
		}
	}

	void exitGame(){
		GameObject.Find("AndroidManager").SendMessage("sendAlarm");
		
		Application.Quit();
	}
	
	/// <summary>
	/// Does the same as the Back key's closing branch in Update.
	/// </summary>
	void closeExitPanel(){
		if(Vars.banner!=null) Vars.banner.Hide();
		isExit = false;
		exitPanel.transform.localPosition = new Vector3(2000,0,0);
	}
	
}
