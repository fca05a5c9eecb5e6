/*
 * Shows a subscription product with coin, hint and remove-ads details, inserts its per-period
 * price into three price labels, and opens support, privacy or terms links clicked in the first
 * label. It fills these fields itself and does not call the parent class's Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSubscriptionItem : ShopSaleItem
{
    /// <summary>
    /// Link names expected from the price label's href clicks.
    /// </summary>
    private const string m_SupportKey = "supporturl";
    private const string m_PrivacyKey = "privacyurl";
    private const string m_TermsKey = "termsurl";

    private const string m_SupportUrl = "http://support.apple.com/kb/ht4098";
    private const string m_PrivacyUrl = "https://sites.example/view/privacy";
    private const string m_TermsUrl = "https://sites.example/view/terms";

    public LinkImageText m_textPrice;
    public Text m_textPrice2;
    public Text m_textPrice3;

    protected override void Start()
    {
        // Registered before base.Start.
        m_textPrice.onHrefClick.AddListener(OnHrefClick);
        base.Start();
    }

    protected override void OnDestroy()
    {
        m_textPrice.onHrefClick.RemoveListener(OnHrefClick);
        base.OnDestroy();
    }

    private void OnHrefClick(string hrefName)
    {
        // Unknown link names are ignored.
        switch (hrefName)
        {
            case m_SupportKey:
                Application.OpenURL(m_SupportUrl);
                break;
            case m_PrivacyKey:
                Application.OpenURL(m_PrivacyUrl);
                break;
            case m_TermsKey:
                Application.OpenURL(m_TermsUrl);
                break;
        }
    }

    protected override void Initialize()
    {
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
        SetObjectsActive(!isRemoveAds, removeAdsObjects);

        // Falls back to a dollar sign plus productDollarPrice when productPrice is null.
        string price = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice);
        // Appends the period after the first slash, so productDollarPrice 9.99 with
        // SubscriptionPrice 9.99/month gives $9.99/month; SubscriptionPrice must contain a slash
        // or the index throws.
        price = string.Format("{0}/{1}", price, iapItem.SubscriptionPrice.Split('/')[1]);
        // Each label's existing text is a format string with {0}, and the formatted price replaces
        // it.
        m_textPrice.text = string.Format(m_textPrice.text, price);
        m_textPrice2.text = string.Format(m_textPrice2.text, price);
        m_textPrice3.text = string.Format(m_textPrice3.text, price);
    }

    protected override void OnPurchaseSucceed(IapItem item)
    {
        base.OnPurchaseSucceed(item);
    }
}
