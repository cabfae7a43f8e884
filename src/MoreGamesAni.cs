/*
 * Animates a button sprite through the frames but_more_1 to but_more_8 in a loop. The first and
 * last frames hold for 1 s each and the six between change every 0.1 s; each method schedules the
 * next by name with Invoke.
 */
using UnityEngine;


// 리뷰에서 더 게임 나오
public class MoreGamesAni : MonoBehaviour {

	UISprite sprite;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		ani_1();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ani_1(){
		sprite.spriteName = "but_more_1";
		Invoke("ani_2",1);
	}
	
	void ani_2(){
		sprite.spriteName = "but_more_2";
		Invoke("ani_3",0.1f);
	}
	
	void ani_3(){
		sprite.spriteName = "but_more_3";
		Invoke("ani_4",0.1f);
	}
	
	void ani_4(){
		sprite.spriteName = "but_more_4";
		Invoke("ani_5",0.1f);
	}
	
	void ani_5(){
		sprite.spriteName = "but_more_5";
		Invoke("ani_6",0.1f);
	}
	
	void ani_6(){
		sprite.spriteName = "but_more_6";
		Invoke("ani_7",0.1f);
	}
	
	void ani_7(){
		sprite.spriteName = "but_more_7";
		Invoke("ani_8",0.1f);
	}
	
	void ani_8(){
		sprite.spriteName = "but_more_8";
		Invoke("ani_1",1);
	}
}
