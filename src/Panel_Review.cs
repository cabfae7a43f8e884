using UnityEngine;

public class Panel_Review : MonoBehaviour {
	public UILabel[]	labels;
	
	void setString(){
		if(Vars.andoidManager!=null){
			Vars.andoidManager.changeFont(labels);
		}
		
		labels[0].text	= Ranguage.rang["review1"];		// Do you want to write
		labels[1].text	= Ranguage.rang["review2"];		// play review?
		labels[2].text	= Ranguage.rang["confirmok"];	// OK
	}
	
	// Use this for initialization
	void Start () {
		setString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void close(){
		Application.LoadLevel("levelSelect");
	}
	
	void writeReview(){
		// Stored in PlayerPrefs so the choice persists across sessions.
		Vars.isReview = 1;
		PlayerPrefs.SetInt("isReview",Vars.isReview);
		// LoadLevel takes effect at the end of the frame, so the rating page still opens from this
		// call.
		Application.LoadLevel("levelSelect");
		AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.bubble_pop");
	}
}
