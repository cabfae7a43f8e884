/*
 * Bridges the game to Android in-app billing. A component that survives scene loads registers
 * itself in Vars.billing, initialises GPaymnetManager, and forwards purchase and consume requests
 * to the AndroidInAppPurchaseManager singleton. Results come back as calls to the onPuchases*
 * methods and ConsumeSuccess. Those handlers refresh the shop UI and log Google Analytics events,
 * sharing a PlayerPrefs flag named firstBuy.
 */
using UnityEngine;

public class Billing : MonoBehaviour {	
	void Start () {	
		// Kept across scene loads so the Vars.billing reference set in init stays valid.
		DontDestroyOnLoad(gameObject);
		init();
	}

	public void init()
	{
		Vars.billing = GetComponent<Billing>();
		
		GPaymnetManager.init();
	}

	public void Purchase(string pid) 
	{	
		Debug.Log("Purchase Purchase Purchase Purchase");	
		
		// Both branches send the same purchase request; the init check only changes which message
		// is logged.
		if(GPaymnetManager.isInited) 
		{	
			Debug.Log("---------   GPaymnetManager.isInited --------------");
			
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase (pid);
		} 
	
		else 
		{
			Debug.Log("Error PaymnetManagerExample not yet inited");
			
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(pid);
		}	
	}

	public void Consume(string pid) 
	{	
		
		if(GPaymnetManager.isInited) 
		{					
			
			// Consumption is requested only when billing is initialised and the inventory reports
			// the product as owned; otherwise nothing happens.
			if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased (pid)) 
			{
				GPaymnetManager.consume(pid);			
			} 
		} 
			
	}
	
	public void onPuchasesComplete(string pid)
	{			

		Debug.Log ("onPuchasesComplete---------- "+pid+" ------------------");
		
		// Gold packs refresh the main UI, while the four item packs below message the Panel_Shop
		// object. Any other id gets no UI update but is still logged to analytics.
		if(pid == "gold_22")
		{		
			Vars.UI.BuyComplete();			
		}
		else if(pid == "gold_65")
		{	
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_150")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_500")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_1000")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_1800")
		{					
			Vars.UI.BuyComplete();	
		}
		
		if(pid == "guide_10")
		{			
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");	
		}	
		else if(pid == "fire_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");
		}	
		else if(pid == "thunder_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");				
		}	
		else if(pid == "rainbow_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");
		}

		// GetInt returns 0 for a key never stored, so the first purchase handled logs
		// FirstPurchase with the cleared level and then sets the flag to 1.
		int firstBuy = PlayerPrefs.GetInt ("firstBuy");

		if(firstBuy != 1)
		{
			//	어떤 스테이지 클리어했을때, 구매가 이루어졌는지			
			Vars.andoidManager.googleAnalytics.LogEvent ("FirstPurchase", Vars.clearLevel.ToString (),pid,1);									
			PlayerPrefs.SetInt ("firstBuy",1);			
		}
		
		Vars.andoidManager.googleAnalytics.LogEvent ("Purchase", "Purchase",pid,1);								
	}
	
	public void onPuchasesSuccess(string pid)
	{
		Vars.UI.BuyEnd();
	}
	
	public void onPuchasesError(string pid)
	{
		Vars.UI.BuyFailed();
	}
	
	/// <summary>
	/// Repeats the handling in onPuchasesComplete, so both paths share the one firstBuy flag.
	/// </summary>
	public void ConsumeSuccess(string pid)
	{
		
		if(pid == "gold_22")
		{		
			Vars.UI.BuyComplete();			
		}
		else if(pid == "gold_65")
		{	
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_150")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_500")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_1000")
		{
			Vars.UI.BuyComplete();	
		}
		else if(pid == "gold_1800")
		{					
			Vars.UI.BuyComplete();	
		}
		
		if(pid == "guide_10")
		{			
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");	
		}	
		else if(pid == "fire_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");
		}	
		else if(pid == "thunder_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");				
		}	
		else if(pid == "rainbow_10")
		{
			GameObject.Find("Panel_Shop").SendMessage("BuyComplete");
		}
		
		
		int firstBuy = PlayerPrefs.GetInt ("firstBuy");

		if(firstBuy != 1)
		{
			//	어떤 스테이지 클리어했을때, 구매가 이루어졌는지			
			Vars.andoidManager.googleAnalytics.LogEvent ("FirstPurchase", Vars.clearLevel.ToString (),pid,1);									
			PlayerPrefs.SetInt ("firstBuy",1);			
		}
		
		Vars.andoidManager.googleAnalytics.LogEvent ("Purchase", "Purchase",pid,1);								
		
	}
}
