/*
 * Pause menu: init freezes the game through Vars.pause and grows the background open, while resume
 * shrinks it and its finish callback, remove, unfreezes and parks the panel off screen. Retry and
 * exit confirmation panels and a sound and music option panel swap in for the main panel, and exit
 * or retry end in a scene load chosen by the dungeon flag.
 */
using UnityEngine;

public class Panel_Pause : MonoBehaviour {

	public GameObject	bg;
	public GameObject	obj;
	public GameObject	retryObj;
	public GameObject	exitObj;
	public GameObject	optionObj;
	public UISprite	bgmBtn;
	public UISprite	soundBtn;

	/// <summary>
	/// setString fills fourteen entries, so the array needs at least indices 0 to 13.
	/// </summary>
	public UILabel[]	labels;
	
	// Use this for initialization
	void Awake () {
		// Screens whose height-to-width ratio is below 5:3 are enlarged by the shortfall; e.g. 800
		// wide by 1280 high gives 1.6 and a scale of about 1.04.
		float baseRatio	= 1.6666666f;
		float ratio		= (float)Screen.height/Screen.width;
		if(ratio<baseRatio){
			
			float scale	= baseRatio/ratio;
			transform.localScale = new Vector3(scale,scale,1);
			
		}
		
	}
	
	void setString(){
		if(Vars.andoidManager!=null){
			Vars.andoidManager.changeFont(labels);
		}
		
		labels[0].text	= Ranguage.rang["pause"];		// Pause
		labels[1].text	= Ranguage.rang["resume"];	// Resume
		labels[2].text	= Ranguage.rang["retryLevel"];	// RETRY LEVEL
		labels[3].text	= Ranguage.rang["retryLevelScript"];	// Are you sure you want to restart this level?
		labels[4].text	= Ranguage.rang["retry"];			// RETRY
		labels[5].text	= Ranguage.rang["cancel"];		// CANCEL
		labels[6].text	= Ranguage.rang["exitLevel"];	// EXIT LEVEL
		labels[7].text	= Ranguage.rang["exitLevelScript"];	// Are you sure you want to exit this level?
		labels[8].text	= Ranguage.rang["exit"];			// EXIT
		labels[9].text	= Ranguage.rang["cancel"];		// CANCEL
		labels[10].text= Ranguage.rang["option"];		// Option
		labels[11].text= Ranguage.rang["sound"];			// SOUND
		labels[12].text= Ranguage.rang["music"];		// MUSIC
		labels[13].text= Ranguage.rang["resume"];		// Resume
	}
	
	void Start () {
		setString();
		
		obj.SetActive(false);
		exitObj.SetActive(false);
		retryObj.SetActive(false);
		optionObj.SetActive(false);
		// Starts collapsed to zero height so the tween in init can open it.
		bg.transform.localScale	= new Vector3(1.2f,0,1);
		
		if(Vars.bgm==1)bgmBtn.spriteName = "but_on";
		if(Vars.sound==1)soundBtn.spriteName = "but_on";
	
	}
	
	
	void init(){
		Vars.pause	= true;
		
		//Append TweenScale
		TweenScale	ts		= bg.AddComponent<TweenScale>();
		ts.from				= new Vector3(1.2f,0,1);
		ts.to					= new Vector3(1.2f,1.2f,1);
		ts.duration			= 0.4f;
		ts.enabled			= true;
		// The buttons appear halfway through the 0.4 second opening.
		Invoke("viewImg", 0.2f);
	}
	
	void viewImg(){
		obj.SetActive(true);
	}
	
	void replay(){
		obj.SetActive(false);
		retryObj.SetActive(true);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	void goToMenu(){
		obj.SetActive(false);
		exitObj.SetActive(true);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	void exit(){
		// Makes remove load a menu scene once the closing tween ends.
		menuNum	= 2;
		resume();
	}
	
	void retry(){
		if(!Vars.isTutorial){
			Vars.retryLevel	= Vars.curStage;
			// In the dungeon, any stage from 15 upward retries as 15.
			if( Vars.dungeon==true && Vars.curStage>=15)Vars.retryLevel = 15;
		}
		exit();
	}
	
	void exitCancel(){
		
		obj.SetActive(true);
		exitObj.SetActive(false);
		retryObj.SetActive(false);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
	}
	
	void option(){
		obj.SetActive(false);
		optionObj.SetActive(true);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	void resume(){
		// Drops the opening tween added in init, so only the closing tween drives the scale.
		Destroy(bg.GetComponent<TweenScale>());
		TweenScale	ts		= bg.AddComponent<TweenScale>();
		ts.from				= new Vector3(1.2f,1.2f,1);
		ts.to					= new Vector3(1.2f,0,1);
		ts.duration			= 0.4f;
		ts.enabled			= true;
		ts.eventReceiver	= gameObject;
		// remove runs when the tween ends, so unpausing and any scene load wait for the animation.
		ts.callWhenFinished	= "remove";
		
		obj.SetActive(false);
		exitObj.SetActive(false);
		optionObj.SetActive(false);
		retryObj.SetActive(false);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	int	menuNum	= 0;
	void remove(){
		Vars.pause	= false;
		// Parks the panel out of view rather than destroying it.
		gameObject.transform.localPosition = new Vector3(0,2000,0);
		
		if(menuNum==2){	//Menu
			Vars.isTutorial = false;
			if(Vars.dungeon){
				Application.LoadLevel("Dungeon");
			}else{
				Application.LoadLevel("levelSelect");
			}
		}
	}
	
	void setMusic(){
		if(Vars.bgm==1){
			Vars.bgm = 0;
			bgmBtn.spriteName = "but_off";
			AudioManager.Instance.PauseMusic();
		}else{
			Vars.bgm = 1;
			bgmBtn.spriteName = "but_on";
			AudioManager.Instance.UnpauseMusic();
		}
		
		// The choice is saved in PlayerPrefs so it persists across sessions.
		PlayerPrefs.SetInt("bgm",Vars.bgm);
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	void setSound(){
		if(Vars.sound==1){
			Vars.sound = 0;
			soundBtn.spriteName = "but_off";
		}else{
			Vars.sound = 1;
			soundBtn.spriteName = "but_on";
		}
		
		PlayerPrefs.SetInt("sound",Vars.sound);
		// The click sound plays only when sound has just been turned on.
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
