using UnityEngine;

public class velrovoMoreGames : MonoBehaviour {
	float t = 0.2f;
	bool aniStart;
	int aniNum;

	// Use this for initialization
	void Start () {
		aniStart = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(aniStart){
			t -= Time.deltaTime;
			if(t <= 0){
				t = 0.2f;
				// Frames 00 to 09 change every 0.2 s, but frame 09 is held 1.15 s.
				if(aniNum == 8){
					t = 1.15f;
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
	
	/// <summary>
	/// Resets the counter but leaves the current sprite shown.
	/// </summary>
	void stopAni(){
		aniNum = 0;
		aniStart = false;
	}
}
