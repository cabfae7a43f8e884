using UnityEngine;

public class TimeModeAni : MonoBehaviour {
	UISprite sprite;
	float t = 0.25f;
	private int imgNum = 1;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The timer freezes while paused.
		if(Vars.pause){
			return;
		}
		if (t > 0) {
			t -= Time.deltaTime;
			if (t <= 0) {
				t = 0.25f;
				changeImg();
			}
		}
	}
	
	/// <summary>
	/// Shows frames 2 to 5 at 0.25 s each, then frame 1, which is held 1.5 s.
	/// </summary>
	void changeImg(){
		imgNum++;
		if(imgNum == 6){
			imgNum = 1;
			t = 1.5f;
		}
		sprite.spriteName = "pet_18_"+imgNum;
	}
}
