// Stand-in for Stan's Assets iOS Native StoreKit and pop-ups: the store loads; a purchase answers failed unless test code sets `paid`.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	internal static bool paid;

	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;
	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;

	public List<IOSProductTemplate> Products { get; } = new List<IOSProductTemplate>();

	public void AddProductId(string productId)
	{
		// The product id is dropped, so products carry no identifier and Products only counts how
		// many ids were added.
		Products.Add(new IOSProductTemplate());
	}

	public void LoadStore()
	{
		foreach (IOSProductTemplate product in Products)
			product.IsAvaliable = true;
		Player.Later(() => OnStoreKitInitComplete?.Invoke(new ISN_Result(null)));
	}

	public void BuyProduct(string productId)
	{
		// The outcome depends only on paid, for any id; the answer is never Restored or Deferred.
		IOSStoreKitResult result = paid
			? new IOSStoreKitResult(productId, InAppPurchaseState.Purchased, null)
			: new IOSStoreKitResult(productId, InAppPurchaseState.Failed, new ISN_Error(2, "Not paid"));
		Player.Later(() => OnTransactionComplete?.Invoke(result));
	}
}

public class IOSProductTemplate
{
	public bool IsAvaliable { get; internal set; }
}

public class ISN_Error
{
	public int Code { get; private set; }
	public string Description { get; private set; }

	public ISN_Error(int code, string description)
	{
		Code = code;
		Description = description;
	}
}

public class ISN_Result
{
	public ISN_Error Error { get; private set; }

	public bool IsSucceeded
	{
		get { return Error == null; }
	}

	public ISN_Result(ISN_Error error)
	{
		Error = error;
	}
}

public class IOSStoreKitResult : ISN_Result
{
	public string ProductIdentifier { get; private set; }
	public InAppPurchaseState State { get; private set; }

	public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state, ISN_Error error) : base(error)
	{
		ProductIdentifier = productIdentifier;
		State = state;
	}
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public IOSStoreKitRestoreResult(ISN_Error error) : base(error)
	{
	}
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Player.Print("iOS message: " + title + ": " + message);
	}
}
