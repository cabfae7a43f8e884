// Stand-in for the Android native plugin's in-app billing: the player's purchases, with no price list; every purchase is answered "not paid" unless a test switches testPays on.
using System;
using System.Collections.Generic;

public static class BillingResponseCodes
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public const int BILLING_RESPONSE_RESULT_ERROR = 6;
	public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;
}

public class GoogleProductTemplate
{
	public string price;
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	private int _response;
	private string _message;
	private GooglePurchaseTemplate _purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		_response = response;
		_message = message;
		_purchase = purchase;
	}

	public BillingResult(int response, string message) : this(response, message, null)
	{
	}

	public string message
	{
		get { return _message; }
	}

	public GooglePurchaseTemplate purchase
	{
		get { return _purchase; }
	}

	public bool isSuccess
	{
		get { return _response == BillingResponseCodes.BILLING_RESPONSE_RESULT_OK; }
	}
}

public class AndroidInventory
{
	private Dictionary<string, GooglePurchaseTemplate> _purchases = new Dictionary<string, GooglePurchaseTemplate>();

	/// <summary>This store has no price list: it gives no product's details, and the shop keeps its own labels.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		return null;
	}

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		GooglePurchaseTemplate p;
		if (SKU != null && _purchases.TryGetValue(SKU, out p))
		{
			return p;
		}
		return null;
	}

	/// <summary>True while the product is bought and not yet consumed.</summary>
	public bool IsProductPurchased(string SKU)
	{
		return GetPurchaseDetails(SKU) != null;
	}

	internal void Add(GooglePurchaseTemplate p)
	{
		_purchases[p.SKU] = p;
	}

	internal void Remove(string SKU)
	{
		_purchases.Remove(SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>Off: every purchase is answered "not paid". Only a test turns it on, to have purchases paid.</summary>
	public static bool testPays = false;

	public static Action<BillingResult> ActionProductPurchased = delegate { };
	public static Action<BillingResult> ActionProductConsumed = delegate { };
	public static Action<BillingResult> ActionBillingSetupFinished = delegate { };

	private AndroidInventory _inventory = new AndroidInventory();
	private bool _isConnected = false;

	public AndroidInventory inventory
	{
		get { return _inventory; }
	}

	/// <summary>Names a product the game sells; this store has no details to load for it.</summary>
	public void addProduct(string SKU)
	{
	}

	/// <summary>Connects to the store.</summary>
	public void loadStore()
	{
		_isConnected = true;
		ActionBillingSetupFinished(new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "billing set up"));
	}

	public void purchase(string SKU)
	{
		BillingResult result;
		if (!_isConnected)
		{
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "billing is not set up");
			Console.WriteLine("[purchase] " + SKU + ": store not available");
		}
		else if (_inventory.IsProductPurchased(SKU))
		{
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED, SKU + " is already owned");
			Console.WriteLine("[purchase] " + SKU + ": already owned");
		}
		else if (!testPays)
		{
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_ERROR, "not paid");
			Console.WriteLine("[purchase] " + SKU + ": not paid");
		}
		else
		{
			GooglePurchaseTemplate p = new GooglePurchaseTemplate();
			p.SKU = SKU;
			_inventory.Add(p);
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "paid", p);
			Console.WriteLine("[purchase] " + SKU + ": paid");
		}
		ActionProductPurchased(result);
	}

	/// <summary>Uses up a bought product so that it can be bought again.</summary>
	public void consume(string SKU)
	{
		BillingResult result;
		GooglePurchaseTemplate p = _inventory.GetPurchaseDetails(SKU);
		if (!_isConnected)
		{
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "billing is not set up");
		}
		else if (p == null)
		{
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, SKU + " is not owned");
		}
		else
		{
			_inventory.Remove(SKU);
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, SKU + " consumed", p);
		}
		Console.Error.WriteLine("[billing] consume " + SKU + ": " + result.message);
		ActionProductConsumed(result);
	}
}
