/*
 * Item purchase dialog. setItem chooses one of four items (0 to 3) and sets the arrow, image,
 * name, description and price. buyItem then either spends gold, adds the item, tells the
 * Controller and closes, or asks Panel_UI to show its not-enough-gold message. The gold label
 * refreshes every frame.
 */
using UnityEngine;

public class Panel_buyItem : MonoBehaviour {
	
	public UILabel myGold;
	
	public UISprite itemImg;
	public UILabel itemCost;
	public UILabel itemName;
	public UILabel itemDiscript;
	public GameObject arrow;
	
	int itemNum;
	
	/// <summary>
	/// Prices by item number: items 0 and 1 cost 7 gold, items 2 and 3 cost 11.
	/// </summary>
	int[] cost = new int[]{7,7,11,11};
	
	
	
	public UILabel[] labels;
	
	void setString()
	{
		
	
		if(Vars.andoidManager != null)
		{
			Vars.andoidManager.changeFont(labels);
		}
		
		labels[0].text = Ranguage.rang["itemScript_0"];
		labels[1].text = Ranguage.rang["buyfor"];
	}
	
	// Use this for initialization
	void Start () {
	
		setString();
	}
	
	// Update is called once per frame
	void Update () {
		myGold.text = ""+Vars.myGold;
	}
	
	/// <summary>
	/// Hides the dialog by moving it off-screen, lets bubbles fire again, and sends itemCheck so
	/// the Controller refreshes item counts.
	/// </summary>
	void Close()
	{
		Vars.pause = false;//버블을 쏠수 있게..
		gameObject.transform.localPosition = new Vector3(-1000,0, 0);
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
		
		GameObject.Find("Controller").SendMessage("itemCheck");
	}
	
	void setItem(int num)
	{
		// itemNum is stored first, because buyItem later uses it to look up the price and choose
		// the item.
		itemNum = num;
		myGold.text = ""+Vars.myGold;
		
		if(num ==1)
		{
			arrow.transform.localPosition = new Vector3(123,-530,0);
			
			itemImg.spriteName = "bubble_item_4";
			itemName.text = "Rainbow Bubble";
			
			labels[0].text = Ranguage.rang["itemScript_1"];
		
			itemCost.text = ""+cost[itemNum];
		}
		
		if(num ==2) 
		{
			arrow.transform.localPosition = new Vector3(218,-530,0);
			
			itemImg.spriteName = "bubble_item_2";
			itemName.text = "Fireball Bubble";
			
			labels[0].text = Ranguage.rang["itemScript_2"];
		
			itemCost.text = ""+cost[itemNum];
		}
		
		if(num ==3) 
		{
			arrow.transform.localPosition = new Vector3(313,-530,0);
			
			itemImg.spriteName = "bubble_item_1";
			itemName.text = "Thunder Bubble";
			labels[0].text = Ranguage.rang["itemScript_3"];
		
			itemCost.text = ""+cost[itemNum];
		}
		
		if(num ==0) 
		{
			arrow.transform.localPosition = new Vector3(28,-530,0);
			
			itemImg.spriteName = "bubble_item_3";
			itemName.text = "Long Guide Line";
			labels[0].text = Ranguage.rang["itemScript_0"];
		
			itemCost.text = ""+cost[itemNum];
		}
	}
	
	void buyItem()
	{
		// Example: with 10 gold, item 2 at 11 fails and nothing is spent; with 11 gold it succeeds
		// and leaves 0.
		int gold = cost[itemNum];
		
		if(Vars.myGold < gold)
		{
			Debug.Log("not enought Gold");
			GameObject.Find("Panel_UI").SendMessage("notEnoughtGold");
		}
		else
		{
			Vars.myGold = Vars.myGold-gold;
			PlayerPrefs.SetInt("myGold",Vars.myGold);
			
			if(itemNum == 0)
			{
				Vars.myItem_0++;
			}
			if(itemNum == 1)
			{
				Vars.myItem_1++;
			}
			if(itemNum == 2)
			{
				Vars.myItem_2++;
			}
			if(itemNum == 3)
			{
				Vars.myItem_3++;
			}
			
			//controller에 item check 하라고 보내기.
			GameObject.Find("Controller").SendMessage("itemCheck");
			
			// Close sends itemCheck as well, so a purchase reaches the Controller twice.
			Close ();
		}
		
		
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}
	
	void buyGold()
	{
	
		GameObject.Find("Panel_UI").SendMessage("buyGoldPanel");
		Singleton<AudioManager>.Instance.Play(Vars.snd.getSnd("snd_btn"), 0.3f);
	}
}
