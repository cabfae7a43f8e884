/*
 * A bug scales in; after 0.2 s it plays its sound and flaps between two frames every 0.1 s. After
 * 0.6 s it turns toward the fixed local target (220, 601) and moves there at 800 units per second.
 * On arrival it sends getBug to Controller and destroys itself.
 */
using UnityEngine;

public class ladyBugAni : MonoBehaviour {
	private float t = 0.1f;
	private int imgNum = 3;
	UISprite sprite;
	bool isView = false;
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite> ();
		GetComponent<TweenScale>().enabled = true;
		Invoke ("initMotion", 0.2f);
		Invoke ("init", 0.6f);
	}
	
	void initMotion(){
		if(Vars.sound == 1){
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_bug"));
			
		}
		isView = true;
	}
	
	void init(){
		Vector3 targetPos = new Vector3 (220,601,0);
		// Atan2 of the bug's position minus the target gives the angle from target to bug, and
		// adding 90 turns the sprite to face the target. Example: a bug at (220, 201) gives
		// Atan2(-400, 0) = -90, so the z rotation is 0.
		float theta = Mathf.Atan2(transform.localPosition.y - targetPos.y, transform.localPosition.x - targetPos.x) * Mathf.Rad2Deg;
		transform.localEulerAngles = new Vector3 (0, 0, theta+90);
		
		float dist = Vector3.Distance(transform.localPosition, targetPos);
		
		TweenPosition tween = gameObject.AddComponent<TweenPosition>();
		tween.from = transform.localPosition;
		tween.to = targetPos;
		// Duration scales with distance, so speed stays constant: 400 units takes 0.5 s.
		tween.duration = dist/800;
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "moveEnd";
		tween.enabled = true;
	}
	
	void moveEnd(){
		if(GameObject.Find("Controller")){
			GameObject.Find("Controller").SendMessage("getBug");
		}
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(!isView){
			return;
		}
		if (t > 0) {
			t -= Time.deltaTime;
			if (t <= 0) {
				t = 0.1f;
				if (imgNum == 4) {
					imgNum = 3;
					sprite.spriteName = "bug_2";
				} else {
					imgNum = 4;
					sprite.spriteName = "bug_4";
				}
			}
		}
	}
}
