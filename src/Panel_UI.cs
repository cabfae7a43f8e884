/*
 * Keeps the top HUD labels for gold, hearts, skulls and the heart timer in step with the shared
 * Vars values each frame, and runs the gold, heart, not-enough-gold and purchase-result popups.
 * Start registers this instance in Vars.UI, fills localized label text and parks every popup at
 * its own distant local position. A popup is shown by popupShow, which moves it to the origin and
 * plays Panel_Up; it is closed by playing Panel_Down and calling a hide method 0.5 seconds later
 * that moves it back. A gold purchase begins in buyGold, which stores the pack index, and ends in
 * BuyComplete, BuyFailed or BuyEnd. Heart regeneration is tracked as a start time in whole
 * seconds, persisted with PlayerPrefs, where 0 means no timer is running.
 */
using UnityEngine;

public class Panel_UI : MonoBehaviour {
    public GameObject topPanel;
    public GameObject goldPanel;
    public GameObject heartPanel;
    public GameObject notEnoughGoldPanel;
    public GameObject buyCompletePanel;
    public GameObject buyingePanel;
    public UILabel gold;
    public UILabel heart;
    public UILabel skull;
    public UILabel heartTime;
    
    public GameObject popup_bg;
    public GameObject heartBtn;
    public GameObject goldBtn;
    public UILabel[] gold_labels;
    public UILabel[] complete_labels;
    public UILabel[] notEnough_labels;
    /// <summary>
    /// Pack index 1 to 6 stored by buyGold and read later by BuyComplete, so it must survive until
    /// the billing result comes back.
    /// </summary>
    int buyItemNum;
    
    /// <summary>
    /// True while a popup is open; popupShow, buySkull and buyItem set it, and popupHide, reset and
    /// allPopUpHide clear it.
    /// </summary>
    public bool isPopup=false;

    public UILabel label;
    /// <summary>
    /// Cleared by hideTop; nothing in this class sets it back, so after that Update no longer
    /// refreshes the labels.
    /// </summary>
    private bool isUpdate = true;
    
    
	/// <summary>
	/// Index 0 is the title and indices 1 to 6 are the six pack buttons in buyGold's order. They
	/// get the generic localized text here, and setGoldStringLocal later replaces it with store
	/// prices.
	/// </summary>
	void setGoldString(){
		if(Vars.andoidManager != null){
			Vars.andoidManager.changeFont(gold_labels);
		}
		gold_labels[0].text = Ranguage.rang["buygold"];
    	gold_labels[1].text = Ranguage.rang["buy"];
    	gold_labels[2].text = Ranguage.rang["buy"];
    	gold_labels[3].text = Ranguage.rang["buy"];
    	gold_labels[4].text = Ranguage.rang["buy"];
    	gold_labels[5].text = Ranguage.rang["buy"];
    	gold_labels[6].text = Ranguage.rang["buy"];
	}
	
	/// <summary>
	/// A pack's label is overwritten only when the store inventory returns details for that product
	/// ID, so a pack without details keeps the localized text set in setGoldString.
	/// </summary>
	void setGoldStringLocal(){
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_22") != null){
			gold_labels[1].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_22").price;
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_65") != null){
			gold_labels[2].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_65").price;
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_150") != null){
			gold_labels[3].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_150").price;
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_500") != null){
			gold_labels[4].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_500").price;
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_1000") != null){
			gold_labels[5].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_1000").price;
		}
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_1800") != null){
			gold_labels[6].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("gold_1800").price;
		}
	}
	
	void setCompleteString(){
		if(Vars.andoidManager != null){
			Vars.andoidManager.changeFont(complete_labels);
		}
		complete_labels[0].text = Ranguage.rang["buycomplete"];
    	complete_labels[1].text = Ranguage.rang["confirmok"];
	}
	void setnotEnoughString(){
		if(Vars.andoidManager != null){
			Vars.andoidManager.changeFont(notEnough_labels);
		}
		notEnough_labels[0].text = Ranguage.rang["notEnough"];
    	notEnough_labels[1].text = Ranguage.rang["notScript"];
		notEnough_labels[2].text = Ranguage.rang["notbuygold"];
	}
	/// <summary>
	/// Scales the button positions, localizes the three label groups and registers in Vars.UI
	/// before parking the popups, so other scripts can reach this instance once it has started.
	/// </summary>
	void Start () {
        // Only x is scaled by Vars.screenWid; y is kept and z is forced to 0.
        heartBtn.transform.localPosition = new Vector3(heartBtn.transform.localPosition.x*Vars.screenWid,heartBtn.transform.localPosition.y,0);
        goldBtn.transform.localPosition = new Vector3(goldBtn.transform.localPosition.x*Vars.screenWid,goldBtn.transform.localPosition.y,0);
    
		setGoldString();
		setCompleteString();
		setnotEnoughString();
	
        Vars.UI = this.GetComponent<Panel_UI>(); 	
        popup_bg.SetActive(false);
        // Each popup has its own parking x (gold 2000, not-enough 3000, heart 4000, complete
        // 5000). The hide, close and reset methods return panels to these same values, so they
        // must stay matched across methods.
        goldPanel.transform.localPosition = new Vector3(2000,0,0);
        notEnoughGoldPanel.transform.localPosition = new Vector3(3000,0,0);
        heartPanel.transform.localPosition = new Vector3(4000,0,0);
        buyCompletePanel.transform.localPosition = new Vector3(5000,0,0);
    }
	

	void Update () {
		if(!isUpdate){
			return;
		}
		
        label.text = Vars.logTxt;
		gold.text = Vars.myGold+"";
        heart.text = Vars.myHeart+"";
        // The heart count is capped at the maximum; hearts above the cap appear in the timer label
        // as "+n" instead.
        if (Vars.myHeart > Vars.maxHeart)
        {
            heart.text = Vars.maxHeart + "";
        }
		skull.text = Vars.skull+"";
        
        // A nonzero start time means regeneration is running. Convert_TimeText also credits any
        // hearts that are already due.
        if (Vars.lastHeartChargeTime > 0)
        {
            heartTime.text = Convert_TimeText();
        }
        else {
            heartTime.text = "FULL";
            if (Vars.myHeart > Vars.maxHeart)
            {
                heartTime.text = "+" + (Vars.myHeart-Vars.maxHeart);
            }
            
        }
	}

    public void setHeart(int num)
    {
        // Spending a heart starts the timer only when no timer is running. If one is running, its
        // start time is kept, so the next heart still arrives on the original schedule.
        if (num < 0 && Vars.lastHeartChargeTime == 0 )
        {
            Vars.lastHeartChargeTime = curTimeToInt();
            PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);
        }
        Vars.myHeart += num;

        PlayerPrefs.SetInt("myHeart", Vars.myHeart);

        // Reaching or passing the maximum stops the timer, so Update shows "FULL" or the surplus.
        if (Vars.myHeart == Vars.maxHeart)
        { 
            heartTime.text = "FULL";
            Vars.lastHeartChargeTime = 0;
            PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);
        }else if (Vars.myHeart > Vars.maxHeart){
             heartTime.text = "+" + (Vars.myHeart-Vars.maxHeart);
             Vars.lastHeartChargeTime = 0;
             PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);
        }
    }
    /// <summary>
    /// Whole seconds elapsed since a fixed UTC moment. Every stored lastHeartChargeTime uses this
    /// scale, so subtracting two values gives seconds.
    /// </summary>
    int curTimeToInt()
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.DateTime startTime = new System.DateTime(2014, 10, 30, 8, 0, 0, System.DateTimeKind.Utc);
        return (int)(now - startTime).TotalSeconds;
    }

    public string Convert_TimeText()
    {
        // Remaining seconds equal the charge length minus the seconds elapsed since the timer
        // started. Example: with chargeTime 600 and 125 seconds elapsed, 475 remain, shown as
        // "7:55".
        int time = Vars.chargeTime - (curTimeToInt() - Vars.lastHeartChargeTime);
        // Once the wait is over, due hearts are credited and "0:00" is shown for this frame; the
        // next frame reads the updated timer.
        if (time <= 0) {
            getChargeHeartCount();
            return "0:00";
        }
        int sec = time % 60;
        int min = time / 60;
        return string.Format("{0:0}:{1:00}", min, sec);
    }
    public void getChargeHeartCount()
    {
        int cnt = 0;
        // Loops at most maxHeart times, so one call grants at most maxHeart hearts. Advancing the
        // start by chargeTime, instead of setting it to now, carries leftover seconds toward the
        // next heart. Example: chargeTime 600, start 1000, now 2300: 1600 and 2200 are due, giving
        // 2 hearts; 2800 is not, so the start stays at 2200.
        for (int i = 0; i < Vars.maxHeart; i++)
        {
            if (Vars.lastHeartChargeTime + Vars.chargeTime <= curTimeToInt())
            {
                cnt++;
                Vars.lastHeartChargeTime += Vars.chargeTime;
            }
        }

        Vars.myHeart += cnt;
        
        // At or above the cap, the count is clamped to maxHeart and the timer stops (0).
        if (Vars.myHeart >= Vars.maxHeart)
        {
            Vars.myHeart = Vars.maxHeart;
            Vars.lastHeartChargeTime = 0;
        }
        
        PlayerPrefs.SetInt("myHeart", Vars.myHeart);
        PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);
    }

    /// <summary>
    /// A negative num spends gold. No lower bound is checked here; callers such as fillHeart check
    /// the balance first.
    /// </summary>
    public void setGold(int num)
    {
        Vars.myGold += num;
        PlayerPrefs.SetInt("myGold", Vars.myGold);
    }
	
	//--------popup
    void hideTop()
    {
        isUpdate = false;
        
		topPanel.transform.localPosition= new Vector3(0,300,0);
		topPanel.SetActive(false);
        heartPanel.SetActive(false);
    }
	public void notEnoughtGold(){
		// Refreshes the store prices before showing the not-enough-gold popup.
		setGoldStringLocal();
		popupShow(notEnoughGoldPanel.gameObject,new Vector3(0,0,0));
	}
	void closeNotEnoughGoldPanel(){
		notEnoughGoldPanel.animation.Play("Panel_Down");
		// The 0.5 second delay lets Panel_Down play before the panel is moved away.
		Invoke("hideNotEnoughGoldPanel", 0.5f);
	}
	void hideNotEnoughGoldPanel(){
		popupHide(notEnoughGoldPanel.gameObject,new Vector3(3000,0,0));
        // In the continue-after-losing flow, closing this popup tells Controller to cancel the
        // continue.
        if (Vars.isContinueNotGold)
        {
            GameObject.Find("Controller").SendMessage("continueCancel");
        }
	}
	
	/// <summary>
	/// Returns the gold and not-enough popups to their parking spots and unit scale and clears the
	/// popup state, without animation.
	/// </summary>
	void reset(){
		isPopup = false;
		popup_bg.SetActive(false);
		goldPanel.transform.localPosition= new Vector3(2000,0,0);
		goldPanel.transform.localScale = new Vector3(1,1,1);
		notEnoughGoldPanel.transform.localPosition= new Vector3(3000,0,0);
		notEnoughGoldPanel.transform.localScale = new Vector3(1,1,1);
	}

    void buyGoldClick(GameObject obj)
    {
        buyGoldPanel();
        obj.animation.Play("BTN_ANIM");
    }
    /// <summary>
    /// Parks the other two popups first so only the gold panel is shown, and refreshes the prices
    /// shown on it.
    /// </summary>
    public void buyGoldPanel()
    {

		setGoldStringLocal();
        notEnoughGoldPanel.transform.localPosition = new Vector3(3000,0,0);
        heartPanel.transform.localPosition = new Vector3(4000,0,0);
        popupShow(goldPanel.gameObject,new Vector3(0,0,0));
		
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
    }

    /// <summary>
    /// Same as buyGoldPanel but without the button sound.
    /// </summary>
    void buyGoldPanelFromGame()
    {
        setGoldStringLocal();
        notEnoughGoldPanel.transform.localPosition = new Vector3(3000, 0, 0);
        heartPanel.transform.localPosition = new Vector3(4000, 0, 0);
        popupShow(goldPanel.gameObject, new Vector3(0, 0, 0));
    }

    void closeGoldPanel()
    {
        Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
        goldPanel.animation.Play("Panel_Down");
        Invoke("hideGoldPanel", 0.5f);
    }
    void hideGoldPanel()
    {
		// In the continue flow, the flag is cleared and Panel_Lose is told to resume the game,
		// with an analytics event tagged by the current stage, before the panel is hidden.
		if(Vars.isContinueNotGold){
			Vars.isContinueNotGold = false;
			GameObject.Find("Panel_Lose").SendMessage("continueGame");
			if(Vars.andoidManager != null && Vars.andoidManager.googleAnalytics != null){
				Vars.andoidManager.googleAnalytics.LogEvent ("ContinueGame","continue",Vars.curStage+"",1);
			}
		}
        popupHide(goldPanel.gameObject,new Vector3(2000,0,0));
    }
    void buyGold(GameObject obj)
    {
		obj.animation.Play("BTN_ANIM");
        // Reads the single character at index 7 of the button's name as the pack number; for
        // example, a name whose eighth character is '3' selects pack 3. A name shorter than 8
        // characters, or a non-digit there, makes this call throw.
        int num = int.Parse(obj.name.Substring(7, 1));
        buyItemNum = num;
        
        // Shows the pending overlay at the origin; BuyComplete, BuyEnd and BuyFailed move it back
        // to (2000,1500).
        buyingePanel.transform.localPosition = new Vector3(0,0,0);
        // In test mode the pack is credited at once and billing is skipped.
        if (Levels.testMode)
        {
            BuyComplete();
        }else{
		    // A number outside 1 to 6 matches no case, so no purchase starts and the pending
		    // overlay stays shown.
		    switch (num)
		    {
			    case 1:
					Vars.billing.Purchase ("gold_22");
				    break;
			    case 2:
					Vars.billing.Purchase ("gold_65");
				    break;
			    case 3:
					Vars.billing.Purchase ("gold_150");
				    break;
				case 4:
					Vars.billing.Purchase ("gold_500");
					break;
				case 5:
					Vars.billing.Purchase ("gold_1000");
					break;
				case 6:
					Vars.billing.Purchase ("gold_1800");
					break;
		    }
        }
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
    }

	/// <summary>
	/// Credits the amount for the stored pack index, saves the new total to PlayerPrefs, shows the
	/// result panel and unlocks an achievement when the games manager exists.
	/// </summary>
	public void BuyComplete(){
		buyingePanel.transform.localPosition = new Vector3(2000,1500,0);
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_3"), 1);

		switch(buyItemNum){
			case 1:
				Vars.myGold += 22;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
			case 2:
				Vars.myGold += 55;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
			case 3:
				Vars.myGold += 130;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
			case 4:
				Vars.myGold += 440;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
			case 5:
				Vars.myGold += 800;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
			case 6:
				Vars.myGold += 1800;
				PlayerPrefs.SetInt("myGold",Vars.myGold);
				break;
		}
		showBuyCompletePanel();
		if(Vars.gpgManager != null){
			Vars.gpgManager.unlockAchievmnet(5,1);
		}
		
	}
	/// <summary>
	/// Only hides the pending overlay: no gold is credited and no result panel is shown.
	/// </summary>
	public void BuyEnd(){
		buyingePanel.transform.localPosition = new Vector3(2000,1500,0);
	}
	public void BuyFailed(){
		buyingePanel.transform.localPosition = new Vector3(2000,1500,0);
		showBuyFailedPanel();
	}

    void buyHeartClick(GameObject obj)
    {
        buyHeartPanel();
        obj.animation.Play("BTN_ANIM");
    }

    public void buyHeartPanel()
    {
        notEnoughGoldPanel.transform.localPosition = new Vector3(3000,0,0);
        goldPanel.transform.localPosition = new Vector3(2000,0,0);
        popupShow(heartPanel.gameObject,new Vector3(0,0,0));
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
        // The heart panel is told to init only after it has been moved into view.
        heartPanel.SendMessage("init");
    }

    /// <summary>
    /// Costs 10 gold to refill hearts to the maximum and stop the timer. Without enough gold, the
    /// heart panel is parked and the not-enough-gold popup is shown instead.
    /// </summary>
    void fillHeart()
    {
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
        if (Vars.myGold >= 10)
        {
            Vars.myGold -= 10;
            PlayerPrefs.SetInt("myGold", Vars.myGold);
            Vars.myHeart = Vars.maxHeart;
            PlayerPrefs.SetInt("myHeart", Vars.myHeart);

            Vars.lastHeartChargeTime = 0;
            PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);
            
            heartPanel.SendMessage("fillSuccess");
        }else{
            heartPanel.transform.localPosition = new Vector3(4000,0,0);
            popupShow(notEnoughGoldPanel,new Vector3(0,0,0));
        }
    }
    /// <summary>
    /// Costs 100 gold to raise the heart cap by one, refill to the new cap and stop the timer,
    /// saving each value to PlayerPrefs.
    /// </summary>
    void buyMaxHeart()
    {
        if (Vars.myGold >= 100)
        {
            Vars.myGold -= 100;
            PlayerPrefs.SetInt("myGold", Vars.myGold);
            Vars.maxHeart++;
            PlayerPrefs.SetInt("maxHeart", Vars.maxHeart);

            Vars.myHeart = Vars.maxHeart;
            PlayerPrefs.SetInt("myHeart", Vars.myHeart);

            Vars.lastHeartChargeTime = 0;
            PlayerPrefs.SetInt("lastHeartChargeTime", Vars.lastHeartChargeTime);

            showBuyCompletePanel();

			if(Vars.gpgManager != null){
				Vars.gpgManager.unlockAchievmnet(22,1);
			}
        }
        else
        {
            heartPanel.transform.localPosition = new Vector3(4000,0,0);
            popupShow(notEnoughGoldPanel,new Vector3(0,0,0));
        }
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
    }
    /// <summary>
    /// Success and failure share one panel and differ only in the text of label 0.
    /// </summary>
    public void showBuyCompletePanel()
    {
        complete_labels[0].text = Ranguage.rang["buycomplete"];
        buyCompletePanel.transform.localPosition = new Vector3(0,0,0);
    }
    public void showBuyFailedPanel()
	{
        complete_labels[0].text = Ranguage.rang["buyfailed"];
		buyCompletePanel.transform.localPosition = new Vector3(0,0,0);
	}

    void buySkullClick(GameObject obj)
    {
        buySkull();
        obj.animation.Play("BTN_ANIM");
    }
    /// <summary>
    /// Unlike popupShow, this sets isPopup but leaves the dimmed background off, because the shop
    /// panels are shown instead. MenuManager is sent itemShop whether or not Vars.dungeon is set.
    /// </summary>
    public void buySkull()
    {
		if(GameObject.Find("Panel_players")){
	        GameObject.Find("Panel_players").SendMessage("close");
		}
        
        isPopup = true;
        popup_bg.SetActive(false);

        heartPanel.transform.localPosition = new Vector3(4000,0,0);
        goldPanel.transform.localPosition = new Vector3(2000,0,0);
        if (GameObject.Find("MenuManager"))
            GameObject.Find("MenuManager").SendMessage("hideAllPanel");
        GameObject.Find("Panel_Shop").SendMessage("skullShop");
        
        if (Vars.dungeon)
        {
            GameObject.Find("MenuManager").SendMessage("itemShop");
        }
        else
        {
            GameObject.Find("MenuManager").SendMessage("itemShop");
        }
    }
    /// <summary>
    /// Same flow as buySkull, except the shop is asked for itemShop and the background is left
    /// untouched.
    /// </summary>
    public void buyItem()
    {
        isPopup = true;
        heartPanel.transform.localPosition = new Vector3(4000,0,0);
        goldPanel.transform.localPosition = new Vector3(2000,0,0);
        if (GameObject.Find("MenuManager"))
            GameObject.Find("MenuManager").SendMessage("hideAllPanel");
        GameObject.Find("Panel_Shop").SendMessage("itemShop");
        if (Vars.dungeon)
        {
            GameObject.Find("MenuManager").SendMessage("itemShop");
        }
        else
        {
            GameObject.Find("MenuManager").SendMessage("itemShop");
        }
    }

    void closeHeartPanel()
    {
		heartPanel.animation.Play("Panel_Down");
		Invoke("hideHeartPanel", 0.5f);
        Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
        // defaultSet is sent at once, while the panel is hidden only after the 0.5 second
        // animation delay.
        heartPanel.SendMessage("defaultSet");
    }
	
	void hideHeartPanel(){
		heartPanel.transform.localScale = new Vector3(1,1,1);
        popupHide(heartPanel.gameObject,new Vector3(4000,0,0));
	}

    void closeCompletePanel()
    {
        buyCompletePanel.transform.localPosition = new Vector3(5000,0,0);
        Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
    }

    /// <summary>
    /// Closes Panel_players and hides the MenuManager panels when they exist, so only the requested
    /// popup and the dimmed background are visible.
    /// </summary>
    public void popupShow(GameObject obj, Vector3 pos)
    {
		if(GameObject.Find("Panel_players")){
			GameObject.Find("Panel_players").SendMessage("close");
		}
        isPopup = true;
        popup_bg.SetActive(true);
        if (GameObject.Find("MenuManager"))
            GameObject.Find("MenuManager").SendMessage("hideAllPanel");
        
		obj.transform.localPosition = pos;
        obj.animation.Play("Panel_Up");
    }

    /// <summary>
    /// Resets scale to 1 as well as position, so the panel is in a known state for the next show.
    /// </summary>
    public void popupHide(GameObject obj, Vector3 pos)
    {
        isPopup = false;
        popup_bg.SetActive(false);
        obj.transform.localPosition = pos;
		obj.transform.localScale = new Vector3(1,1,1);
    }
	
	/// <summary>
	/// Parks every popup, including the pending overlay, without animation or sound, and clears the
	/// popup state.
	/// </summary>
	public void allPopUpHide(){
		isPopup = false;
        heartPanel.transform.localPosition = new Vector3(4000,0,0);
        goldPanel.transform.localPosition = new Vector3(2000,0,0);
        notEnoughGoldPanel.transform.localPosition = new Vector3(3000,0,0);
        buyCompletePanel.transform.localPosition = new Vector3(5000,0,0);
		buyingePanel.transform.localPosition = new Vector3(2000,1500,0);
		if (GameObject.Find("MenuManager"))
            GameObject.Find("MenuManager").SendMessage("hideAllPanel");
        popup_bg.SetActive(false);
	}

    
    public void setLabel(string str)
    {
        label.text = str;
    }
}
