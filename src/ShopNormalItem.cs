/*
 * Coin-pack item that, after the base setup, shows the coin count and percent-more text, and shows
 * the no-ads markers only when isNoAds is set.
 */
using UnityEngine.UI;

public class ShopNormalItem : ShopRemoveAdItem
{
    public Text textCoins;
    public Text textPercentMore;
    public UnityEngine.GameObject[] noAdsObj;

    protected override void Initialize()
    {
        base.Initialize();
        textCoins.text = iapItem.productCoins.ToString();
        textPercentMore.text = iapItem.percentMore;
        for (int i = 0; i < noAdsObj.Length; i++)
        {
            noAdsObj[i].gameObject.SetActive(iapItem.isNoAds);
        }
    }
}
