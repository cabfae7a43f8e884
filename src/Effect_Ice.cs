using UnityEngine;

// 턴오버 발동
public class Effect_Ice : MonoBehaviour {
	
	UISprite sprite;
	
	int textureNum = 1;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		sprite.spriteName = "Effect_Ice_1";
		init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void init(){
		textureNum = 1;
		Invoke("changeTexture",0.1f);
	}
	
	/// <summary>
	/// Frames 1–5 play about 0.1 s apart, then the object is destroyed.
	/// </summary>
	void changeTexture(){
		textureNum ++;
		if(textureNum>=6){
			removeEff();
		}else{
			sprite.spriteName = "Effect_Ice_"+textureNum;
			Invoke("changeTexture",0.1f);
		}
	}
	
	void removeEff(){
		Destroy(this.gameObject);
	}
}
