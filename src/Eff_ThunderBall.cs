/*
 * Loops a flash on a UITexture. After a random delay of 0 to 1.9 s it shows tex[0] at a random
 * tilt, grows the scale in timed steps while swapping to tex[1] through tex[4], then hides and
 * waits 2 s before starting again. Each step is scheduled by Invoke from the one before, so tex
 * must hold at least five textures.
 */
using UnityEngine;
using System.Collections.Generic;

// 폭탄 턴 오버
public class Eff_ThunderBall : MonoBehaviour {
	
	public List<Texture2D> tex;
	UITexture texture;
	int textureNum;
	
	public float tm = 0.1f;

	public int ranRo = 35;
	// Use this for initialization
	void Start () {
		texture = GetComponent<UITexture>();
		// Starts hidden so nothing shows during the random start delay.
		texture.enabled = false;
		init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void init(){
		float delay = Random.Range(0,20)/10f;
		Invoke("change000",delay);
	}
	
	void change000(){
		texture.enabled = true;
	
		textureNum = 0;
		texture.mainTexture = tex[textureNum];
		transform.localScale = new Vector3(0.4f,0.4f,0);
		// Integer Random.Range excludes its maximum, so with ranRo at 35 the tilt is -35 to 34
		// degrees.
		transform.localEulerAngles = new Vector3(0,0,-ranRo+Random.Range(0,ranRo*2));
		Invoke("change00",0.07f);
	}
	
	void change00(){
		transform.localScale = new Vector3(0.6f,0.6f,0);
		Invoke("change0",0.07f);
	}
	
	void change0(){
		transform.localScale = new Vector3(0.9f,0.9f,0);
		Invoke("change1",0.1f);
	}
	
	void change1(){
		textureNum = 1;
		texture.mainTexture = tex[textureNum];
		transform.localScale = new Vector3(1f,1,0);
		Invoke("change2",0.1f);
	}
	
	void change2(){
		textureNum = 2;
		texture.mainTexture = tex[textureNum];
		transform.localScale = new Vector3(1,1,0);
		Invoke("change3",0.1f);
	}
	
	void change3(){
		textureNum = 3;
		texture.mainTexture = tex[textureNum];
		transform.localScale = new Vector3(1.05f,1.05f,0);
		Invoke("change4",0.1f);
	}
	
	void change4(){
		textureNum = 4;
		texture.mainTexture = tex[textureNum];
		transform.localScale = new Vector3(1.1f,1.1f,0);
		Invoke("change5",0.1f);
	}
	
	void change5(){
		transform.localScale = new Vector3(0,0,0);
		texture.enabled = false;
		Invoke("init",2);
	}
	
	
	void changeTexture(){
		
		textureNum ++;
		if(textureNum>=tex.Count){
			texture.enabled = false;
			Invoke("init",1.5f);
		}else{
			texture.mainTexture = tex[textureNum];
			// Scale grows with the frame index, for example textureNum 2 gives 0.9 by 1.2.
			transform.localScale = new Vector3(0.5f+textureNum/5f, 1f+textureNum/10f,0);
			Invoke("changeTexture",tm);
		}
	}
	
	void removeEff(){
		init();
	}
	
}
