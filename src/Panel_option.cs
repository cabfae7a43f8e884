/*
 * Drives the settings popup. init sets the sound, music and notification buttons to on or off
 * sprites from the 1/0 flags in Vars and tints the test mode button. Each toggle method flips its
 * flag, swaps the sprite and saves the flag to PlayerPrefs. The help view is shown and hidden by
 * swapping the local positions of helpPanel and mainPanel. reset writes fresh progress values and
 * reloads the levelSelect scene, as testMode does after flipping Levels.testMode.
 */
using UnityEngine;

public class Panel_option : MonoBehaviour 
{
	public GameObject facebook;

	public GameObject btnObj;

	public UISprite soundBtn,bgmBtn,notifyBtn;

	public GameObject helpPanel,mainPanel;

	/// <summary>
	/// Order is fixed by setString: 0 title, 1 sound, 2 music, 3 notification, 4 synopsis, 5 and 7
	/// help, 6 tutorial; at least eight entries are needed.
	/// </summary>
	public UILabel[] labels;
	public UILabel version;

	public UISprite testModeBtn;

	void setString()
	{
		if(Vars.andoidManager!=null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang["setting"];
		labels[1].text = Ranguage.rang["sound"];
		labels[2].text = Ranguage.rang["music"];
		labels[3].text = Ranguage.rang["notification"];
		labels[4].text = Ranguage.rang["synopsis"];
		labels[5].text = Ranguage.rang["help"];

		labels[6].text = Ranguage.rang["tutorial"];

		labels[7].text = Ranguage.rang["help"];
	}

	// Use this for initialization
	void Start () 
	{
		version.text = Vars.version;
		helpPanel.SetActive(false);
		setString();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void init()
	{
		// Full white marks test mode on and half grey marks it off; testMode uses the same two
		// colors.
		if(Levels.testMode)
		{
			testModeBtn.color = new Color(1,1,1);
		}
		else
		{
			testModeBtn.color = new Color(0.5f,0.5f,0.5f);
		}


		if(Vars.sound==1)
		{
			soundBtn.spriteName = "but_on";
		}
		else
		{
			soundBtn.spriteName = "but_off";
		}
		
		if(Vars.bgm==1)
		{
			bgmBtn.spriteName = "but_on";
		}
		else
		{
			bgmBtn.spriteName = "but_off";
		}
		
		if(Vars.notify==1)	
		{
			notifyBtn.spriteName = "but_on";
		}
		else
		{
			notifyBtn.spriteName = "but_off";
		}

		// Opening always starts on the main view, even if help was left open.
		close_help();


	}

	void setSound()
	{


		// Any value other than 1 counts as off, so after a toggle the flag is always exactly 0 or
		// 1.
		if(Vars.sound==1)
		{
			Vars.sound=0;
			soundBtn.spriteName = "but_off";
		}
		else
		{
			Vars.sound=1;
			soundBtn.spriteName = "but_on";
		}
		
		PlayerPrefs.SetInt("sound",Vars.sound);


		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}

	void setBgm()
	{

		
		// Besides saving the flag, the music toggle pauses or unpauses the AudioManager music at
		// once.
		if(Vars.bgm==1)
		{
			Vars.bgm=0;
			bgmBtn.spriteName = "but_off";
			Singleton<AudioManager>.Instance.PauseMusic();
			
		}
		else
		{
			Vars.bgm=1;
			bgmBtn.spriteName = "but_on";
			Singleton<AudioManager>.Instance.UnpauseMusic();
		}
		
		PlayerPrefs.SetInt("bgm",Vars.bgm);


		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}

	void setNotify()
	{

		
		if(Vars.notify==1)
		{
			Vars.notify=0;
			notifyBtn.spriteName = "but_off";
			
		}
		else
		{
			Vars.notify=1;
			notifyBtn.spriteName = "but_on";
			
		}
		
		PlayerPrefs.SetInt("notify",Vars.notify);


		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}

	void synopsis()
	{

		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);

		// Panel_synop is looked up by name in the scene, moved to the centre and given its synop
		// animation; the lookup returns null if no such object exists.
		GameObject.Find("Panel_synop").transform.localPosition = new Vector3(0,0,0);
		GameObject.Find("Panel_synop").animation.Play("synop");
			
	}

	void help()
	{
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		view_help();
	}

	void close()
	{

		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		
		gameObject.animation.Play("Panel_Down");
		Invoke("closePanel",0.5f);
	}

	void closePanel()
	{
		Vars.UI.popupHide(gameObject,new Vector3(1000,-1500,0));
	}

	void view_help()
	{
		// Help is activated and centred while the main view moves to x 1000; close_help reverses
		// both and deactivates help last.
		helpPanel.SetActive(true);
		helpPanel.transform.localPosition = new Vector3(0,0,0);
		mainPanel.transform.localPosition = new Vector3(1000,0,0);
		
	}

	
	void close_help()
	{
		helpPanel.transform.localPosition = new Vector3(1000,0,0);
		mainPanel.transform.localPosition = new Vector3(0,0,0);
		helpPanel.SetActive(false);
	}

	void tutorial()
	{
		Application.LoadLevel("TutorialScene");
	}

	/// <summary>
	/// Hearts go back to 5 of 5, keys, gold and items to 0, cat level to 1, share items to 1 with
	/// all times 0, and most values are saved under the same name as their Vars field.
	/// </summary>
	void reset()
	{
		

		Vars.myGold = 0;
		Vars.myHeart = 5;
		Vars.maxHeart = 5;
		Vars.lastHeartChargeTime = 0;
		Vars.myItem_0 = 0;
		Vars.myItem_1 = 0;
		Vars.myItem_2 = 0;
		Vars.myItem_3 = 0;
		Vars.clearLevel = 0;
		Vars.skull = 0;
		Vars.clearLevel = 0;
		Vars.dailyEvent = 0;
		Vars.catLevel=1;
		Vars.key=0;
		Vars.checkedStar =0;


		Vars.shareItemNum=1;
		Vars.shareItem_1_time=0;
		Vars.shareItem_2_time=0;
		Vars.shareItem_3_time=0;
		Vars.shareItem_4_time=0;
		Vars.shareItem_5_time=0;

		PlayerPrefs.SetInt("shareItemNum",Vars.shareItemNum);
		PlayerPrefs.SetInt("shareItem_1_time",Vars.shareItem_1_time);
		PlayerPrefs.SetInt("shareItem_2_time",Vars.shareItem_2_time);
		PlayerPrefs.SetInt("shareItem_3_time",Vars.shareItem_3_time);
		PlayerPrefs.SetInt("shareItem_4_time",Vars.shareItem_4_time);
		PlayerPrefs.SetInt("shareItem_5_time",Vars.shareItem_5_time);

		PlayerPrefs.SetInt("key",Vars.key);

		PlayerPrefs.SetInt("myGold",Vars.myGold);
		PlayerPrefs.SetInt("myHeart",Vars.myHeart);
		PlayerPrefs.SetInt("maxHeart",Vars.maxHeart);
		PlayerPrefs.SetInt("lastHeartChargeTime",Vars.lastHeartChargeTime);
		PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
		PlayerPrefs.SetInt("myItem_1",Vars.myItem_1);
		PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);
		PlayerPrefs.SetInt("myItem_3",Vars.myItem_3);
		PlayerPrefs.SetInt("clearLevel",Vars.clearLevel);
		PlayerPrefs.SetInt("skull",Vars.skull);
		PlayerPrefs.SetInt("clearLevel",Vars.clearLevel);
		PlayerPrefs.SetInt("dailyEvent",Vars.dailyEvent);
		PlayerPrefs.SetInt("catLevel",Vars.catLevel);
		PlayerPrefs.SetInt("checkedStar",Vars.checkedStar);
		// Writes one "0," per entry of Vars.getStars, so an array of three gives "0,0,0," with a
		// trailing comma.
		string emptyStars = string.Empty;
		for(int i=0;i<Vars.getStars.Length;i++)
		{
			emptyStars +="0,";
		}
		PlayerPrefs.SetString("getStar",emptyStars);

		// These two are saved with their current values in Vars; this method does not change them.
		PlayerPrefs.SetInt("removeBubble",Vars.removeBubble);
		PlayerPrefs.SetInt("totalRemoveBubble",Vars.totalRemoveBubble);


		Vars.achievementComplete = string.Empty;
		PlayerPrefs.SetString("achievementComplete",Vars.achievementComplete);

		// Online achievements and ranking are reset only when Vars.gpgManager is set.
		if(Vars.gpgManager!=null)
			Vars.gpgManager.ResetAllAchievements();
		if(Vars.gpgManager!=null)
		Vars.gpgManager.resetRanking();

		Application.LoadLevel("levelSelect");
	}

	void facebookLogout()
	{
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
	}

	/// <summary>
	/// Both branches reload levelSelect; Levels.testMode is static, so the reloaded scene reads the
	/// new value.
	/// </summary>
	void testMode(GameObject obj)
	{
		if(Levels.testMode)
		{
			Levels.testMode =false;
			testModeBtn.color = new Color(0.5f,0.5f,0.5f);
			Application.LoadLevel("levelSelect");
		}
		else
		{
			Levels.testMode =true;
			testModeBtn.color = new Color(1,1,1);
			Application.LoadLevel("levelSelect");
		}

		Debug.Log(Levels.testMode.ToString());

	}


}
