/*
 * Random blink loop. The eyes stay open 5 to 9 whole seconds, since integer Random.Range excludes
 * its maximum. They then close for 0.2 s, with a 1 in 2 chance of a second blink. lose cancels
 * every pending Invoke, which stops blinking, and idle starts the loop again.
 */
using UnityEngine;

public class char_Animation : MonoBehaviour {
	public SpriteRenderer eye;
	public SpriteRenderer loseFace;
	public Animator ani;
	// Use this for initialization
	void Start () {
		openEye ();
		eye.enabled = false;
		loseFace.enabled = false;
	}
	
	void openEye(){
		eye.enabled = false;
		Invoke ("closeEye", Random.Range (5, 10));
	}
	
	void openEyeMore(){
		eye.enabled = false;
		Invoke ("closeEyeMore", 0.2f);
	}
	
	void closeEye(){
		eye.enabled = true;
		int value = Random.Range (0, 2);
		if (value == 1) {
			Invoke ("openEyeMore", 0.2f);
		} else {
			Invoke ("openEye", 0.2f);
		}
	}
	
	void closeEyeMore(){
		eye.enabled = true;
		Invoke ("openEye", 0.2f);
	}
	
	void lose(){
		eye.enabled = false;
		loseFace.enabled = true;
		CancelInvoke ();
		ani.SetBool ("lose", true);
	}
	
	void idle(){
		openEye ();
		loseFace.enabled = false;
		ani.SetBool ("lose", false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
