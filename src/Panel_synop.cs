using UnityEngine;
using LitJson;

/// <summary>
/// Story panel. It is dismissed by parking it off-screen rather than deactivating it.
/// </summary>
public class Panel_synop : MonoBehaviour {
	public GameObject exitBtn;
	// Use this for initialization
	void Start () {
		// Scales the exit button's x by the screen-width factor so it stays at the screen edge on
		// wider displays.
		exitBtn.transform.localPosition = new Vector3(exitBtn.transform.localPosition.x*Vars.screenWid, exitBtn.transform.localPosition.y, 0);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void closePanel(){
		animation.Stop ();
		gameObject.transform.localPosition = new Vector3(5000, 5000, 0);
	}
}
