/*
 * Shows an exit dialog that scales itself on wide screens, localizes its three labels, and offers
 * a one-time button that awards gold and opens a rating page. Start hides that button if the
 * stored flag is set and moves it. The button handlers save the flag and gold, quit the app after
 * messaging a manager object, or ask the menu or title object to close the panel.
 */
using UnityEngine;

public class Panel_quit : MonoBehaviour {
	public UILabel[] labels;
	public GameObject brickDownBtn;
	
	void Awake(){
		float baseRatio=1.6666666f;
		float myRatio=(float)Screen.height/(float)Screen.width;
		Debug.Log(baseRatio+"   "+myRatio);
		// Only screens wider than the base height-to-width ratio are enlarged; for example, a
		// ratio of 1.5 gives a scale of about 1.11 on x and y.
		if(myRatio<baseRatio){
			float scaleVal=baseRatio/myRatio;
			transform.localScale=new Vector3(scaleVal, scaleVal, 1);
		}
	}
	
	void setString(){
		if(Vars.andoidManager!=null){
			Vars.andoidManager.changeFont(labels);
		}

		labels[0].text=Ranguage.rang["exitgame"];
		labels[1].text=Ranguage.rang["exityes"];
		labels[2].text=Ranguage.rang["exitno"];
	}
	
	void Start () {
		int downBlock=PlayerPrefs.GetInt("DownBlock");
		if(downBlock>0){
			brickDownBtn.SetActive(false);
		}
		// The button's y is divided by Vars.screenWid, then clamped so it is never lower than
		// -640.
		float screenRatio=1f/Vars.screenWid;
		brickDownBtn.transform.localPosition=new Vector3(0, brickDownBtn.transform.localPosition.y*screenRatio, 0);
		if(brickDownBtn.transform.localPosition.y<-640){
			brickDownBtn.transform.localPosition=new Vector3(0, -640, 0);
		}
		
		if (GameObject.Find("Title")) {
			// The labels are filled one second later, and only when a Title object exists.
			Invoke("setString", 1);
		}
	}
	
	void checkFreeGold(){
		setString();
		int downBlock=PlayerPrefs.GetInt("DownBlock");
		if(downBlock>0){
			brickDownBtn.SetActive(false);
		}
	}
	
	void moreGames(){
		Vars.gpgManager.openMoreGames();
	}

	void Update () {
	}
	
	void openBrickPage(){
		// The flag is saved first so Start and checkFreeGold hide the button from then on, and the
		// 30 gold is saved at once.
		PlayerPrefs.SetInt("DownBlock", 1);
        Vars.myGold+=30;
		PlayerPrefs.SetInt("myGold", Vars.myGold);
		brickDownBtn.SetActive(false);
		Vars.andoidManager.googleAnalytics.LogEvent("DownBlock", "click", "block", 1);
		
		AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.puzzlegame");
	}
	
	void exitGame(){
		// SendMessage runs before Application.Quit, so the receiver handles it before the app
		// closes.
		GameObject.Find("AndroidManager").SendMessage("sendAlarm");
        Application.Quit();
    }
	
	void closeExitPanel(){
		// The menu and title objects are each checked on their own, so whichever of them exist
		// receive the message.
		if(GameObject.Find("MenuManager")){
			GameObject.Find("MenuManager").SendMessage("closeExitPanel");
		}
        if(GameObject.Find("Title")){
            GameObject.Find("Title").SendMessage("closeExitPanel");
        }
	}
}
