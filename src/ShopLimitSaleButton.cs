/*
 * Shows or hides the limited-sale button. On Start and on purchase-init, it checks whether the
 * sale is active and still within its lifetime. A sale start shows the button. A sale end, a tag
 * change or a successful limit-sale purchase hides it and marks the sale inactive. Listeners exist
 * only between OnEnable and OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopLimitSaleButton : MonoBehaviour
{
    public Button button;
    public ShopClockText clockText;

    private void Start()
    {
        OnPurchaseInitSucceed();
    }

    private void OnEnable()
    {
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseInitSuccessful, OnPurchaseInitSucceed);
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LimitSaleStart, OnLimitSaleStart);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
        // A tag change is handled exactly like the end of the sale.
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LimitSaleTagChange, OnLimitSaleEnd);
        button.onClick.AddListener(OnClick);
    }

    private void OnDisable()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseInitSuccessful, OnPurchaseInitSucceed);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleStart, OnLimitSaleStart);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleTagChange, OnLimitSaleEnd);
        button.onClick.RemoveListener(OnClick);
    }

    private void OnPurchaseSucceed(IapItem item)
    {
        // Only e_LimitSale purchases end the sale; all other types are ignored.
        switch (item.iapType)
        {
            case IapType.e_LimitSale:
                OnClockComplete();
                break;
        }
    }

    private void OnPurchaseInitSucceed()
    {
        // Without business data or a store, the button's visibility is left unchanged.
        if (AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData == null)
        {
            return;
        }
        var iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        if (iapStore == null)
            return;
        if (!AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)//闲置一天后消失
        {
            button.gameObject.SetActive(false);
        }
        else if((DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime).TotalHours < iapStore.LimitedOfferExistTime)
        {
            button.gameObject.SetActive(true);
        }
        else
        {
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
            button.gameObject.SetActive(false);
        }
    }
    private void OnClockComplete()
    {
        button.gameObject.SetActive(false);
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
    }

    private void OnClick()
    {
        UiManager.Instance.ShowDialog(DialogType.LimitSale, DialogShow.REPLACE_CURRENT, null);
        Sound.instance.PlayButton();
    }

    private void OnLimitSaleStart()
    {
        button.gameObject.SetActive(true);
    }

    private void OnLimitSaleEnd()
    {
        OnClockComplete();
    }
}
