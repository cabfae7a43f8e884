/*
 * Scales the object so its bounds width matches XMaxSize percent of screen width, on Awake and
 * optionally on every physics step.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {
	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;

	public float XMaxSize = 10;

	void Awake () {
		Calculate();
	}
	
	void FixedUpdate () {
		if(!calulateStartOnly) Calculate();
	}

	public void Calculate(){
		Rect objectR = PreviewScreenUtil.getObjectBounds(gameObject);

		// A 1000-wide screen with XMaxSize 10 gives 100, so a 200-wide object is scaled by half.
		float calcMax = (((Screen.width/100f)*XMaxSize));

		if(objectR.width < calcMax && scaleDownOnly) return;

		float scaleModif = calcMax / objectR.width;
				
		transform.localScale = transform.localScale * scaleModif;
	}
}
