// Stand-in for Stan's Assets Android Native billing: set-up and product details succeed; a purchase answers unpaid unless test code sets `paid`.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	internal static bool paid;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	List<string> skus = new List<string>();

	// Each run of the game meets a new billing service with no listeners (statics outlive a run in a test process).
	void Awake()
	{
		ActionProductPurchased = ActionProductConsumed = ActionBillingSetupFinished = ActionRetrieveProducsFinished = null;
	}

	public AndroidInventory Inventory { get; } = new AndroidInventory();

	public void AddProduct(string SKU)
	{
		skus.Add(SKU);
	}

	public void LoadStore()
	{
		Player.Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(0, "Setup successful", null)));
	}

	public void RetrieveProducDetails()
	{
		Inventory.Products.Clear();
		// Product details come from the SKUs added here, not from a store: each product gets its
		// SKU as title and a minimal JSON. A SKU added twice appears twice.
		foreach (string sku in skus)
			Inventory.Products.Add(new GoogleProductTemplate { Title = sku, OriginalJson = "{\"productId\":\"" + sku + "\",\"title\":\"" + sku + "\"}" });
		Player.Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, "Inventory loaded", null)));
	}

	public void Purchase(string SKU)
	{
		BillingResult result = Answer(SKU, "Purchased");
		Player.Later(() => ActionProductPurchased?.Invoke(result));
	}

	public void Consume(string SKU)
	{
		BillingResult result = Answer(SKU, "Consumed");
		Player.Later(() => ActionProductConsumed?.Invoke(result));
	}

	static BillingResult Answer(string sku, string done)
	{
		// Success depends only on the static paid flag, for any SKU, added or not. A Consume does
		// not need an earlier Purchase.
		return paid ? new BillingResult(0, done, new GooglePurchaseTemplate(sku)) : new BillingResult(1, "Not paid", new GooglePurchaseTemplate(sku));
	}
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();
}

public class BillingResult
{
	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }

	public bool isSuccess
	{
		get { return response == 0; }
	}

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string originalJson;

	public GooglePurchaseTemplate(string sku)
	{
		SKU = sku;
		originalJson = "{\"productId\":\"" + sku + "\"}";
	}
}

public class GoogleProductTemplate
{
	public string Title;
	public string OriginalJson;
}

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Player.Print("Android message: " + title + ": " + message);
	}
}
