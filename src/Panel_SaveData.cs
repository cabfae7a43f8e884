/*
 * Drives a backup panel through Vars.gpgManager. saveData and loadData dim and disable their
 * button, show a loading indicator and start a snapshot save or a saved-game load. saveEnd,
 * saveEndWithFail and loadDataCancel hide the indicator and re-enable the button. Only saveEnd
 * stores a timestamp under the PlayerPrefs key saveDate.
 */
using UnityEngine;
using System;

public class Panel_SaveData : MonoBehaviour {

	public UILabel date;
	public GameObject saveBtn;
	public GameObject loadBtn;
	
	public GameObject loading;
	
	string saveDate = string.Empty;

	void Start () {
		
		saveDate =PlayerPrefs.GetString("saveDate");
		
		loading.SetActive(false);
	}
	
	void Update(){
	

			// Overwrites the label every frame from Vars.lastSaveDate, so the text set by init and
			// saveEnd lasts only until the next frame.
			date.text = "Last backup : " + Vars.lastSaveDate;
		
	}

	void close(){
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
		gameObject.animation.Play("Panel_Down");
		
		// Hides the popup half a second after the Panel_Down animation starts; the method name
		// string must match closePanel.
		Invoke("closePanel",0.5f);
	}
	
	void closePanel(){
		Vars.UI.popupHide(gameObject,new Vector3(1000,-3000,0));
	}
	
	void init(){
		saveBtn.GetComponent<UISprite>().alpha = 1;
		saveBtn.GetComponent<UIButtonMessage>().enabled = true;
		loadBtn.GetComponent<UISprite>().alpha = 1;
		loadBtn.GetComponent<UIButtonMessage>().enabled = true;
		
		loading.SetActive(false);
		
		saveDate =PlayerPrefs.GetString("saveDate");
		
		date.text = "Last backup : " + saveDate;
	}
	
	void saveData(){
		loading.SetActive( true );
		saveBtn.GetComponent<UISprite>().alpha = 0.5f;
		saveBtn.GetComponent<UIButtonMessage>().enabled = false;
		
		Vars.gpgManager.CreateNewSnapshot();
	
	}
	
	void saveEnd(){
		// Month/day/year with a 24-hour clock, e.g. 03/07/2024 14:05:09.
		saveDate = DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
		
		PlayerPrefs.SetString("saveDate", saveDate);
		
	
		date.text = "Last backup : " + saveDate;
		
		loading.SetActive( false );
		saveBtn.GetComponent<UISprite>().alpha = 1;
		saveBtn.GetComponent<UIButtonMessage>().enabled = true;
	}
	
	void saveEndWithFail(){
		loading.SetActive( false );
		saveBtn.GetComponent<UISprite>().alpha = 1;
		saveBtn.GetComponent<UIButtonMessage>().enabled = true;
	}
	
	void loadData(){
	
		// Set before the load starts and cleared again by loadDataCancel.
		Vars.recoverData = true;
		
		loading.SetActive( true);
		loadBtn.GetComponent<UISprite>().alpha = 0.5f;
		
		loadBtn.GetComponent<UIButtonMessage>().enabled = false;
			
		Vars.gpgManager.LoadSavedGames();
	}
	
	void loadDataCancel(){
		
		Vars.recoverData = false;
		
		loading.SetActive( false);
		loadBtn.GetComponent<UISprite>().alpha = 1;
		
		loadBtn.GetComponent<UIButtonMessage>().enabled = true;
		
	}
}
