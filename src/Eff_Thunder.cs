using UnityEngine;

// 턴오버 발동
public class Eff_Thunder : MonoBehaviour {

	int changeCount;
	UISprite sprite;
	int imgNum = 1;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		sprite.spriteName = "eff_bubble_item_"+imgNum;
		Invoke("changeImg",0.1f);
	}
	
	void changeImg(){
		imgNum++;
		changeCount ++;
		// Frames 1–4 loop every 0.1 s, and the object is destroyed after 10 steps (about 1 s).
		if(changeCount==10){
			Destroy(this.gameObject);
		}else{
			if(imgNum==5) imgNum = 1;
			sprite.spriteName = "eff_bubble_item_"+imgNum;
			Invoke("changeImg",0.1f);
		}
		
	}

	// Update is called once per frame
	void Update () {
	}
}
