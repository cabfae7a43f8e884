using UnityEngine;

/// <summary>
/// The bridge Billing uses to the store's billing: it names the products to the store, connects,
/// and hands the store's results to Billing. A paid purchase is consumed at once, and the
/// consumption is what credits it, so each purchase is credited once.
/// </summary>
public static class GPaymnetManager {
	
	public static bool isInited = false;
	
	static string[] products = {"gold_22", "gold_65", "gold_150", "gold_500", "gold_1000", "gold_1800",
		"guide_10", "fire_10", "thunder_10", "rainbow_10"};
	
	public static void init()
	{
		foreach(string pid in products)
		{
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(pid);
		}
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}
	
	public static void consume(string pid)
	{
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(pid);
	}
	
	static void OnBillingConnected(BillingResult result)
	{
		isInited = result.isSuccess;
	}
	
	static void OnProductPurchased(BillingResult result)
	{
		if(result.isSuccess)
		{
			Vars.billing.onPuchasesSuccess(result.purchase.SKU);
			Vars.billing.Consume(result.purchase.SKU);
		}
		else
		{
			Vars.billing.onPuchasesError(result.message);
		}
	}
	
	static void OnProductConsumed(BillingResult result)
	{
		if(result.isSuccess)
		{
			Vars.billing.ConsumeSuccess(result.purchase.SKU);
		}
		else
		{
			Vars.billing.onPuchasesError(result.message);
		}
	}
}
