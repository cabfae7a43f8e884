using UnityEngine;

// 폭발 이펙트?
public class BoomEffect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// After 1.5 s this notifies BubbleManager and then destroys itself.
		Invoke("remove",1.5f);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void remove(){
		GameObject.Find("Controller").GetComponent<BubbleManager>().gameEnd_boomMotionEnd();
		Destroy(gameObject);
	}
}
