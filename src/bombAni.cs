/*
 * Level-up bomb sequence chained through Invoke. changeMotion squashes the sprite, and bling
 * stretches it 0.15 s later. bling2 plays a sound, swaps the sprite by catLevel, starts the burst
 * frames and fades the effect out. After 0.5 s, two more 0.15 s squash-stretch steps settle the
 * sprite at 150x154 and send bombAniEnd to Panel_LevelUp.
 */
using UnityEngine;

public class bombAni : MonoBehaviour {
	public GameObject effect;
	public GameObject bomb;
	private int bombImgNum = 1;
	// Use this for initialization
	void Start () {
		effect.SetActive(false);
		bomb.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void changeMotion(){
		viewEffect();
		GetComponent<UISprite> ().width = 170;
		GetComponent<UISprite> ().height = 134;
		Invoke ("bling", 0.15f);
		
	}
	
	void bling(){
		GetComponent<UISprite> ().width = 130;
		GetComponent<UISprite> ().height = 174;
		
		Invoke ("bling2", 0.15f);
		
	}
	
	void bling2(){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_pong"));
		}
		GetComponent<UISprite> ().width = 150;
		GetComponent<UISprite> ().height = 154;
		
		viewBomb();
		
		// A catLevel other than 5, 10, 15 or 20 leaves the sprite name empty.
		string spriteName = string.Empty;
		if(Vars.catLevel == 5){
			spriteName = "boom_2";
		}else if(Vars.catLevel == 10){
			spriteName = "boom_3";
		}else if(Vars.catLevel == 15){
			spriteName = "boom_4";
		}else if(Vars.catLevel == 20){
			spriteName = "boom_5";
		}
		
		GetComponent<UISprite> ().spriteName = spriteName;
		GetComponent<UISprite> ().MakePixelPerfect ();
		hideEffect();
		 	
		
		Invoke ("bombAniEndBling", 0.5f);
	}
	
	void bombAniEndBling(){
		GetComponent<UISprite>().width = 170;
		GetComponent<UISprite>().height = 134;
		Invoke("bombAniEndBling2", 0.15f);
	}
	
	void bombAniEndBling2(){
		GetComponent<UISprite> ().width = 130;
		GetComponent<UISprite> ().height = 174;
		
		Invoke("bombAniEnd", 0.15f);
	}
	
	void bombAniEnd(){
		GetComponent<UISprite> ().width = 150;
		GetComponent<UISprite> ().height = 154;
		GameObject.Find ("Panel_LevelUp").SendMessage ("bombAniEnd");
	}
	
	public void viewEffect(){
		effect.SetActive (true);
		// Each call adds a new TweenAlpha; effectViewEnd removes one when it finishes, so tweens
		// do not pile up on effect.
		TweenAlpha t = effect.AddComponent<TweenAlpha> ();
		t.from = 0f;
		t.to = 3f;
		t.duration = 0.7f;
		t.eventReceiver = gameObject;
		t.callWhenFinished = "effectViewEnd";
		t.enabled = true;
	}
	
	public void hideEffect(){
		effect.SetActive (true);
		TweenAlpha t = effect.AddComponent<TweenAlpha> ();
		t.from = 3f;
		t.to = 0f;
		t.duration = 0.5f;
		t.eventReceiver = gameObject;
		t.callWhenFinished = "effectViewEnd";
		t.enabled = true;
	}
	
	void effectViewEnd(){
		Destroy (effect.GetComponent<TweenAlpha>());
	}
	
	public void viewBomb(){
		bomb.SetActive(true);
		bomb.GetComponent<UISprite>().spriteName = "eff_reward_1";
		Invoke("nextBomb", 0.1f);
	}
	
	/// <summary>
	/// Shows frames eff_reward_1 to 5 at 0.1 s each. endBomb resets the counter to 1, so viewBomb
	/// can play again.
	/// </summary>
	void nextBomb(){
		bombImgNum++;
		bomb.GetComponent<UISprite>().spriteName = "eff_reward_"+bombImgNum;
		if(bombImgNum == 5){
			Invoke("endBomb", 0.1f);
		}else{
			Invoke("nextBomb", 0.1f);
		}
	}
	
	void endBomb(){
		bombImgNum = 1;
		bomb.SetActive(false);
	}
}
