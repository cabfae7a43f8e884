/*
 * Flip-book that shows the textures in tex on a UITexture, 0.1 s each, and hides the texture after
 * the last one. init cancels any pending changeTexture, so a restart mid-play does not run two
 * chains. tex must not be empty when init runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class changeEffect : MonoBehaviour {
	public List<Texture2D> tex;
	UITexture texture;
	int textureNum = 0;
	// Use this for initialization
	void Start () {
		texture = GetComponent<UITexture> ();
		texture.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void init(){
		CancelInvoke("changeTexture");
		texture.enabled = true;
		textureNum = 0;
		texture.mainTexture = tex [textureNum];
		Invoke ("changeTexture", 0.1f);
	}
	
	void changeTexture(){
		textureNum ++;
		if(textureNum >= tex.Count){
			texture.enabled = false;
		}else{
			texture.mainTexture = tex [textureNum];
			Invoke("changeTexture", 0.1f);
		}
	}
	
	void removeEff(){
		init ();
	}
}
