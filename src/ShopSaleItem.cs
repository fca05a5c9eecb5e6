/*
 * Fills a special-offer entry from its product: coin count, bonus text, one chosen picture, and
 * one row for each hint type with a positive count. Remove-ads objects show only while ads are
 * still on. A purchase of the product currently being promoted also advances the promotion popup
 * progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopSaleItem : ShopBaseItem
{
    public Text textCoins;
    public Text textPercentMore;
    public GameObject[] removeAdsObjects;
    public GameObject[] normalHintObjects;
    public GameObject[] specificHintObjects;
    public GameObject[] multiHintObjects;
    public GameObject[] halfHintObjects;
    public Text m_NormalHintText;
    public Text m_SpecificlHintText;
    public Text m_MultiHintText;
    public Text m_halfiHintText;
    public Transform m_ListImgTrans;
    /// <summary>
    /// Set in the Inspector; this class's own code never reads it.
    /// </summary>
    public bool isShopItem = false;

    protected override void Initialize()
    {
        base.Initialize();
        if (textCoins != null)
        {
            textCoins.text = iapItem.productCoins.ToString();
        }
        if (textPercentMore != null)
        {
            textPercentMore.text = iapItem.percentMore;
        }
        if (!string.IsNullOrEmpty(iapItem.imageType) && m_ListImgTrans != null)
        {
            // imageType holds a child index of m_ListImgTrans; the chosen child is switched on and
            // the others are left unchanged.
            int imageIndex = int.Parse(iapItem.imageType);
            if (imageIndex < m_ListImgTrans.childCount)
            {
                m_ListImgTrans.GetChild(imageIndex).gameObject.SetActive(true);
            }
        }

        InitHintText(m_NormalHintText, iapItem.curHintProduct.productNormalHint, normalHintObjects);
        InitHintText(m_SpecificlHintText, iapItem.curHintProduct.productFingerHint, specificHintObjects);
        InitHintText(m_MultiHintText, iapItem.curHintProduct.productWordHint, multiHintObjects);
        InitHintText(m_halfiHintText, iapItem.curHintProduct.productSuperHint, halfHintObjects);
        // isRemoveAds comes from the base class; these objects are hidden once ads have been
        // removed.
        SetObjectsActive(!isRemoveAds, removeAdsObjects);
    }

    protected override void BuyProduct()
    {
        base.BuyProduct();
        // The click is reported after the base purchase call.
        ReportDataManager.shop_specialoffer_btn_click();
    }

    public void InitHintText(Text text, float hint, GameObject[] objects)
    {
        // A hint row appears only when its label is assigned and its count is above zero.
        if (text != null && hint > 0)
        {
            text.text = hint.ToString();
            SetObjectsActive(true, objects);
        }
        else
        {
            SetObjectsActive(false, objects);
        }
    }

    /// <summary>
    /// The array must be assigned, even if empty, or the loop throws.
    /// </summary>
    public void SetObjectsActive(bool active, GameObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(active);
        }
    }

    protected override void OnPurchaseSucceed(IapItem item)
    {
        base.OnPurchaseSucceed(item);
        var iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;
        var nextItem = AppFacade.Instance.GetPromoteManager().GetNextPromoteItemType(iapStore);
        // Advances popup progress only when the bought product is the next one promoted for the
        // current store.
        if (nextItem != null && item.productId.Equals(nextItem.productId))
        {
            AppFacade.Instance.GetPromoteManager().AddPopupProgress();
        }
    }
}
