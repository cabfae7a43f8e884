/*
 * Flip-book that advances through tex every 0.15 s, starting at index 1, and hides the texture
 * after the last frame. setScoreTxt shows the score, or nothing for 0, and fades the label out
 * over 1 s. The whole object is then destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class clearEffect : MonoBehaviour {
	public List<Texture2D> tex;
	UITexture texture;
	int textureNum = 0;
	public UILabel txt;
	// Use this for initialization
	void Start () {
		texture = GetComponent<UITexture> ();
		Invoke ("changeTexture", 0.15f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void changeTexture(){
		textureNum ++;
		if(textureNum >= tex.Count){
			texture.enabled = false;
		}else{
			texture.mainTexture = tex [textureNum];
			Invoke ("changeTexture", 0.15f);
		}
	}
	
	void setScoreTxt(int score){
		txt.text = string.Empty + score;
		if(score == 0){
			txt.text = string.Empty;
		}
		TweenAlpha tween = txt.gameObject.AddComponent<TweenAlpha>();
		tween.from = 1f;
		tween.to = 0f;
		tween.duration = 1f;
		tween.method = UITweener.Method.EaseIn;
		tween.enabled = true;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "removeEff";
	}
	
	void removeEff(){
		Destroy (gameObject);
	}
}
