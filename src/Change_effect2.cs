using UnityEngine;

// 턴오버 발동
public class Change_effect2 : MonoBehaviour {
	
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
		sprite.enabled = true;
	}
	
	/// <summary>
	/// Frame 1 is shown at Start, then frames 2–5 every 0.1 s. The object is hidden, not destroyed,
	/// so init can replay it.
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
		sprite.enabled = false;
	}
}
