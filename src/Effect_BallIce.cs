/*
 * Plays the tex frames in order on a UITexture, 0.1 s apart, then hides it and replays after 8 to
 * 15.9 s. The first play waits a random 0 to 17.9 s, so copies of this effect start out of step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effect_BallIce : MonoBehaviour {

	public List<Texture2D> tex;
	UITexture texture;
	int textureNum;
	
	// Use this for initialization
	void Start () {
		texture = GetComponent<UITexture>();
		texture.enabled = false;
		
		float delay = Random.Range(0,180)/10f;
		Invoke("init",delay);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void init(){
		
		texture.enabled = true;
		textureNum = 0;
		texture.mainTexture = tex[textureNum];
		Invoke("changeTexture",0.1f);
	}
	
	void changeTexture(){
		textureNum ++;
		if(textureNum>=tex.Count){
			texture.enabled = false;
			float delay = 8f+Random.Range(0,80)/10f;
			Invoke("init",delay);
		}else{
			texture.mainTexture = tex[textureNum];
			Invoke("changeTexture",0.1f);
		}
	}
	
	void removeEff(){
		init();
	}
}
