/*
 * Short-lived rising particle with random values. Scale is 0.3 + n/15 for n from 1 to 8, about
 * 0.37 to 0.83. Lifetime is 4.5 - n/8 for n from 1 to 31, 0.625 to 4.375 s. The cap maxY is 3 +
 * n/8 for n from 1 to 15. Each frame the scale shrinks by 0.005 and the rise step grows by 0.2,
 * not scaled by frame time.
 */
using UnityEngine;

public class particleScript : MonoBehaviour {
	float maxY = 3;
	float addY = 0.2f;
	float ay = 0;
	float s = 0;
	float t = 0;
	UISprite sprite;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		
		int num = Random.Range(1, 101);
		ay = 0;
		
		num = Random.Range(1, 9);
		s = 0.3f + num/15f;
		transform.localScale = new Vector3(s, s, 1);
		
		num = Random.Range (1, 32);
		
		t = 4.5f - num/8f;
		
		num = Random.Range(1, 16);
		maxY = 3f + num/8f;
	}
	
	// Update is called once per frame
	void Update () {
		if(t > 0){
			t -= Time.deltaTime;
		}else{
			Destroy(gameObject);
			return;
		}
		transform.localPosition += new Vector3 (0, ay, 0);
		
		if(s > 0){
			s-=0.005f;
			transform.localScale = new Vector3(s, s, 1);
		}
		
		ay += addY;
		// Once the step reaches 3, it jumps to maxY, between 3.125 and 4.875, and stays there.
		if(ay >= 3){
			ay = maxY;
		}
	}
	
	void remove(){
		Destroy(gameObject);
	}
}
