/*
 * Plays a key-earned effect when init is called. The star animates, the key appears at 0.5
 * seconds, and at 1.35 seconds it tweens from 2x to 1x scale. When the tween finishes, bomb swaps
 * the key for the effect and plays a sound, and 0.7 seconds later the panel moves to x 1000.
 */
using UnityEngine;

public class Panel_GetKey : MonoBehaviour {

	public UISprite star, key;
	public UITexture eff;
	
	void Start () {
		key.enabled = false;
		eff.enabled = false;
		star.enabled = true;
	}
	
	void init(){
		star.enabled = true;
		star.animation.Play("GetKeyAni");
		Invoke ("keyViwe", 0.5f);
		Invoke ("keyAniStart", 1.35f);
	}
	
	void aniStart(){
		
	}
	
	void keyViwe(){
		key.enabled = true;
	}
	
	void keyAniStart(){
		// Each run adds a new TweenScale component to the key.
		TweenScale ts = key.gameObject.AddComponent<TweenScale>();
        ts.from = new Vector3(2, 2, 1);
        ts.to = new Vector3(1, 1, 1);
        ts.duration = .25f;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "bomb";
        ts.enabled = true;
		
	}
	
	void bomb(){
		key.enabled = false;
		eff.enabled = true;
		eff.SendMessage ("init");
		Invoke ("aniEnd", 0.7f);
		
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_pong"));
	}
	
	void aniEnd(){
		gameObject.transform.localPosition = new Vector3 (1000,0,0);
	}
	
	void Update () {
	
	}
}
