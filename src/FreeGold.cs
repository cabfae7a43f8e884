/*
 * Shows a panel offering 30 gold for each of two actions, each recorded as a PlayerPrefs flag set
 * to 1. init reads both flags to disable finished buttons, move the remaining one to x=144, and
 * hide the entry button once both are done. getFree1 and getFree2 set their flag, log an analytics
 * event, open a rating page, close the panel and save the new gold total.
 */
using UnityEngine;

public class FreeGold : MonoBehaviour {
	
	public UITexture freeGoldBtn;
	public UITexture brickDownBtn;
	public UITexture puzzleDownBtn;
	public GameObject getFreeGoldPanel;
	
	private int brickDown;
	private int puzzleDown;

	// Use this for initialization
	void Start () {				
		init();
		close();		
	}
	
	void init () {
		
		// GetInt returns 0 for a missing key, so on first run neither action counts as done.
		puzzleDown = PlayerPrefs.GetInt("DownBlock");
		brickDown = PlayerPrefs.GetInt("DownBricks");
		if (puzzleDown == 1 && brickDown == 1) {
			freeGoldBtn.enabled = false;
			freeGoldBtn.gameObject.SetActive(false);
		}
		else {
			if (puzzleDown == 1) {
				puzzleDownBtn.enabled = false;
				if (brickDown != 1) {
					brickDownBtn.transform.localPosition = new Vector3(144f, 0, 0);
				}
			}
			if (brickDown == 1) {
				brickDownBtn.enabled = false;	
				if (puzzleDown != 1) {
					puzzleDownBtn.transform.localPosition = new Vector3(144f, 0, 0);
				}
			}
		}
			
	}
	
	void getFree1 () {
					
		PlayerPrefs.SetInt("DownBlock", 1);
		puzzleDownBtn.enabled = false;
		puzzleDown = 1;
		Debug.Log(puzzleDown + "   " + brickDown);
		if (brickDown != 1) {
			brickDownBtn.transform.localPosition = new Vector3(144f, 0, 0);
		}
		else {
			freeGoldBtn.enabled = false;
			freeGoldBtn.gameObject.SetActive(false);
		}
		Vars.andoidManager.googleAnalytics.LogEvent("DownBlock", "click", "block", 1);	
		AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.block_pop");	
		close();
		// The total is written back at once so the added 30 survives a restart.
		Vars.myGold += 30;
		PlayerPrefs.SetInt("myGold", Vars.myGold);
			
	}
	
	void getFree2 () {		
		
		PlayerPrefs.SetInt("DownBricks", 1);
		brickDownBtn.enabled = false;
		brickDown = 1;
		Debug.Log(puzzleDown + "   " + brickDown);
		if (puzzleDown != 1) {
			puzzleDownBtn.transform.localPosition = new Vector3(144f, 0, 0);
		}
		else {
			freeGoldBtn.enabled = false;
			freeGoldBtn.gameObject.SetActive(false);
		}
		Vars.andoidManager.googleAnalytics.LogEvent("DownBricks", "click", "bricks", 1);
		AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.bb");		
		close();
		Vars.myGold += 30;
		PlayerPrefs.SetInt("myGold", Vars.myGold);				
	
	}
	
	void open () {
		
		// Re-reading the flags keeps the buttons in step with what was already claimed.
		init();
		
		getFreeGoldPanel.transform.localPosition = new Vector3(-121f, -159f, 0);
		
	}
	
	void close () {
		
		// At x=-3000 the panel is off screen but stays active, so open only has to move it back.
		getFreeGoldPanel.transform.localPosition = new Vector3(-3000f, -159f, 0);
		
	}
	
}
