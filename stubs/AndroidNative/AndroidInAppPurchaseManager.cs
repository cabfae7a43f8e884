// Stand-in for the Android native plugin's in-app billing: the store's products and purchases; every purchase is answered "not paid" unless a test switches testPays on.
using System;
using System.Collections.Generic;
using System.IO;
using UnionAssets.FLE;

public static class BillingResponseCodes
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;
	public const int BILLING_RESPONSE_RESULT_ERROR = 6;
	public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;
}

public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}

public class GoogleProductTemplate
{
	public string SKU;
	public string title;
	public string description;
	public string price;
	public long priceAmountMicros;
	public string priceCurrencyCode;
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string packageName;
	public string developerPayload;
	public string purchaseToken;
	public long time;
	public GooglePurchaseState state;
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

	public int response
	{
		get { return _response; }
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

	public bool isFailure
	{
		get { return !isSuccess; }
	}
}

public class AndroidInventory
{
	private Dictionary<string, GoogleProductTemplate> _products = new Dictionary<string, GoogleProductTemplate>();
	private Dictionary<string, GooglePurchaseTemplate> _purchases = new Dictionary<string, GooglePurchaseTemplate>();

	/// <summary>The product's store details once the store is loaded; null for a product the store does not know.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate p;
		if (SKU != null && _products.TryGetValue(SKU, out p))
		{
			return p;
		}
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

	public List<GoogleProductTemplate> products
	{
		get { return new List<GoogleProductTemplate>(_products.Values); }
	}

	public List<GooglePurchaseTemplate> purchases
	{
		get { return new List<GooglePurchaseTemplate>(_purchases.Values); }
	}

	internal void AddProduct(GoogleProductTemplate product)
	{
		_products[product.SKU] = product;
	}

	internal void SetPurchases(List<GooglePurchaseTemplate> list)
	{
		_purchases.Clear();
		foreach (GooglePurchaseTemplate p in list)
		{
			if (p != null && p.SKU != null)
			{
				_purchases[p.SKU] = p;
			}
		}
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>Off: every purchase is answered "not paid". Only a test turns it on, to have purchases paid.</summary>
	public static bool testPays = false;

	public const string ON_PRODUCT_PURCHASED = "on_product_purchased";
	public const string ON_PRODUCT_CONSUMED = "on_product_consumed";
	public const string ON_BILLING_SETUP_FINISHED = "on_billing_setup_finished";
	public const string ON_RETRIEVE_PRODUC_FINISHED = "on_retrieve_produc_finished";

	public static Action<BillingResult> ActionProductPurchased = delegate { };
	public static Action<BillingResult> ActionProductConsumed = delegate { };
	public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

	// The price every product has in this store.
	private const long PRICE_MICROS = 1000000;
	private const string PRICE_CURRENCY = "USD";

	private List<string> _productIds = new List<string>();
	private AndroidInventory _inventory = new AndroidInventory();
	private bool _isConnected = false;
	private bool _isInventoryLoaded = false;

	public AndroidInventory inventory
	{
		get { return _inventory; }
	}

	public bool IsConnected
	{
		get { return _isConnected; }
	}

	public bool IsInventoryLoaded
	{
		get { return _isInventoryLoaded; }
	}

	/// <summary>Names a product the store is asked about when it loads.</summary>
	public void addProduct(string SKU)
	{
		if (!string.IsNullOrEmpty(SKU) && !_productIds.Contains(SKU))
		{
			_productIds.Add(SKU);
		}
	}

	public void loadStore()
	{
		loadStore(null);
	}

	/// <summary>Connects to the store, then loads the added products' details and the player's unconsumed purchases.</summary>
	public void loadStore(string base64EncodedPublicKey)
	{
		_isConnected = true;
		BillingResult setup = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "billing set up");
		dispatch(ON_BILLING_SETUP_FINISHED, setup);
		ActionBillingSetupFinished(setup);
		retrieveProducDetails();
	}

	public void retrieveProducDetails()
	{
		if (!_isConnected)
		{
			BillingResult failure = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "billing is not set up");
			dispatch(ON_RETRIEVE_PRODUC_FINISHED, failure);
			ActionRetrieveProducsFinished(failure);
			return;
		}
		foreach (string sku in _productIds)
		{
			GoogleProductTemplate p = new GoogleProductTemplate();
			p.SKU = sku;
			p.title = sku;
			p.description = sku;
			p.priceAmountMicros = PRICE_MICROS;
			p.priceCurrencyCode = PRICE_CURRENCY;
			p.price = (PRICE_MICROS / 1000000.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
			_inventory.AddProduct(p);
		}
		_inventory.SetPurchases(ReadPurchases());
		_isInventoryLoaded = true;
		BillingResult result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, _productIds.Count + " products loaded");
		dispatch(ON_RETRIEVE_PRODUC_FINISHED, result);
		ActionRetrieveProducsFinished(result);
	}

	public void purchase(string SKU)
	{
		purchase(SKU, string.Empty);
	}

	public void purchase(string SKU, string DeveloperPayload)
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
			p.orderId = "order." + Guid.NewGuid().ToString("N");
			p.packageName = string.Empty;
			p.developerPayload = DeveloperPayload ?? string.Empty;
			p.purchaseToken = Guid.NewGuid().ToString("N");
			p.time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			p.state = GooglePurchaseState.PURCHASED;
			List<GooglePurchaseTemplate> owned = _inventory.purchases;
			owned.Add(p);
			WritePurchases(owned);
			_inventory.SetPurchases(owned);
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "paid", p);
			Console.WriteLine("[purchase] " + SKU + ": paid");
		}
		dispatch(ON_PRODUCT_PURCHASED, result);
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
			List<GooglePurchaseTemplate> owned = _inventory.purchases;
			owned.RemoveAll(x => x.SKU == SKU);
			WritePurchases(owned);
			_inventory.SetPurchases(owned);
			result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, SKU + " consumed", p);
		}
		Console.Error.WriteLine("[billing] consume " + SKU + ": " + result.message);
		dispatch(ON_PRODUCT_CONSUMED, result);
		ActionProductConsumed(result);
	}

	/// <summary>The player's bought, unconsumed products: &lt;GAME_DATA&gt;/google_play/purchases.json.</summary>
	public static string PurchasesPath()
	{
		return Path.Combine(AN_LocalSettings.PlayServicesFolder, "purchases.json");
	}

	private static List<GooglePurchaseTemplate> ReadPurchases()
	{
		return AN_Files.Read<List<GooglePurchaseTemplate>>(PurchasesPath());
	}

	private static void WritePurchases(List<GooglePurchaseTemplate> list)
	{
		AN_Files.Write(PurchasesPath(), list);
	}
}
