/*
 * Sells six gem packs through the iOS and Android store plugins and passes completed purchases to
 * the store UI. init selects the product IDs for the running platform, registers them and the
 * event handlers with the plugin's manager, then loads the store. purchase stores the goods in the
 * shared static curGoods and starts the buy with the ID kept on the goods. On Android a successful
 * purchase leads to consume, and a successful consume hands curGoods to UI_StoreUI.GetBuyGoodes.
 * On iOS a purchased or restored transaction hands curGoods over directly. Each purchase or
 * consume call replaces curGoods, so one pending purchase is tracked at a time.
 */
using UnityEngine;

public class AndroidGoogleIAP : MonoBehaviour
{

    public const string product01_Android = "gems_10";
    public const string product02_Android = "gems_55";

    public const string product03_Android = "gems_120";
    public const string product04_Android = "gems_265";
    public const string product05_Android = "gems_680";

    public const string product06_Android = "gems_1500";

    public const string product01_IOS = "Fram_gems_10";
    public const string product02_IOS = "Fram_gems_55";
    public const string product03_IOS = "Fram_gems_120";
    public const string product04_IOS = "Fram_gems_265";
    public const string product05_IOS = "Fram_gems_680";
    public const string product06_IOS = "Fram_gems_1500";

    /// <summary>
    /// These start with the Android IDs. init replaces them for iPhone or Android; on any other
    /// platform they keep the Android values.
    /// </summary>
    public static string product01 = product01_Android;
    public static string product02 = product02_Android;
    public static string product03 = product03_Android;
    public static string product04 = product04_Android;
    public static string product05 = product05_Android;
    public static string product06 = product06_Android;

    /// <summary>
    /// The goods from the last purchase or consume call. The completion callbacks deliver this
    /// object, not the product the store reports.
    /// </summary>
    private static StoreGoods curGoods;
    /// <summary>
    /// On iOS this is set as soon as LoadStore is requested. On Android it is set only after
    /// product details are retrieved successfully.
    /// </summary>
    private static bool _isInited = false;
    /// <summary>
    /// Does nothing on platforms other than iPhone and Android. Handlers are attached with +=, so
    /// each extra call to init adds another subscription and each store event then runs its handler
    /// once more.
    /// </summary>
    public static void init()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {

            product01 = product01_IOS;
            product02 = product02_IOS;
            product03 = product03_IOS;
            product04 = product04_IOS;
            product05 = product05_IOS;
            product06 = product06_IOS;


            //Вызываем перед LoadStore метод AddProductId, передаем ему id продукта.
            //Также вам нужно будет использовать Product ID для инициализации покупки.
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product01);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product02);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product03);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product04);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product05);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(product06);

            //Покупка сделана и IAP сервером подтверждена как валидная
            IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;

            //Перед использованием InApp, вам нужно подключиться к AppStore
            //HandelStoreKitInitComplete приложение проинформирует о результате этой операции
            IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;

            //Совершенные покупки/восстановленные покупки приходят сюда
            IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;

            //Восстановление транзакций
            IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;

            // LoadStore is called last so that the IDs and handlers are already in place when the
            // store reports back.
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();
            _isInited = true;
        }

        if(Application.platform == RuntimePlatform.Android)
        {
            product01 = product01_Android;
            product02 = product02_Android;
            product03 = product03_Android;
            product04 = product04_Android;
            product05 = product05_Android;
            product06 = product06_Android;

            //Before calling inventory, please apply product ids which you will be using in game
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product01);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product02);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product03);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product04);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product05);
            SA_Singleton<AndroidInAppPurchaseManager>.instance.AddProduct(product06);

            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
            // OnBillingConnected removes itself after the first setup result, so a later init must
            // subscribe it again.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

            SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
        }

    }

    ///	Метод для инициализации покупки
    public static void purchase(StoreGoods goods)
    {
        // Null goods are ignored. The store ID comes from the goods, not from product01 to
        // product06, so those fields only decide which IDs are registered.
        if (goods != null)
        {
            curGoods = goods;
            if (Application.platform == RuntimePlatform.Android)
            {

                string productID = goods.goodsAndroidID;
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(productID);
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

                string productID = goods.goodsIOSID;
                ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(productID);
            }
        }
    }

    /// <summary>
    /// Only acts on Android; on iOS the call just replaces curGoods.
    /// </summary>
    public static void consume(StoreGoods goods)
    {
        if (goods != null)
        {
            curGoods = goods;
            if (Application.platform == RuntimePlatform.Android)
            {
                string productID = goods.goodsAndroidID;
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(productID);
            }
        }
    }

    public static bool isInited
    {
        get
        {
            return _isInited;
        }
    }

    #region event

    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Each successful Android purchase is consumed right away, which lets the same gem pack be
        // bought again on Google Play.
        consume(curGoods);
    }

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        // Gems are granted only after consumption succeeds, and the grant is curGoods, not the
        // product inside the purchase.
        UI_StoreUI.GetBuyGoodes(curGoods);
    }

    static void OnProductPurchased(BillingResult result)
    {
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }
        else
        {
            // On failure the player sees a native dialog with the response code and message, and
            // nothing is consumed or granted.
            AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
        }

        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
        Debug.Log(result.purchase.originalJson);
    }

    static void OnProductConsumed(BillingResult result)
    {
        if (result.isSuccess)
        {
            // A failed consume is only logged, so the goods are not granted.
            OnProcessingConsumeProduct(result.purchase);
        }

        Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
    }

    static void OnBillingConnected(BillingResult result)
    {
        // Removes itself first so that only one setup result is handled.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess)
        {
            //Store connection is Successful. Next we loading product and customer purchase details
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        }

        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    static void OnRetrieveProductsFinised(BillingResult result)
    {
        // Removes itself so that only one retrieval result is handled.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.isSuccess)
        {
            // Android counts as ready only from this point.
            _isInited = true;

            //Showing avaiable product titles
            Debug.Log("Loaded products names");
            foreach (GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Products)
            {
                Debug.Log(tpl.Title);
                Debug.Log(tpl.OriginalJson);
            }
        }

        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    #endregion

    #region Ios in app production

    private static void UnlockProducts(string productIdentifier)
    {
        // Grants curGoods, the goods from the last purchase call, whatever productIdentifier
        // names.
        UI_StoreUI.GetBuyGoodes(curGoods);
    }

    #region event

    private static void OnTransactionComplete(IOSStoreKitResult result)
    {
        Debug.Log("OnTransactionComplete: " + result.ProductIdentifier);
        Debug.Log("OnTransactionComplete: state: " + result.State);

        // Purchased and Restored both grant the goods. Deferred does nothing here. Failed is
        // logged, and after the switch it is also shown to the player.
        switch (result.State)
        {
            case InAppPurchaseState.Purchased:
            case InAppPurchaseState.Restored:
                UnlockProducts(result.ProductIdentifier);
                break;
            case InAppPurchaseState.Deferred:
                break;
            case InAppPurchaseState.Failed:
                Debug.Log("Transaction failed with error, code: " + result.Error.Code);
                Debug.Log("Transaction failed with error, description: " + result.Error.Description);
                break;
        }

        if (result.State == InAppPurchaseState.Failed)
        {
            IOSNativePopUpManager.showMessage("Transaction Failed", "Error code: " + result.Error.Code + "\n" + "Error description:" + result.Error.Description);
        }
    }

    private static void OnRestoreComplete(IOSStoreKitRestoreResult res)
    {
        // Only a failed restore is reported; a successful one shows nothing here.
        if (!res.IsSucceeded)
        {
            IOSNativePopUpManager.showMessage("Error: " + res.Error.Code, res.Error.Description);
        }
    }

    private static void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response)
    {
        // Every verification response is shown in a popup, whatever its status.
        IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.status.ToString());
        Debug.Log("ORIGINAL JSON: " + response.originalJSON);
    }

    private static void OnStoreKitInitComplete(ISN_Result result)
    {
        if (result.IsSucceeded)
        {
            // Counts only the products the store marks as available. A failed StoreKit init is not
            // reported.
            int availableProductsCount = 0;
            foreach (IOSProductTemplate tpl in ISN_Singleton<IOSInAppPurchaseManager>.instance.Products)
            {
                if (tpl.IsAvaliable)
                {
                    availableProductsCount++;
                }
            }
            Debug.Log("StoreKit Init Succeeded Available products count: " + availableProductsCount);
        }
    }

    #endregion

    #endregion

    void OnGUI()
    {
        // Lists the active product IDs on screen each GUI pass, but only while an instance of this
        // component exists in a scene; the static methods never create one.
        GUILayout.Label(product01 + "\n" + product02 + "\n" + product03 + "\n" + product04 + "\n" + product05 + "\n" + product06);
    }
}
