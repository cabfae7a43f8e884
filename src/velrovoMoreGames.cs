/*
 * While aniStart is set, cycles the sprite through button_more00 to button_more09 every 0.2 s.
 * Frame 09 is held for 1.15 s, because the long delay is set as aniNum moves from 8 to 9. stopAni
 * resets the counter to 0 but leaves the current sprite showing.
 */
using UnityEngine;

public class velrovoMoreGames : MonoBehaviour {
	float frameTime = 0.2f;
	bool aniStart;
	int aniNum;

	// Use this for initialization
	void Start () {
		aniStart = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(aniStart){
			frameTime -= Time.deltaTime;
			if(frameTime <= 0){
				frameTime = 0.2f;
				if(aniNum == 8){
					frameTime = 1.15f;
				}
				aniNum ++;
				if(aniNum == 10){
					aniNum = 0;
				}
				GetComponent<UISprite>().spriteName = "button_more0"+aniNum;
			}
		}
	}
	
	void startAni(){
		aniStart = true;
	}
	
	void stopAni(){
		aniNum = 0;
		aniStart = false;
	}
}
