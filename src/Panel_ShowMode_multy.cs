/*
 * Centers the panel when it is shown, then, two seconds after init, clears the global pause and
 * moves the panel off-screen.
 */
using UnityEngine;

public class Panel_ShowMode_multy : MonoBehaviour {

	void Start () {
		
		transform.localPosition = new Vector3(0,0,0);
	}
	
	void init () {
		transform.localPosition = new Vector3(0,0,0);
		Invoke("remove", 2);
	}
	
	void remove () {
		Vars.pause = false;
		transform.localPosition = new Vector3(0,3000,0);
	}
	
}
