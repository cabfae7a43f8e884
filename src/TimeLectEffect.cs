using UnityEngine;

public class TimeLectEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Shows sprite "&lt;num&gt;s", plays the clip, and destroys itself after 1.8 seconds.
	/// </summary>
	public void init(int num){
		GetComponent<UISprite> ().spriteName = num+"s";
		animation.Play("TIME_LEFT_ANIM");
		Invoke("remove", 1.8f);
	}
	
	void remove(){
		Destroy(gameObject);
	}
}
