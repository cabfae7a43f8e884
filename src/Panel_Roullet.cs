/*
 * Daily roulette panel: a button press spins the wheel sprite with speed rising each frame, a
 * second press lets it slow down, and the final angle picks one of eight 45-degree prizes that are
 * added to the player's items, gold or hearts and saved in PlayerPrefs. The prize number is kept
 * in Vars.dailyEvent, which init uses to show the stored result instead of the button, and reset
 * returns the panel to its starting look.
 */
using UnityEngine;

public class Panel_Roullet : MonoBehaviour {
	public UILabel itemTxt;
	
	public UILabel btnTxt;
	public GameObject btn;
	public GameObject eff;
	public GameObject exitBtn;	
	public UISprite itemImg;
	public UISprite bg;
	/// <summary>
	/// Degrees the wheel turns per frame; speed changes are applied per frame, so spin time depends
	/// on frame rate.
	/// </summary>
	private float speed = 2;
	private bool isStart;
	private bool isStop;
	
	float sndTime;
	
	public UILabel[]	labels;
	
	void setString(){
		if(Vars.andoidManager!=null){
			Vars.andoidManager.changeFont(labels);
		}
		
		labels[0].text		= Ranguage.rang["spin"];		// SPIN
		labels[1].text		= Ranguage.rang["script"];		// Get your luck today!
	}
	
	// Use this for initialization
	void Start () {
		exitBtn.transform.localPosition = new Vector3(exitBtn.transform.localPosition.x*Vars.screenWid, exitBtn.transform.localPosition.y, 0);
		
		setString();
		eff.SetActive(false);
		itemTxt.enabled	= false;
	}
	
	void init(){
		// A nonzero value means a prize was already won and saved, so the spin button is hidden.
		if(Vars.dailyEvent!=0){
			btn.SetActive(false);
			eff.SetActive(true);
			itemImg.spriteName	= "roullette_item_"+Vars.dailyEvent;
			// Prize 8 (five gold) reuses the sprite of prize 6.
			if(Vars.dailyEvent == 8)
				itemImg.spriteName	= "roullette_item_6";
			bg.color			= new Color(0.5f,0.5f,0.5f);
			
			TweenScale	ts		= itemImg.GetComponent<TweenScale>();
			ts.from				= new Vector3(1.2f,1.2f,1);
			ts.to					= new Vector3(1.5f,1.5f,1);
			ts.duration			= 1;
			ts.enabled			= true;
		}
	}
	
	void Update () {
		if(isStart){
			// From 3 it grows by 0.233 each frame until it passes 25, about 95 frames later.
			if(speed<25)
				speed	+= 0.233f;
			
			bg.transform.localEulerAngles+=new Vector3(0,0,speed);
			sndTime+=speed;
			// One tick sound for every 120 degrees turned.
			if(sndTime>120){
				sndTime = 0;
				if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_slot"), 1f);
			}
		}
		
		if(isStop){
			if(speed>0){
				sndTime-=speed;
				if(sndTime<0){
					sndTime = 120;
					if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_slot"), 1f);
				}
				
				// Slowing by 0.193 per frame, a top speed near 25.1 takes about 130 frames to
				// stop.
				speed -= 0.193f;
				bg.transform.localEulerAngles+=new Vector3(0,0,speed);
			}
			
			// The stop is handled on the first frame speed goes below zero, and clearing both
			// flags makes this run once.
			if(speed<0){
				isStart = false;
				isStop	= false;
				// localEulerAngles reports z from 0 to 360, so each 45-degree slice maps to one
				// prize; e.g. 200 degrees gives prize 5.
				float z = bg.transform.localEulerAngles.z;
				int prize = 0;
				
				if(z>=0 && z<45){
					prize = 1;				//--- Taro Star ---
					Vars.myItem_0++;
					PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
					Vars.myItem_1++;
					PlayerPrefs.SetInt("myItem_1",Vars.myItem_1);
					Vars.myItem_2++;
					PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);
					Vars.myItem_3++;
					PlayerPrefs.SetInt("myItem_3",Vars.myItem_3);
					itemTxt.text	= " ";
				}else
				if(z>=45 && z<90){
					prize = 2;				//--- Bomb ---
					Vars.myItem_0++;
					PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
					itemTxt.text	= " ";
				}else
				if(z>=90 && z<135){
					prize = 3;				//--- Shot Arrow ---
					Vars.myItem_1++;
					PlayerPrefs.SetInt("myItem_1",Vars.myItem_1);
					itemTxt.text	= " ";
				}else
				if(z>=135 && z<180){
					prize = 4;				//--- Color Change ---
					Vars.myItem_2++;
					PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);
					itemTxt.text	= " ";
				}else
				if(z>=180 && z<225){
					prize = 5;				//--- Anything  ---
					Vars.myItem_3++;
					PlayerPrefs.SetInt("myItem_3",Vars.myItem_3);
					itemTxt.text	= " ";
				}else
				if(z>=225 && z<270){
					prize = 6;				//--- GOLD ---
					Vars.myGold++;
					PlayerPrefs.SetInt("myGold",Vars.myGold);
					itemTxt.text	= "+ 1";
				}else
				if(z>=270 && z<315){
					prize = 7;				//--- HEART ---
					Vars.myHeart++;
					PlayerPrefs.SetInt("myHeart",Vars.myHeart);
					itemTxt.text	= "+ 1";
				}else
				if(z>=315 && z<360){
					prize = 8;				//--- GOLD *5---
					Vars.myGold+=5;
					PlayerPrefs.SetInt("myGold",Vars.myGold);
					itemTxt.text	= "+ 5";
				}
				
				itemTxt.enabled			= true;
				
				itemImg.spriteName	= "roullette_item_"+prize;
				if(prize == 8)
					itemImg.spriteName	= "roullette_item_6";
					
				TweenScale	ts		= itemImg.GetComponent<TweenScale>();
				ts.from				= new Vector3(1.2f,1.2f,1);
				ts.to					= new Vector3(1.5f,1.5f,1);
				ts.duration			= 1;
				ts.enabled			= true;
				
				bg.color			= new Color(0.5f,0.5f,0.5f);
				eff.SetActive(true);
				Debug.Log("end Roulette "+prize);
				// Saving the prize marks the spin as used; init reads it back.
				Vars.dailyEvent	= prize;
				PlayerPrefs.SetInt("dailyEvent",Vars.dailyEvent);
				exitBtn.SetActive(true);
				GameObject.Find("roulletBtn").transform.localPosition = new Vector3(-1000,0,0);
				
				if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_star_1"),1);
			}
		}
		
	}
	
	
	
	void btnClick(GameObject obj){
		// Second press: hides the button and lets Update slow the wheel.
		if(isStart == true){
			btn.SetActive(false);
			isStart	= false;
			isStop	= true;
			
			Invoke("changeBg2", 1f);
		}else{
			// First press: resets the angle and starts at speed 3; the button returns with the
			// stop text after 1.5 seconds, so stopping is only possible after that.
			bg.transform.localEulerAngles = new Vector3(0,0,0);
			speed	= 3;
			isStart	= true;
			
			btn.SetActive(false);
			Invoke("changeBg", 2.5f);
			Invoke("changeBtn", 1.5f);
			exitBtn.SetActive(false);
		}
		
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}
	
	void changeBtn(){
		btn.SetActive(true);
		btnTxt.text = Ranguage.rang["stop"];
	}
	
	void changeBg(){
		bg.spriteName = "roulette_2";
	}
	
	void changeBg2(){
		bg.spriteName = "roulette_1";
	}
	
	/// <summary>
	/// Restores the unspun look but leaves Vars.dailyEvent as it is.
	/// </summary>
	void reset(){
		bg.spriteName = "roulette_1";
		btn.SetActive(true);
		btnTxt.text = Ranguage.rang["spin"];
		eff.SetActive(false);
		isStart = false;
		isStop = false;
		bg.transform.localEulerAngles = new Vector3(0,0,0);
		itemImg.spriteName	= "roulette_4";
		bg.color			= new Color(1,1,1);
		
		TweenScale	ts		= itemImg.GetComponent<TweenScale>();
		ts.enabled			= false;
		
		itemTxt.enabled		= false;
	}
	
	void close(){
		if(Vars.sound==1)AudioManager.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		gameObject.animation.Play("Panel_Down");
		Invoke("closePanel",0.5f);
	}
	
	/// <summary>
	/// Runs after the 0.5 second Panel_Down animation and tells MenuManager to run checkRetry.
	/// </summary>
	void closePanel(){
		Vars.UI.popupHide(gameObject, new Vector3(0,-1500,0));
		GameObject.Find("MenuManager").SendMessage("checkRetry");
	}
	
}
