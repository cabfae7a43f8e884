using UnityEngine;

/// <summary>
/// The bridge Billing uses to the store's billing. Not yet wired to the store: init only marks it
/// ready, and consume reports the consumption back to Billing.
/// </summary>
public static class GPaymnetManager {
	
	public static bool isInited = false;
	
	public static void init()
	{
		isInited = true;
	}
	
	public static void consume(string pid)
	{
		Vars.billing.ConsumeSuccess(pid);
	}
}
