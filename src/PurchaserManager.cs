/*
 * Runs in-app purchases through Unity IAP: it initializes the store from the server product list,
 * starts purchases, and for each store purchase sends the receipt to the server while the
 * transaction stays pending. The server reply is matched to a pending product by transaction id.
 * The product is then either delivered through HandlePendingPurchase, which grants coins, hints,
 * ad removal or subscription by product type, or confirmed without delivery. Store prices are
 * copied into the business config items only once both the store and the business data are ready,
 * tracked by two flags. After a successful server check, every registered analytics handler is
 * told of the delivered item.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using System.Linq;

/// <summary>
/// Unity IAP calls back into this component through IStoreListener: OnInitialized or
/// OnInitializeFailed after initialization, then ProcessPurchase or OnPurchaseFailed for each
/// purchase.
/// </summary>
public class PurchaserManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the controller outlives this component; Start skips re-initialization when it is
    /// already set. IsInitialized also tests it.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// Built in InitializePurchasing and used only by GetValidateRiceipt, the local fallback check
    /// on the LoginFail server reply.
    /// </summary>
    private CrossPlatformValidator m_Validator;
    /// <summary>
    /// Products whose receipts were sent to the server and whose transactions are still open.
    /// OnValidateReceipt looks them up by transactionID against the reply's order_id.
    /// </summary>
    private List<Product> m_PendingProducts;
    /// <summary>
    /// One handler per analytics key; every value receives the delivered IapItem after a successful
    /// server check.
    /// </summary>
    private Dictionary<IapAnalyticsEvent, IapHandlerMessage> m_HandlerMessageList;
    /// <summary>
    /// Set once business data has been seen. OnInitialized only copies prices into the config items
    /// when this is true.
    /// </summary>
    private bool m_BusinessLoad;
    /// <summary>
    /// Guards the PurchaseInitSuccessful event so it fires at most once, however many times prices
    /// are reapplied.
    /// </summary>
    private bool m_InitStore;
    private const string m_LogTag = "PurchaserManager";
    /// <summary>
    /// Passed to the Google Play configuration in InitializePurchasing before the products are
    /// added.
    /// </summary>
    private const string m_GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    private void Awake()//监听数据加载成功
    {
        // Both the success and the failure event run the same handler, since the handler reads
        // whatever business data the data manager currently holds.
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
        m_HandlerMessageList = new Dictionary<IapAnalyticsEvent, IapHandlerMessage>();
        m_PendingProducts = new List<Product>();
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
        // Clearing handlers here drops the analytics handlers registered in Start along with this
        // component.
        ClearHandler();
    }

    private void Start()
    {
        OnLoadBusinessData();//启动时本地商业化配置已经加载, 线上配置也可能已经到达
        if (m_StoreController == null)
            InitializePurchasing();
        // Server replies to receipt validation requests, sent from ProcessPurchase, arrive in
        // OnValidateReceipt through this registration.
        AppFacade.Instance.GetNetWorkManager().SetHandler((int)NetWorkType.VALIDATE_RECEIPT, OnValidateReceipt);
        SetIapEventHandler(IapAnalyticsEvent.CustomEvent, new CustomIapEventHandler());
        SetIapEventHandler(IapAnalyticsEvent.FacebookEvent, new FacebookIapEventHandler());
        SetIapEventHandler(IapAnalyticsEvent.AdjustEvent, new AdjustIapEventHandler());
        SetIapEventHandler(IapAnalyticsEvent.AppsflyerEvent, new AppsflyerIapEventHandler());
        SetIapEventHandler(IapAnalyticsEvent.FlurryEvent, new FlurryIapEventHandler());
        SetIapEventHandler(IapAnalyticsEvent.FabricEvent, new FabricIapEventHandler());
    }

    //商业化数据加载成功
    private void OnLoadBusinessData()
    {
        // Returns quietly when no business data or store section exists; the flag stays unset, so
        // a later load event can still complete the price setup.
        var businessData = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData;
        if (businessData == null || businessData.IapStore == null)
            return;
        var iapList = businessData.IapStore.GetIapItems();
        for (int i = 0; i < iapList.Count; i++)
        {
            // Marks config items that ShopData already records as bought, so a config reload keeps
            // purchased state.
            if (AppFacade.Instance.GetDataManager().ShopData.IsPurchaserSucceed(iapList[i].productId))
                iapList[i].isPurchaserSucceed = true;
        }
        // Whichever of store initialization and business data arrives second applies the prices:
        // here if the store is ready, otherwise OnInitialized does it.
        if (IsInitialized())
            InitializeProductPrice();
        if (!m_BusinessLoad)
            m_BusinessLoad = true;
    }

    //根据商业化配置表，设置本地化的价格
    private void InitializeProductPrice()
    {
        var businessData = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData;
        if (businessData == null || businessData.IapStore == null)
            return;
        var iapList = businessData.IapStore.GetIapItems();
        for (int i = 0; i < iapList.Count; i++)
        {
            // The price comes from the server product list, which OnInitialized filled with the
            // store's localized prices, not from the store controller directly.
            IapServerPruduct pruduct = AppFacade.Instance.GetDataManager().ShopData.GetIapProduct(iapList[i].productId);
            if (pruduct != null)
                iapList[i].productPrice = pruduct.productLocalizedPrice;
            else
                DebugInfo(string.Format("local config no exist product {0}", iapList[i].productId));
        }
        if (!m_InitStore)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseInitSuccessful);
            m_InitStore = true;
        }
    }

    /// <summary>
    /// Registers every product of ShopData.ServerProductList with the store, so the server list
    /// must be loaded before this runs; products missing from it cannot be bought later.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
            return;

        DebugInfo("Purchaser is initializing.");
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        Dictionary<string, IapServerPruduct> products = AppFacade.Instance.GetDataManager().ShopData.ServerProductList;
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(m_GooglePublicKey);
        foreach (var item in products.Values)
        {
            // productType is stored as a numeric string and cast to Unity's ProductType, so "0" is
            // Consumable, "1" NonConsumable and "2" Subscription; a non-numeric value makes
            // int.Parse throw and stops initialization.
            builder.AddProduct(item.id, (ProductType)int.Parse(item.productType));
        }
        m_Validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        // Initialization is asynchronous; the result comes back in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        ReportDataManager.IapBeginInit();
    }

    public bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so a failed initialization leaves
        // this false.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string productId)
    {
        BuyProductId(productId);
    }

    public void BuyProductId(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an id that was not registered in InitializePurchasing, which
            // lands in the not-available branch below.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                // Only starts the store flow; the outcome arrives later in ProcessPurchase or
                // OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
                ReportDataManager.BuyStartUnityIap(productId);
                DebugInfo(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
            }
            else
            {
                UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des7"));
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
                ReportDataManager.BuyFailedNotAvailableToPurchase(productId);
                DebugInfo("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des1"));
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
            ReportDataManager.BuyFailedNotInitialized(productId);
            DebugInfo("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des3"));
            ReportDataManager.RestoreFailNotInitilized();
            DebugInfo("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore is offered only on Apple platforms; every other platform gets the unsupported
        // message.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            DebugInfo("RestorePurchases started ...");
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports success or failure; restored items themselves come back
            // one by one through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                if (!result)
                    ReportDataManager.RestoreFail();
                DebugInfo("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
            ReportDataManager.RestoreStart();
        }
        else
        {
            UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des4"));
            ReportDataManager.RestoreFailPlatformError();
            DebugInfo("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // These assignments are what make IsInitialized true for every later call.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        DebugInfo("初始化内购完成" + controller.products.all.Length);
        var products = AppFacade.Instance.GetDataManager().ShopData.ServerProductList;
        foreach (var item in products.Values)
        {
            Product pro = m_StoreController.products.WithID(item.id);
            if (pro != null && !string.IsNullOrEmpty(pro.metadata.localizedPriceString))
            {
                // Strips uppercase letters from the store's price text, so "US$0.99" becomes
                // "$0.99" and "HK$8.00" becomes "$8.00"; symbols and digits are kept.
                string price = Regex.Replace(pro.metadata.localizedPriceString, "[A-Z]", string.Empty);
                item.productLocalizedPrice = price;
            }
        }
        // If business data is not loaded yet, OnLoadBusinessData applies the prices once it
        // arrives.
        if (m_BusinessLoad)
            InitializeProductPrice();
        ReportDataManager.ShopInitSuccess();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseInitFailer);
        ReportDataManager.IapFailInit();
        DebugInfo("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A receipt without a payload, or no product at all, falls through to Complete, which
        // closes the transaction without delivering anything.
        if (args.purchasedProduct != null)//验证
        {
            LogTag.LogNetWorkInfo("receipt:" + args.purchasedProduct.receipt);
            UnifiedReceipt unified = JsonConvert.DeserializeObject<UnifiedReceipt>(args.purchasedProduct.receipt);
            if (unified != null && !string.IsNullOrEmpty(unified.Payload))
            {
                // Added before the request is sent, so the server reply can find it by transaction
                // id.
                m_PendingProducts.Add(args.purchasedProduct);
                UnityChannelPurchaseReceipt unityReceipt = JsonConvert.DeserializeObject<UnityChannelPurchaseReceipt>(unified.Payload);
                Request.OpValidateReceipt(unityReceipt.json, unityReceipt.signature);
                // Pending keeps the store transaction open until OnValidateReceipt confirms it
                // through ConfirmPendingPurchase.
                return PurchaseProcessingResult.Pending;
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    private void OnValidateReceipt(IHttpMessage message)
    {
        Product pendingProduct = null;
        ResponseValidateReceipt receiptData = null;
        try
        {
            // A malformed reply is caught and logged, leaving receiptData null for the check
            // below.
            receiptData = JsonConvert.DeserializeObject<ResponseValidateReceipt>(message.Data);
        }
        catch (Exception e)
        {
            LogTag.LogNetWorkInfo("Deserialize error: " + e.Message);
        }
        // On an unreadable reply the product is not removed from the pending list and its
        // transaction is not confirmed; only the failure event is raised.
        if (receiptData == null)
        {
            OnValidateFailed();
            return;
        }
        // Codes not listed in the switch fall through with no effect on the pending list or the
        // store.
        ResponsesCode code = (ResponsesCode)receiptData.code;
        switch (code)
        {
            case ResponsesCode.ValidateReceiptSuccess:
                pendingProduct = m_PendingProducts.Find(x => x.transactionID == receiptData.order_id);
                if (pendingProduct == null)
                {
                    OnValidateFailed();
                    break;
                }
                m_PendingProducts.Remove(pendingProduct);
                // When msg is true, the item is delivered and reported to the analytics handlers;
                // when false, the transaction is closed without delivery.
                if (receiptData.msg)//是不是假单
                {
                    var iapItem = HandlePendingPurchase(pendingProduct);
                    if (iapItem != null)
                    {
                        // Handlers are notified only here; the LoginFail branch delivers without
                        // notifying them.
                        foreach (var log in m_HandlerMessageList.Values)
                        {
                            log.OnRevMessage(iapItem);
                        }
                    }
                    LogTag.LogNetWorkInfo("校验成功,这是一个假单.");
                }
                else
                {
                    m_StoreController.ConfirmPendingPurchase(pendingProduct);//不发货, 只结束交易
                    OnValidateFailed();
                    UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des7"));
                    LogTag.LogNetWorkInfo("校验失败,这是一个假单.");
                }
                break;
            case ResponsesCode.ValidateReceiptAuthenticationFail:
            case ResponsesCode.ValidateReceiptOrderRepeat:
                // Both codes close the transaction without delivery. RemoveAll drops every pending
                // entry sharing this order id, not just the first.
                pendingProduct = m_PendingProducts.Find(x => x.transactionID == receiptData.order_id);
                if (pendingProduct != null)
                    m_StoreController.ConfirmPendingPurchase(pendingProduct);//不发货, 只结束交易
                m_PendingProducts.RemoveAll(x => x.transactionID == receiptData.order_id);
                OnValidateFailed();
                UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des7"));
                break;
            // The reply carries no usable order here, so the oldest pending product is taken and
            // checked locally with the validator instead of the server.
            case ResponsesCode.LoginFail:
                if (m_PendingProducts.Count > 0)
                {
                    pendingProduct = m_PendingProducts[0];
                    m_PendingProducts.Remove(pendingProduct);
                    // A null result, from an invalid receipt or an empty result list, counts as
                    // failure.
                    if (GetValidateRiceipt(pendingProduct) != null)
                    {
                        HandlePendingPurchase(pendingProduct);
                    }
                    else
                    {
                        OnValidateFailed();
                        UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des7"));
                    }
                }
                break;
        }
    }

    //校验没有通过: 通知商店结束等待, 下次发货不再当作点击购买
    private void OnValidateFailed()
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
        AppFacade.Instance.GetDataManager().ShopData.ClickShopItem = false;
    }

    /// <summary>
    /// Resolves the config item for a product and delivers it, returning null when no item is
    /// found. The item is looked up in the business store config first, then in the piggy bank's
    /// showing list, then built from the server product.
    /// </summary>
    private IapItem HandlePendingPurchase(Product product)
    {
        if (product == null)
            return null;
        var def = product.definition;
        var businessData = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData;
        if (businessData.IapStore == null)
        {
            UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des8"));
            return null;
        }
        IapItem iapItem = businessData.IapStore.GetIapItemById(def.id);
        if (iapItem == null)
        {
            var list = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;
            if (list != null)
            {
                iapItem = list.Find(x => x.productId == def.id);
            }
            if (iapItem == null)
            {
                var pruduct = AppFacade.Instance.GetDataManager().ShopData.GetIapProduct(def.id);
                if (pruduct != null)
                {
                    iapItem = pruduct.ConvertToIapItem();
                }
                else
                {
                    UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des8"));
                    DebugInfo(string.Format("商业化配置表没有找到对应的内购id [{0}]", def.id));
                    return null;
                }
            }
        }
        DebugInfo(string.Format("ProcessPurchase: PASS. Product: '{0}'", def.id));
        // Attaching the product lets the success dialog and the handlers read the store data of
        // this purchase.
        iapItem.product = product;
        iapItem.isPurchaserSucceed = true;
        // The type handlers read ShopData.ClickShopItem, so it must be reset only after them, as
        // the next line does.
        switch (def.type)
        {
            case ProductType.Consumable:
                PurchaseConsumable(iapItem);
                break;
            case ProductType.NonConsumable:
                PurchaseNonConsumable(iapItem);
                break;
            case ProductType.Subscription:
                PurchaseSubscription(iapItem);
                break;
        }
        AppFacade.Instance.GetDataManager().ShopData.ClickShopItem = false;
        // Confirming last closes the store transaction only after the rewards have been granted.
        m_StoreController.ConfirmPendingPurchase(product);
        return iapItem;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        switch (failureReason)
        {
            case PurchaseFailureReason.UserCancelled:
                UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des5"));
                break;
            case PurchaseFailureReason.DuplicateTransaction:
                UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des6"));
                break;
            case PurchaseFailureReason.PurchasingUnavailable:
            case PurchaseFailureReason.ExistingPurchasePending:
            case PurchaseFailureReason.ProductUnavailable:
            case PurchaseFailureReason.SignatureInvalid:
            case PurchaseFailureReason.PaymentDeclined:
            case PurchaseFailureReason.Unknown:
                UiManager.Instance.ShowMessage(Language.Get("Purchase_Failed_Des7"));
                break;
            // A failure reason not listed above throws here, and the failure event, report and
            // flag reset below are skipped.
            default:
                throw new ArgumentOutOfRangeException("failureReason", failureReason, null);
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
        ReportDataManager.ShopFailed(product, failureReason);
        // Resetting the click flag makes a later delivery of the same product be treated as a
        // restore, not a shop purchase.
        AppFacade.Instance.GetDataManager().ShopData.ClickShopItem = false;
        DebugInfo(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    //加入消耗品数据 通知订单界面 弹出购买物品列表
    private void PurchaseConsumable(IapItem item)
    {
        // A piggy bank purchase pays out the saved balance times the item's multiple, rounded
        // down; for example, a balance of 120 with multiple 1.5 credits 180 coins. This path
        // grants no hints.
        if (item.iapType == IapType.e_PiggyBank)
        {
            int piggybankCurrency = Mathf.FloorToInt(AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance * item.piggybankmultiple);
            item.productCoins = piggybankCurrency;
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(piggybankCurrency);
            // After the payout the bank starts over: balance emptied, showing list cleared, level
            // raised and account level reset.
            AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = 0;
            AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = piggybankCurrency;
            AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList = new List<IapItem>();
            AppFacade.Instance.GetDataManager().PiggyBankData.Level++;
            AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel = 0;
            AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount++;
            var businessData = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData;
            var store = businessData.IapStore;
            // PiggyBankMaxCount is converted to an int; once PurchaseCount reaches it, for example
            // a third purchase with a limit of 3, the piggy bank is turned off.
            var count = Convert.ToInt32(store.PiggyBankMaxCount);
            if (AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount >= count)
            {
                AppFacade.Instance.GetDataManager().PiggyBankData.IsActive = false;
            }
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
        }
        else
        {
            PurchaseHint(item);
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(item.productCoins);
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
        }
        // The success dialog is deferred through TimersManager instead of opening during delivery;
        // it replaces the current dialog.
        TimersManager.SetTimer(this, 1, 1, () =>
        {
            UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, item);
        });
    }

    private void PurchaseNonConsumable(IapItem item)//加入非消耗品数据 
    {
        // Ad removal is granted on every delivery of a non-consumable, whether it came from a
        // click or a restore.
        AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd = true;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RemoveAd);
        // A delivery after a shop click also grants the bundled hints and coins. Any other
        // delivery, such as a restore, only disables ads and shows the restore message.
        if (AppFacade.Instance.GetDataManager().ShopData.ClickShopItem)
        {
            PurchaseHint(item);
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(item.productCoins);
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
            TimersManager.SetTimer(this, 1, 1, () =>
            {
                UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, item);
            });
        }
        else
        {
            AppFacade.Instance.GetAdManager().DisableAD();
            UiManager.Instance.ShowMessage(Language.Get("RESTORE_SUCCESSFUL"));
        }
    }

    //订阅：设置订阅状态并开始定时发放提示
    private void PurchaseSubscription(IapItem item)
    {
        // The timer event fires only when subscription state turns on, so a renewal delivered
        // again does not start a second timer.
        if (!AppFacade.Instance.GetDataManager().PlayerData.IsSubscription)
        {
            AppFacade.Instance.GetDataManager().PlayerData.IsSubscription = true;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SubscriptionBeginTimer);
        }
        // Coins and hints are granted only for a shop click, and no success dialog is shown for
        // subscriptions.
        if (AppFacade.Instance.GetDataManager().ShopData.ClickShopItem)
        {
            PurchaseHint(item);
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(item.productCoins);
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
        }
    }

    private void PurchaseHint(IapItem item)
    {
        // Each of the four hint counts comes from the item's current hint product; a count of zero
        // adds nothing and unlocks nothing.
        int normalHint = item.curHintProduct.productNormalHint;
        AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(normalHint);
        int fingerHint = item.curHintProduct.productFingerHint;
        AppFacade.Instance.GetDataManager().SkillData.AddFingerHintCount(fingerHint);
        int wordHint = item.curHintProduct.productWordHint;
        AppFacade.Instance.GetDataManager().SkillData.AddWordHintCount(wordHint);
        int superHint = item.curHintProduct.productSuperHint;
        AppFacade.Instance.GetDataManager().SkillData.AddSuperHintCount(superHint);
        // A hint bought unlocks its button before its level.
        if (normalHint > 0)
            AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH1 = true;
        if (fingerHint > 0)
            AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH2 = true;
        if (wordHint > 0)
            AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH3 = true;
        if (superHint > 0)
            AppFacade.Instance.GetDataManager().UserGuideData.PurchaseUnlockH4 = true;
        // Listeners get the four counts in the order normal, finger, word, super.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseHint, normalHint, fingerHint, wordHint, superHint);
    }

    /// <summary>
    /// Checks a receipt locally with the cross-platform validator and returns the last result, or
    /// null if validation yields no results.
    /// </summary>
    public IPurchaseReceipt GetValidateRiceipt(Product p)
    {
        try
        {
            var results = m_Validator.Validate(p.receipt);
            var result = results.LastOrDefault();
            for (int i = 0; i < results.Length; i++)
            {
                DebugInfo("Validate" + i + results[i].purchaseDate);
            }
            return result;
        }
        catch (IAPSecurityException e)
        {
            DebugInfo("Validate Invalid receipt, not unlocking content " + e.Message);
            return null;
        }
    }

    private void SetIapEventHandler(IapAnalyticsEvent key, IapHandlerMessage handler)
    {
        // The first handler registered for a key wins; a later call with the same key is ignored.
        if (!m_HandlerMessageList.ContainsKey(key))
        {
            m_HandlerMessageList.Add(key, handler);
        }
    }

    private void ClearHandler()
    {
        m_HandlerMessageList.Clear();
    }

    /// <summary>
    /// DebugInfo messages pass through here; receipt and validation reply logs use
    /// LogTag.LogNetWorkInfo instead.
    /// </summary>
    private void DebugInfo(string str)
    {
        BetaLog.Log.InfoFormat(str, true);
    }
}
