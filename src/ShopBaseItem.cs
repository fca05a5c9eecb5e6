/*
 * Base behaviour for a shop button tied to one IapItem. Start fills the price label and wires the
 * click to a purchase request, and the item listens for global purchase events. A successful
 * purchase of this item either plays a coin fly or, for a purchased subscription, opens the
 * success dialog; the owning dialog is then closed. The optional dialog reference drives loading
 * state and close-button control, and every use checks it for null. Subclasses override
 * Initialize, OnPurchaseSucceed and PlayCoinAnimation.
 */
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine;
using System.Collections;

public class ShopBaseItem : MonoBehaviour
{
    /// <summary>
    /// Set before Start, because Initialize reads it there to fill the price.
    /// </summary>
    public IapItem iapItem { get; set; }
    public bool isRemoveAds { get; set; }
    public ShopBaseDialog dialog { get; set; }
    public Text textPrice;
    public Transform coinStart;
    public ClaimCoinComponent CoinComponent;

    protected virtual void Start()
    {
        Initialize();
        GetComponent<Button>().onClick.AddListener(BuyProduct);

        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }
    protected virtual void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveListener(BuyProduct);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }
    protected virtual void BuyProduct()
    {
        BuyProduct(iapItem.productId);
        //点击上报需
        ReportDataManager.Shop_btn_click(iapItem.productId);
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.RecordPlayerClickIap(iapItem.productId);
    }

    protected virtual void Initialize()
    {
        if (iapItem == null || textPrice == null)
            return;

        if (iapItem.productType == ProductType.Subscription)
        {
            // Falls back to productDollarPrice when the store price string is null. The second
            // '/'-separated part of SubscriptionPrice is appended; for example, price "$4.99" and
            // SubscriptionPrice "x/week" give "$4.99/week".
            var priceText = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice);
            var perDayText = iapItem.SubscriptionPrice.Split('/');
            textPrice.text = string.Format("{0}/{1}", priceText, perDayText[1]);
        }
        else
            textPrice.text = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice);
    }
    /// <summary>
    /// Buys the product.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    protected virtual void BuyProduct(string productId)
    {
        if (dialog != null)
            dialog.StartLoading();

        // The offline check runs only when a dialog exists. When offline, it shows a message and
        // restores the close button without calling the purchaser.
        if (dialog != null && Application.internetReachability == NetworkReachability.NotReachable)
        {
            UiManager.Instance.ShowMessage(Language.Get("CHECK_CONNECTION"));
            dialog.StopLoading();
            dialog.SetCloseButtonCanClick();
            return;
        }
        if (dialog != null)
            dialog.CloseInteractable();

        AppFacade.Instance.GetDataManager().ShopData.ClickShopItem = true;
        AppFacade.Instance.GetPurchaserManager().BuyProductId(productId);
        Sound.instance.PlayButton();
    }

    protected virtual void OnPurchaseSucceed(IapItem item)
    {
        if (item == null)
            return;

        // Every item receives every successful purchase. Only the matching product animates, yet
        // each receiving item makes its first child Button non-interactable.
        if (item.productId.Equals(iapItem.productId))
        {
            PlayCoinAnimation();
        }
        GetComponentInChildren<Button>().interactable = false;
    }

    protected virtual void OnPurchaseFailed()
    {
    }

    protected virtual void OnClose()
    {
        if (dialog != null)
            UiManager.Instance.CloseCurrentDialog();
    }

    protected virtual void PlayCoinAnimation()
    {
        if (iapItem.productType == ProductType.Subscription && iapItem.isPurchaserSucceed)
        {
            if (dialog != null)
                dialog.SetCloseButtonCanClick();
            OnClose();
            UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, iapItem);
        }
        else
        {
            StartCoroutine(PlayCoinAnimationCoroutine());
        }
    }
    /// <summary>
    /// Lifts the coin entrance above the shop while coins fly. After a further 0.3 s it re-enables
    /// the dialog's close button, closes the dialog and hides the entrance after 2.
    /// </summary>
    IEnumerator PlayCoinAnimationCoroutine()
    {
        var coinEntrance = UnityEngine.Object.FindObjectOfType<CoinEntrance>();
        if (PlayMaster.instance != null)
        {
            PlayMaster.instance.JoinHighestUIGroup(coinEntrance.transform);
        }
        yield return CoinComponent.PlayCoinAnimation(coinStart);
        yield return new WaitForSeconds(0.3f);
        if (dialog != null)
            dialog.SetCloseButtonCanClick();
        OnClose();
        coinEntrance.HideSelfDelay(2);
    }
    protected virtual void ShowSuccessDialog()
    {
        switch (iapItem.iapType)
        {
            case IapType.e_NoAds://在当关实现
                break;
            default:
                UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, iapItem);
                break;
        }
    }
}
