/*
 * Persistent Android bridge that chooses fonts able to render text and drives the native alarm
 * class, AdMob interstitials, Google Analytics sessions and the device language setup. Start runs
 * once: it keeps the object across scenes, publishes it through Vars, asks the native side for
 * country and language, clears pending alarms and registers the interstitial handlers. Pause and
 * focus callbacks work together through isPlayed: a pause can schedule a notification through
 * sendAlarm, and regaining focus cancels alarms with resetAlarm. One lazily created nativeObj is
 * shared by every native call, and each such call runs only on Android.
 */
using UnityEngine;
using System;
using UnionAssets.FLE;

public class AndroidManager : MonoBehaviour {
	public Font[] font;
	private AndroidJavaObject nativeObj;
	private bool isPlayed = true;
	public GoogleAnalyticsV3 googleAnalytics;

	/// <summary>
	/// Tests whether font[0] can render the probe character; RequestCharactersInTexture must run
	/// before GetCharacterInfo, and a missing glyph or one of zero width or height counts as
	/// unrenderable. Only then are labels switched by Vars.selectCountry: country 1 gets font[2],
	/// and countries 7, 8 and 9 get font[1]. Any other country, or a glyph font[0] can render,
	/// leaves the labels unchanged.
	/// </summary>
	public void changeFont(UILabel[] labels){
		string tempStr = "統";
		CharacterInfo info;
		char c = (tempStr.ToCharArray() [0]);
		font[0].RequestCharactersInTexture (tempStr);
		if (font [0].GetCharacterInfo (c, out info)) {
			if (info.vert.width == 0 || info.vert.height == 0) {
				if (Vars.selectCountry == 1) {
					foreach (UILabel lb in labels) {
						lb.trueTypeFont = font [2];
					}
				} else if (Vars.selectCountry == 7) {
					foreach (UILabel lb in labels) {
						lb.trueTypeFont = font [1];
					}
				} else if (Vars.selectCountry == 8) {
					foreach (UILabel lb in labels) {
						lb.trueTypeFont = font [1];
					}
				} else if (Vars.selectCountry == 9) {
					foreach (UILabel lb in labels) {
						lb.trueTypeFont = font [1];
					}
				}
			}
		} else {
			if (Vars.selectCountry == 1) {
				foreach (UILabel lb in labels) {
					lb.trueTypeFont = font [2];
				}
			} else if (Vars.selectCountry == 7) {
				foreach (UILabel lb in labels) {
					lb.trueTypeFont = font [1];
				}
			} else if (Vars.selectCountry == 8) {
				foreach (UILabel lb in labels) {
					lb.trueTypeFont = font [1];
				}
			} else if (Vars.selectCountry == 9) {
				foreach (UILabel lb in labels) {
					lb.trueTypeFont = font [1];
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first of font[0], font[1] and font[2] that renders the first character of str
	/// with a nonzero glyph size. For example, if font[0] gives a zero-width glyph and font[1] a
	/// real one, the result is font[1]. An empty str gives font[1], and a character no font renders
	/// gives font[0], so the array needs at least three entries.
	/// </summary>
	public Font checkCharTexture(string str){
		if (str.Length < 1) {
			return font [1];
		}
		string tempStr = str.Substring (0, 1);
		CharacterInfo info;
		char c = (tempStr.ToCharArray () [0]);
		font [0].RequestCharactersInTexture (tempStr);
		if (font [0].GetCharacterInfo (c, out info)) {
			if (info.vert.width != 0 && info.vert.height != 0) {
				return font [0];
			}
		}
		
		font [1].RequestCharactersInTexture (tempStr);
		if (font [1].GetCharacterInfo (c, out info)) {
			if (info.vert.width != 0 && info.vert.height != 0) {
				return font [1];
			}
		}
		
		font [2].RequestCharactersInTexture (tempStr);
		if (font [2].GetCharacterInfo (c, out info)) {
			if (info.vert.width != 0 && info.vert.height != 0) {
				return font [2];
			}
		}
		
		return font [0];
	}
	
	void Awake(){
		if(googleAnalytics != null){
			googleAnalytics.StartSession();
		}
	}
	
	void Start () {
		DontDestroyOnLoad (gameObject);

		// Other scripts reach this component through Vars.andoidManager.
		Vars.andoidManager = GetComponent<AndroidManager>();
		getCountryCode ();
		getLanguageCode ();
		resetAlarm ();
		
		String AppID = "YOUR_ADMOB_APP_ID";
		String InterstisialsID 	  = "YOUR_ADMOB_INTERSTITIAL_ID";
		
		AndroidAdMobController.instance.Init(AppID);
		AndroidAdMobController.instance.SetInterstisialsUnitID(InterstisialsID);
		// These handlers keep Vars.IsInterstisialsAdReady in step: a load sets it, opening an ad
		// clears it, and closing one requests the next load.
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
		AndroidAdMobController.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
        AndroidAdMobController.instance.addEventListener("on_interstitial_ad_closed", OnInterstisialsClose);
	}
	
	private void OnInterstisialsLoaded() {

        Vars.IsInterstisialsAdReady = true;
    }
    
    private void OnInterstisialsOpen() { 
		
		Vars.IsInterstisialsAdReady = false;
	}

    private void OnInterstisialsClose() { 
		
		AndroidAdMobController.instance.LoadInterstitialAd ();
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Controller gets OnPause on every pause while a MainChar object exists, because this runs
	/// before the isPlayed guard. Resumes always pass that guard and restart the analytics session.
	/// </summary>
	void OnApplicationPause(bool paused){
		if (paused) {
			if(GameObject.Find("MainChar")){
				GameObject.Find("Controller").SendMessage("OnPause");
			}
		}
		
		if(!isPlayed && paused){
			return;
		}
		// A pause is handled once per return to focus; checkPlay re-arms it 0.5 s after focus comes back.
		isPlayed = false;
		// A notification is scheduled only on a pause with Vars.notify set to 1.
		if (Vars.notify == 1 && paused) {
			sendAlarm();
		}
		
		if(paused){
			if(googleAnalytics != null){
				googleAnalytics.StopSession();
			}
		}else{
			if(googleAnalytics != null){
				googleAnalytics.StartSession();
			}
		}
	}
	
	/// <summary>
	/// Regaining focus cancels the alarms set at the last pause. Losing focus clears isPlayed, so a
	/// pause that arrives before checkPlay runs is stopped by the guard in OnApplicationPause.
	/// </summary>
	void OnApplicationFocus(bool status){
		if(status){
			resetAlarm ();
			Invoke("checkPlay", 0.5f);
		}else{
			isPlayed = false;
		}
	}
	
	void checkPlay(){
		isPlayed = true;
	}
	
	void resetAlarm(){
		if(Application.platform == RuntimePlatform.Android){
			// nativeObj is created on first use and then shared with the other native calls.
			if(nativeObj == null){
				nativeObj = new AndroidJavaObject("com.dravalix.battlebubble.AlarmReceiver");
			}
			nativeObj.CallStatic ("resetAlarm", 0);
		}
	}
	
	void sendAlarm(){
		// The snapshot is created on every call, even when notifications are off.
		Vars.gpgManager.CreateNewSnapshot ();
		if(Vars.notify == 0){
			return;
		}
		if(Application.platform == RuntimePlatform.Android){
			if(nativeObj == null){
				nativeObj = new AndroidJavaObject("com.dravalix.battlebubble.AlarmReceiver");
			}
			
			// A refill time above 5 schedules the hearts-full message after that time; anything
			// else schedules the longTime reminder after 3600*24 = 86400. Message texts come from
			// Ranguage.rang.
			int time = getFullHeartTime();
			if(time > 5){
				nativeObj.CallStatic ("startAlarm", "BUBBLE POP!!", "BUBBLE POP", Ranguage.rang["full_1"]+"\n "+Ranguage.rang["full_2"], time);
			}else{
				nativeObj.CallStatic ("startAlarm", "BUBBLE POP!!", "BUBBLE POP", Ranguage.rang["longTime"], 3600*24);
			}
		}
	}
	
	/// <summary>
	/// Returns the time until all hearts are full, in the same unit as Vars.chargeTime. Example:
	/// chargeTime 600, 200 elapsed since the last charge, myHeart 2, maxHeart 5: 600 - 200 = 400
	/// for the current heart, plus 2 * 600 for the two after it, giving 1600. With full hearts the
	/// result is 0.
	/// </summary>
	int getFullHeartTime(){
		Vars.lastHeartChargeTime = PlayerPrefs.GetInt ("lastHeartChargeTime");
		int time = Vars.chargeTime - (curTimeToInt() - Vars.lastHeartChargeTime);
		if (Vars.myHeart < Vars.maxHeart) {
			int leftHeart = Vars.maxHeart - Vars.myHeart - 1;
			time += leftHeart*Vars.chargeTime;
		} else {
			time = 0;
		}
		
		return time;
	}
	
	/// <summary>
	/// Returns whole seconds since a fixed UTC base time, the same scale as the saved
	/// lastHeartChargeTime.
	/// </summary>
	int curTimeToInt(){
		DateTime baseTime = new DateTime (2014, 10, 30, 8, 0, 0, DateTimeKind.Utc);
		TimeSpan timestamp = System.DateTime.UtcNow - baseTime;
		return (int)timestamp.TotalSeconds;
	}
	
	void getCountryCode(){
		if(Application.platform == RuntimePlatform.Android){
			if(nativeObj == null){
				nativeObj = new AndroidJavaObject("com.dravalix.battlebubble.AlarmReceiver");
			}
			// CallStatic without a type argument returns nothing, so this method stores no result.
			nativeObj.CallStatic ("getCountryCode");
		}
	}
	
	void setCountryCode(string countryCode){
		Vars.myCountry = countryCode;

	}
	
	void getLanguageCode(){
		if(Application.platform == RuntimePlatform.Android){
			if(nativeObj == null){
				nativeObj = new AndroidJavaObject("com.dravalix.battlebubble.AlarmReceiver");
			}
			nativeObj.CallStatic ("getLanguageCode");
		}
	}
	
	/// <summary>
	/// Vars.deviceCountry is built from the locale string: "en_US" becomes "EN", and "zh_TW" is
	/// kept whole as "ZH_TW". A string of two characters or fewer leaves it empty. The result is
	/// saved, then Title is told to reload through getVars.
	/// </summary>
	void setLanguageCode(string str){
		Vars.selectCountry = PlayerPrefs.GetInt ("selectCountry");
		string tmpStr = string.Empty;
		if(str.Length > 2){
			tmpStr = str.Substring(0, 2);
			Vars.deviceCountry = tmpStr.ToUpper();
			if(str == "zh_TW"){
				Vars.deviceCountry = str.ToUpper();
			}
		}else{
			Vars.deviceCountry = tmpStr.ToUpper();
		}
		
		PlayerPrefs.SetString("deviceCountry", Vars.deviceCountry);

		GameObject.Find ("Title").SendMessage ("getVars");
	}
	
	/// <summary>
	/// A country saved earlier (selectCountry above 0) wins: the stored deviceCountry is restored
	/// and the string passed in is ignored. Otherwise it follows the same steps as setLanguageCode.
	/// </summary>
	void getLanguageCodeLocal(string str){
		Vars.selectCountry = PlayerPrefs.GetInt ("selectCountry");
		if(Vars.selectCountry > 0){
			Vars.deviceCountry = PlayerPrefs.GetString("deviceCountry");
			if(GameObject.Find ("Title")){
				GameObject.Find ("Title").SendMessage ("getVars");
			}
			return;
		}
		
		string tmpStr = string.Empty;
		if(str.Length > 2){
			tmpStr = str.Substring(0, 2);
			Vars.deviceCountry = tmpStr.ToUpper();
			if(str == "zh_TW"){
				Vars.deviceCountry = str.ToUpper();
			}
		}else{
			Vars.deviceCountry = tmpStr.ToUpper();
		}
		
		PlayerPrefs.SetString("deviceCountry", Vars.deviceCountry);
		GameObject.Find ("Title").SendMessage ("getVars");
	}
	
	void setUdid(string udid){

	}
	
	/// <summary>
	/// The using blocks dispose both JNI references after the display language is read from the
	/// default Java Locale.
	/// </summary>
	string getDefaultLanguage(){
	    using (AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale"))
	    {
		    AndroidJavaObject localeObj;

		    using (localeObj = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
		    {
				return localeObj.Call<string>("getDisplayLanguage");
	    	}
	    }
	}
	
	
}
