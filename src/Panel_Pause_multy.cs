/*
 * Runs the in-game pause panel. init sets the shared pause flag and grows the background open,
 * then shows the main buttons; the handlers swap between the main menu and the retry, exit or
 * option sub-panels. Closing goes through resume, whose shrink tween calls remove when it ends.
 * remove clears the pause and, after exit or retry set menuNum to 2, loads the level-select scene.
 * The music and sound toggles flip the shared 0/1 settings and save them in PlayerPrefs.
 */
using UnityEngine;

public class Panel_Pause_multy : MonoBehaviour {

	public GameObject bg;
	public GameObject obj;
	public GameObject retryObj;
	public GameObject exitObj;
	public GameObject optionObj;
	
	public UISprite bgmBtn;
	public UISprite soundBtn;
	int menuNum;  // 2 : levelSelect


	void Start () {
		obj.SetActive(false);
		exitObj.SetActive(false);
		retryObj.SetActive(false);
		optionObj.SetActive(false);
		
		// A Y scale of 0 keeps the background collapsed until init tweens it open.
		bg.transform.localScale = new Vector3(1.2f,0,1);
		
		if( Vars.bgm == 1 ) {
			bgmBtn.spriteName = "but_on";
		} 
		
		if( Vars.sound == 1 ) {
			soundBtn.spriteName = "but_on";
		} 
	}


	void init () {
		Vars.pause = true;
		
		TweenScale tween = bg.AddComponent<TweenScale>();
	    tween.from = new Vector3(1.2f,0,1);
	    tween.to = new Vector3(1.2f,1.2f,1);
	    tween.duration = 0.4f;
		tween.enabled = true;
			
		// The buttons appear halfway through the 0.4-second grow, at 0.2 seconds.
		Invoke("viewImg",0.2f);
	}
	
	void viewImg () {
		obj.SetActive(true);
	}
	
	
	void replay () {
		obj.SetActive(false);
		retryObj.SetActive(true);
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	void goToMenu () {
		obj.SetActive(false);
		exitObj.SetActive(true);
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	void exit () {
		menuNum = 2;
		resume();
	}
	
	void retry () {
		if( Vars.isTutorial == false ) {
			// Outside the tutorial, the current stage is stored in Vars.retryLevel before the same
			// exit path runs.
			Vars.retryLevel = Vars.curStage;
		}
		exit();
	}
	
	void exitCancel () {
		obj.SetActive(true);
		exitObj.SetActive(false);
		retryObj.SetActive(false);
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	void option () {
		obj.SetActive(false);
		optionObj.SetActive(true);
		
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	void resume () {
		obj.SetActive(false);
		exitObj.SetActive(false);
		retryObj.SetActive(false);
		optionObj.SetActive(false);
		
		
		// The opening tween is removed first so it does not keep driving the scale alongside the
		// closing one.
		Object.Destroy(bg.GetComponent<TweenScale>());
		
		
		TweenScale tween = bg.AddComponent<TweenScale>();
	    tween.from = new Vector3(1.2f,1.2f,1);
	    tween.to = new Vector3(1.2f,0,1);
	    tween.duration = 0.4f;
		tween.enabled = true;
		
		tween.eventReceiver = gameObject;
		// remove runs only when the 0.4-second shrink ends, so the pause flag stays set and any
		// scene load waits until the panel has closed.
		tween.callWhenFinished = "remove";
		
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	void remove () {
		Vars.pause = false;
		// The panel is parked off-screen at y = 2000 rather than deactivated.
		gameObject.transform.localPosition = new Vector3(0,2000,0);
		
		if( menuNum == 2 ) {
			Application.LoadLevel("levelSelect");  // go to level select
		}
	}
	
	void setMusic () {
		
		if( Vars.bgm == 1 ) {
			Vars.bgm = 0;
			bgmBtn.spriteName = "but_off";
			Singleton<AudioManager>.Instance.PauseMusic();
		} else {
			Vars.bgm = 1;
			bgmBtn.spriteName = "but_on";
			Singleton<AudioManager>.Instance.UnpauseMusic();
		}
		// A value of 1 becomes 0 and 0 becomes 1; the new value is saved under the "bgm" key.
		PlayerPrefs.SetInt("bgm", Vars.bgm);
		
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
		
	}
	
	void setSound () {
		
		if( Vars.sound == 1 ) {
			Vars.sound = 0;
			soundBtn.spriteName = "but_off";
		} else {
			Vars.sound = 1;
			soundBtn.spriteName = "but_on";
		}
		PlayerPrefs.SetInt("sound", Vars.sound);
		
		// This is checked after the toggle, so the click sound plays only when sound was just
		// turned on.
		if( Vars.sound == 1 ) {
			Singleton<AudioManager>.Instance.Play( Vars.snd.getSnd("snd_btn"), 0.3f );
		} 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
		
	
}
