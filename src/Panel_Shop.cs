/*
 * Runs a shop popup with two tabs: one sells item packs through in-app purchase, the other trades
 * gold for skulls. init grows the background with a TweenScale and shows the buttons shortly
 * after. cloae shrinks it, and when that tween finishes, remove hides the popup. buyItem records
 * which pack was chosen in buyItemNum and starts a purchase; BuyComplete later reads that field to
 * credit the items, save them to PlayerPrefs and open the confirm box, which confirmOk closes.
 * While the popup is shown, Update refreshes the owned counts each frame and plays an eye blink
 * animation.
 */
using System;
using UnityEngine;

public class Panel_Shop : MonoBehaviour
{
	public GameObject bg;

	public GameObject btns;

	public GameObject btns_skull;

	public GameObject confirm;

	public UISprite itemShopBtn;

	public UISprite skullShopBtn;

	public GameObject exitBtn;

	public UISprite eye;

	/// <summary>
	/// Countdown in seconds for the eye blink, restarted at 1.5 every cycle.
	/// </summary>
	private float eyeTime;

	private bool isView;

	public UILabel[] labels;

	public GameObject charImg;

	public UILabel[] hasItemCount_labels;

	/// <summary>
	/// Pack number 1–4 taken from the pressed button in buyItem and kept until BuyComplete, so the
	/// credit matches the button that started the purchase.
	/// </summary>
	private int buyItemNum;

	private void setString()
	{
		// Multiplies the character image's x and y scale and the exit button's x position by
		// Vars.screenWid; because it scales the current values, it must run only once, as Start
		// does.
		this.charImg.transform.localScale = new Vector3(this.charImg.transform.localScale.x * Vars.screenWid, this.charImg.transform.localScale.y * Vars.screenWid, 1f);
		this.exitBtn.transform.localPosition = new Vector3(this.exitBtn.transform.localPosition.x * Vars.screenWid, this.exitBtn.transform.localPosition.y, 0f);
		if (Vars.andoidManager != null)
		{
			Vars.andoidManager.changeFont(this.labels);
		}
		// labels 2–5 start with the generic buy text and are replaced by store prices in
		// setGoldStringLocal once product details exist.
		this.labels[0].text = Ranguage.rang["buycomplete"];
		this.labels[1].text = Ranguage.rang["confirmok"];
		this.labels[2].text = Ranguage.rang["buy"];
		this.labels[3].text = Ranguage.rang["buy"];
		this.labels[4].text = Ranguage.rang["buy"];
		this.labels[5].text = Ranguage.rang["buy"];
	}

	private void setGoldStringLocal()
	{
		// Each price label is overwritten only when the store returns details for that product id,
		// so a product not yet loaded keeps the buy text.
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("guide_10") != null)
		{
			this.labels[2].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("guide_10").price;
		}
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("fire_10") != null)
		{
			this.labels[3].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("fire_10").price;
		}
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("thunder_10") != null)
		{
			this.labels[4].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("thunder_10").price;
		}
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("rainbow_10") != null)
		{
			this.labels[5].text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("rainbow_10").price;
		}
	}

	private void setItemCount()
	{
		// Called every frame from Update while the popup is shown, so counts changed elsewhere
		// appear without reopening the popup.
		Vars.andoidManager.changeFont(this.hasItemCount_labels);
		this.hasItemCount_labels[0].text = Vars.myItem_0.ToString();
		this.hasItemCount_labels[1].text = Vars.myItem_1.ToString();
		this.hasItemCount_labels[2].text = Vars.myItem_2.ToString();
		this.hasItemCount_labels[3].text = Vars.myItem_3.ToString();
	}

	private void Start()
	{
		this.setString();
		this.btns.SetActive(false);
		this.confirm.SetActive(false);
		this.eyeTime = 1.5f;
	}

	private void init()
	{
		this.btns.SetActive(false);
		this.confirm.SetActive(false);
		this.isView = true;
		// Any earlier TweenScale is removed first so only one tween drives bg; the new one opens
		// it horizontally from x 0 to 1.2 over 0.2 s.
		UnityEngine.Object.Destroy(this.bg.GetComponent<TweenScale>());
		TweenScale tweenScale = this.bg.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(0f, 1.2f, 1f);
		tweenScale.to = new Vector3(1.2f, 1.2f, 1f);
		tweenScale.duration = 0.2f;
		tweenScale.enabled = true;
		// The buttons appear 0.1 s later, halfway through the opening tween.
		base.Invoke("viewImg", 0.1f);
	}

	private void viewImg()
	{
		this.btns.SetActive(true);
		this.btns_skull.SetActive(true);
	}

	private void cloae()
	{
		this.isView = false;
		this.btns.SetActive(false);
		this.btns_skull.SetActive(false);
		UnityEngine.Object.Destroy(this.bg.GetComponent<TweenScale>());
		TweenScale tweenScale = this.bg.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(1.2f, 1.2f, 1f);
		tweenScale.to = new Vector3(0f, 1.2f, 1f);
		tweenScale.duration = 0.15f;
		tweenScale.enabled = true;
		// When the 0.15 s closing tween ends, it calls remove on this object, which passes the
		// popup to popupHide at an off-screen position.
		tweenScale.eventReceiver = base.gameObject;
		tweenScale.callWhenFinished = "remove";
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}

	private void remove()
	{
		Vars.UI.popupHide(base.gameObject, new Vector3(-1000f, -2000f, 0f));
	}

	private void Update()
	{
		if (!this.isView)
		{
			return;
		}
		this.setItemCount();
		// Blink cycle: while eyeTime is between 0.3 and 1.5 nothing changes. Below 0.3 the eye is
		// shown with hero_shop_2, below 0.2 it switches to hero_shop_3, and once the timer drops
		// below 0 the eye is hidden and the timer restarts at 1.5.
		if (this.eyeTime > 0f)
		{
			this.eyeTime -= Time.deltaTime;
			if (this.eyeTime > 0f && this.eyeTime < 0.2f)
			{
				this.eye.spriteName = "hero_shop_3";
			}
			else if (this.eyeTime > 0f && this.eyeTime < 0.3f)
			{
				this.eye.enabled = true;
				this.eye.spriteName = "hero_shop_2";
			}
			else if (this.eyeTime < 0f)
			{
				this.eye.enabled = false;
				this.eyeTime = 1.5f;
			}
		}
	}

	private void buyItem(GameObject obj)
	{
		// The pack number is the digit at index 7 of the button's name; an eighth character of 3
		// gives num 3 and the thunder_10 product. A name shorter than eight characters, or a
		// non-digit there, makes Substring or int.Parse throw.
		int num = int.Parse(obj.name.Substring(7, 1));
		this.buyItemNum = num;
		// Test mode skips billing and credits the pack at once.
		if (Levels.testMode)
		{
			this.BuyComplete();
		}
		else
		{
			// Numbers 1–4 map to the guide, fire, thunder and rainbow product ids; any other value
			// buys nothing but still plays the click.
			if (num == 1)
			{
				Vars.billing.Purchase("guide_10");
			}
			if (num == 2)
			{
				Vars.billing.Purchase("fire_10");
			}
			if (num == 3)
			{
				Vars.billing.Purchase("thunder_10");
			}
			if (num == 4)
			{
				Vars.billing.Purchase("rainbow_10");
			}
		}
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}

	public void BuyComplete()
	{
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_star_3"), 1f);
		// Credits per pack: 1 adds 10 to myItem_0; 2 adds 10 to myItem_2; 3 adds 10 to myItem_3
		// and 5 to myItem_2; 4 adds 10 to myItem_1 and 5 each to myItem_2 and myItem_3. Every
		// changed count is saved to PlayerPrefs under the key with the same name.
		if (this.buyItemNum == 1)
		{
			Vars.myItem_0 += 10;
			PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
		}
		if (this.buyItemNum == 2)
		{
			Vars.myItem_2 += 10;
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
		}
		if (this.buyItemNum == 3)
		{
			Vars.myItem_3 += 10;
			Vars.myItem_2 += 5;
			PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
		}
		if (this.buyItemNum == 4)
		{
			Vars.myItem_1 += 10;
			Vars.myItem_2 += 5;
			Vars.myItem_3 += 5;
			PlayerPrefs.SetInt("myItem_1", Vars.myItem_1);
			PlayerPrefs.SetInt("myItem_2", Vars.myItem_2);
			PlayerPrefs.SetInt("myItem_3", Vars.myItem_3);
		}
		this.confirm.SetActive(true);
		if (Vars.gpgManager != null)
		{
			Vars.gpgManager.unlockAchievmnet(4, 1);
		}
	}

	private void buyItem_skull(GameObject obj)
	{
		int num = int.Parse(obj.name.Substring(7, 1));
		string value = string.Empty;
		// Skull packs cost 10, 20, 30 and 100 gold for 2, 4, 8 and 30 skulls. With too little
		// gold, notEnoughtGold is called and the method returns before anything is saved or shown.
		if (num == 1)
		{
			if (Vars.myGold < 10)
			{
				Vars.UI.notEnoughtGold();
				return;
			}
			Vars.myGold -= 10;
			Vars.skull += 2;
			// value holds the skull count as text for the analytics event. For a digit outside 1–4
			// it stays empty: no gold is spent, but the confirm box, sound and event still run.
			value = "2";
			PlayerPrefs.SetInt("skull", Vars.skull);
			PlayerPrefs.SetInt("myGold", Vars.myGold);
		}
		if (num == 2)
		{
			if (Vars.myGold < 20)
			{
				Vars.UI.notEnoughtGold();
				return;
			}
			Vars.myGold -= 20;
			Vars.skull += 4;
			value = "4";
			PlayerPrefs.SetInt("skull", Vars.skull);
			PlayerPrefs.SetInt("myGold", Vars.myGold);
		}
		if (num == 3)
		{
			if (Vars.myGold < 30)
			{
				Vars.UI.notEnoughtGold();
				return;
			}
			Vars.myGold -= 30;
			Vars.skull += 8;
			value = "8";
			PlayerPrefs.SetInt("skull", Vars.skull);
			PlayerPrefs.SetInt("myGold", Vars.myGold);
		}
		if (num == 4)
		{
			if (Vars.myGold < 100)
			{
				Vars.UI.notEnoughtGold();
				return;
			}
			Vars.myGold -= 100;
			Vars.skull += 30;
			value = "30";
			PlayerPrefs.SetInt("skull", Vars.skull);
			PlayerPrefs.SetInt("myGold", Vars.myGold);
		}
		PlayerPrefs.SetInt("myItem_0", Vars.myItem_0);
		this.confirm.SetActive(true);
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		Vars.andoidManager.googleAnalytics.LogEvent("BuySkull", "skull", value, 1L);
		// Sends checkLevelUpEnabled to the object named Panel_LevelUp once the skull total has
		// changed.
		GameObject.Find("Panel_LevelUp").SendMessage("checkLevelUpEnabled");
	}

	private void confirmOk()
	{
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		// Brings back both button groups and hides the confirm box.
		this.btns.SetActive(true);
		this.btns_skull.SetActive(true);
		this.confirm.SetActive(false);
	}

	private void itemShop()
	{
		// Price labels are refreshed each time this tab opens, so prices that loaded after Start
		// still appear.
		this.setGoldStringLocal();
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		// The active tab gets depth 4 and sprite but_shop_tab_2 so it draws over the other tab.
		// The other button group is moved to x -1000 rather than deactivated, so later
		// SetActive(true) calls leave it off screen.
		this.itemShopBtn.depth = 4;
		this.skullShopBtn.depth = 3;
		this.itemShopBtn.spriteName = "but_shop_tab_2";
		this.skullShopBtn.spriteName = "but_shop_tab_1";
		this.btns.transform.localPosition = new Vector3(0f, -15f, 0f);
		this.btns_skull.transform.localPosition = new Vector3(-1000f, -15f, 0f);
	}

	private void skullShop()
	{
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		this.itemShopBtn.depth = 3;
		this.skullShopBtn.depth = 4;
		this.itemShopBtn.spriteName = "but_shop_tab_1";
		this.skullShopBtn.spriteName = "but_shop_tab_2";
		this.btns.transform.localPosition = new Vector3(-1000f, -15f, 0f);
		this.btns_skull.transform.localPosition = new Vector3(0f, -15f, 0f);
	}
}
