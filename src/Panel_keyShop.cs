/*
 * Runs a shop where spending a key on one of three buttons draws a random item. buyItem takes a
 * key, plays the effects and passes to getRandomItem. getRandomItem rolls the prize, saves its
 * counter and locks all three buttons; one second later reselect slides the prize over and raises
 * the result panel, and reselectMoveEnd then shows its button. set either closes the shop when
 * keys run out or unlocks the buttons and restores the sprite picked last, found through
 * selectItemName. Vars.key is written to PlayerPrefs under "key" after each spend.
 */
using UnityEngine;

public class Panel_keyShop : MonoBehaviour 
{
	public UILabel keyCount;
	public UISprite btn_1,btn_2,btn_3;
	public UISprite getItem;

	public GameObject exitBtn;

	public GameObject eff_1,eff_2,eff_3,eff_4;
	public UITexture eff;
	public GameObject keyCountObj;

	public GameObject resultPanel,reselectBtn;

	public UILabel[] labels;

	float t=0;

	/// <summary>
	/// Name of the button object bought from last, such as "btn_2"; set compares it to pick which
	/// sprite to re-enable.
	/// </summary>
	string selectItemName = string.Empty;

	void setString()
	{
		if(Vars.andoidManager!=null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		labels[0].text = Ranguage.rang["oneMore"];
		
	}

	// Use this for initialization
	void Start () 
	{
		// Scales the exit button's x by Vars.screenWid, so x 300 with screenWid 1.2 lands at 360;
		// y is kept and z set to 0.
		exitBtn.transform.localPosition = new Vector3(exitBtn.transform.localPosition.x*Vars.screenWid,exitBtn.transform.localPosition.y,0);
		setString();

		Vars.key = PlayerPrefs.GetInt("key");

		keyCount.text = "x "+Vars.key.ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(t>0)
		{
		}
	

	}

	/// <summary>
	/// Returns the panel to its opening state: prize hidden, result panel parked at x -1200,
	/// effects off, every button sprite and click enabled, and the label reset.
	/// </summary>
	void init()
	{
		getItem.gameObject.SetActive(false);
		labels[0].text = Ranguage.rang["oneMore"];
		resultPanel.transform.localPosition = new Vector3(-1200,0,0);
		resultPanel.SetActive(true);


		eff.enabled = false;
		btn_1.enabled = true;
		btn_2.enabled = true;
		btn_3.enabled = true;

		btn_1.GetComponent<UIButtonMessage>().enabled=true;
		btn_2.GetComponent<UIButtonMessage>().enabled=true;
		btn_3.GetComponent<UIButtonMessage>().enabled=true;

		keyCount.text = "x "+Vars.key.ToString();
		eff_1.SetActive(false);
		eff_2.SetActive(false);
		eff_3.SetActive(false);
		eff_4.SetActive(false);

		 getItem.transform.localPosition = new Vector3(1000,50,0);


	}


	/// <summary>
	/// obj is the pressed button; its local position places the effects and prize, and its name is
	/// handed on for set.
	/// </summary>
	void buyItem(GameObject obj)
	{
		// With no keys nothing is spent or rolled; only the notEnoughKey animation plays on the
		// counter.
		if(Vars.key>0)
		{
			Vars.key--;
			PlayerPrefs.SetInt("key",Vars.key);
			keyCount.text = "x "+Vars.key.ToString();

			eff.enabled = true;
			eff.transform.localPosition = obj.transform.localPosition+new Vector3(0,50,0);
			eff.SendMessage("init");

			eff_1.SetActive(true);
			eff_1.animation.Play("KeyShopEff_1");
			eff_2.SetActive(true);
			eff_2.animation.Play("KeyShopEff_2");
			eff_3.SetActive(true);
			eff_3.animation.Play("KeyShopEff_3");
			eff_4.SetActive(true);
			eff_4.animation.Play("KeyShopEff_4");


			getRandomItem(obj.transform.localPosition,obj.name);

			// Hides the chosen button's sprite; set restores it through reset1, reset2 or reset3.
			obj.GetComponent<UISprite>().enabled = false;

			if(Vars.gpgManager!=null)
				Vars.gpgManager.unlockAchievmnet(18,1);
			if(Vars.gpgManager!=null)
				Vars.gpgManager.unlockAchievmnet(19,1);
		}
		else
		{
			keyCountObj.animation.Play("notEnoughKey");
		}

	}

	void getRandomItem(Vector3 pos,string objName)
	{
		getItem.gameObject.SetActive(true);


			if(Vars.sound==1)
			{
				Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_pong"));
			}
	

		getItem.transform.localPosition = pos+new Vector3(0,50,0);
	
	
		// The integer overload excludes the upper bound, so the roll is 0 to 99 and each band
		// holds as many values as its percentage: 97-99 is 3, 51-75 is 25, 0-50 is 51.
		int randomType = Random.Range(0,100);

	
		// Bands are tested from the top down, so a roll of 93 fails >96 and >94 and lands in the
		// >90 band.
		if(randomType>96)//3%
		{
			getItem.spriteName = "bubble_item_2";
			Vars.myItem_2++;
			PlayerPrefs.SetInt("myItem_2",Vars.myItem_2);
		}
		else if(randomType>94)//2%
		{
			getItem.spriteName = "bubble_item_1";
			Vars.myItem_3++;
			PlayerPrefs.SetInt("myItem_3",Vars.myItem_3);

		}
		else if(randomType>90)//4%
		{
			getItem.spriteName = "bubble_item_4";
			Vars.myItem_1++;
			PlayerPrefs.SetInt("myItem_1",Vars.myItem_1);
		}
		else if(randomType>80)//10%
		{

			getItem.spriteName = "bubble_item_3";
			Vars.myItem_0++;
			PlayerPrefs.SetInt("myItem_0",Vars.myItem_0);
		
		}
		else if(randomType>75)//5%
		{
			getItem.spriteName = "bubble_item_gold";
			Vars.myGold++;
			PlayerPrefs.SetInt("myGold",Vars.myGold);
		}
		else if(randomType>50)//25%
		{
			getItem.spriteName = "bubble_item_gold";
			Vars.UI.setGold(1);
		}
		else//51%
		{
			getItem.spriteName = "bubble_item_heart";
			Vars.UI.setHeart(1);

		}

		getItem.animation.Play("keyShopItem");
		t = 2;
		selectItemName = objName;



		// The one-second delay lets keyShopItem play before reselect moves the prize.
		Invoke("reselect",1);

		// Clicks stay off on all three buttons until set or init enables them, so no second key
		// can be spent while a prize is shown.
		btn_1.GetComponent<UIButtonMessage>().enabled=false;
		btn_2.GetComponent<UIButtonMessage>().enabled=false;
		btn_3.GetComponent<UIButtonMessage>().enabled=false;
	}

	void reselect()
	{
		// Drops the tween left by an earlier draw before adding a fresh one that starts from the
		// prize's current spot.
		Destroy(getItem.gameObject.GetComponent<TweenPosition>());

		TweenPosition tween = getItem.gameObject.AddComponent<TweenPosition>();
		tween.from =  getItem.transform.localPosition;
		tween.to = new Vector3(0,101,0);
		tween.duration = 0.5f;
		tween.eventReceiver = gameObject;
		// reselectMoveEnd runs on this object when the 0.5 second slide ends; the reselect button
		// stays hidden until then.
		tween.callWhenFinished =("reselectMoveEnd");
		tween.enabled = true;
		
		reselectBtn.SetActive(false);

		resultPanel.transform.localPosition = new Vector3(0,0,0);
	}

	void reselectMoveEnd()
	{
		reselectBtn.SetActive(true);

		// After the last key the label becomes confirmok, and set will close the shop instead of
		// starting another round.
		if(Vars.key==0)
		{
			labels[0].text = Ranguage.rang["confirmok"];
		}


	}


	void set()
	{
		if(Vars.sound==1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}

		if(Vars.key==0)
		{
			close();
			return;
		}

		btn_1.GetComponent<UIButtonMessage>().enabled=true;
		btn_2.GetComponent<UIButtonMessage>().enabled=true;
		btn_3.GetComponent<UIButtonMessage>().enabled=true;
		resultPanel.transform.localPosition = new Vector3(-1000,0,0);
		getItem.transform.localPosition = new Vector3(-505,-183,0);

		// Only the bought-from button's sprite needs restoring; it comes back 0.1 seconds after
		// the panel and prize are moved off.
		if(selectItemName=="btn_1")
		{

			Invoke("reset1",0.1f);
		}
		else if(selectItemName=="btn_2")
		{
			Invoke("reset2",0.1f);
		}
		else if(selectItemName=="btn_3")
		{
			Invoke("reset3",0.1f);
		}
	}

	void reset1()
	{
		btn_1.enabled = true;
	}
	void reset2()
	{
		btn_2.enabled = true;
	}
	void reset3()
	{
		btn_3.enabled = true;
	}


	void close()
	{

		getItem.gameObject.SetActive(false);
		resultPanel.SetActive(false);
		
		gameObject.animation.Play("Panel_Down");
		Invoke("closePanel",0.5f);



		
		if(Vars.sound==1)
		{
			Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"),0.3f);
		}
	}

	/// <summary>
	/// Re-enables all three sprites so the next opening shows every button, then hides the popup
	/// and asks MenuManager to run checkRetry.
	/// </summary>
	void closePanel()
	{
		btn_1.enabled = true;
		btn_2.enabled = true;
		btn_3.enabled = true;

		Vars.UI.popupHide(gameObject,new Vector3(-2000,1500,0));
		GameObject.Find("MenuManager").SendMessage("checkRetry");

	}
}
