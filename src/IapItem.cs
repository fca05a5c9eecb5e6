/*
 * Turns a shop offer received as JsIapItem, whose fields are mostly strings, into typed
 * properties, and adapts subscription and promotion offers to one of their hint bundles.
 * ConvertToThis parses each field that is present and leaves absent ones untouched, so it can also
 * refresh an item that already holds values; a nested attached offer is converted the same way.
 * ConvertIapType then takes hintProducts[index] to set productCoins and curHintProduct, and for a
 * promotion it first chooses the template type from GetUiCount, the number of reward kinds the
 * offer shows. The Unity IAP Product is set separately and kept out of JSON.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using UnityEngine.Purchasing;

public class IapItem
{
    /// <summary>
    /// Leaves every property at its default, the same result ConvertToThis gives for a JsIapItem
    /// whose fields are all empty.
    /// </summary>
    public IapItem()
    {
    }
    public IapItem(JsIapItem data)
    {
        ConvertToThis(data);
    }
    public void ConvertToThis(JsIapItem data)
    {
        // Each field is copied only when the source holds a non-empty value, so a missing field
        // keeps the current value. Numeric texts are parsed without a fallback: a non-numeric text
        // throws FormatException and stops the conversion midway, with the fields before it
        // already set.
        if (data.id != null && data.id != "")
        {
            this.id = Convert.ToInt32(data.id);
        }
        if (data.productId != null && data.productId != string.Empty)
        {
            this.productId = data.productId;
        }
        // An empty array is still copied here, unlike the string fields, which are skipped when
        // empty.
        if (data.preBuyId != null)
        {
            this.preBuyId = data.preBuyId;
        }
        if (data.productCoins != null && data.productCoins != string.Empty)
        {
            this.productCoins = Convert.ToInt32(data.productCoins);
        }
        if (data.productPrice != null && data.productPrice != string.Empty)
        {
            this.productPrice = data.productPrice;
        }
        if (data.productDollarPrice != null && data.productDollarPrice != string.Empty)
        {
            this.productDollarPrice = data.productDollarPrice;
        }
        // The text must be an integer. int.Parse checks that the number is a defined member, then
        // Enum.Parse converts the same text; a number with no member leaves the previous type.
        if (!string.IsNullOrEmpty(data.productType) && Enum.IsDefined(typeof(ProductType), int.Parse(data.productType)))
        {
            this.productType = (ProductType)Enum.Parse(typeof(ProductType), data.productType);
        }
        if (!string.IsNullOrEmpty(data.iapType) && Enum.IsDefined(typeof(IapType), int.Parse(data.iapType)))
        {
            this.iapType = (IapType)Enum.Parse(typeof(IapType), data.iapType);
        }
        if (data.isNoAds != null && data.isNoAds != "")
        {
            // Flags arrive as integers: "0" gives false and any other integer, such as "1" or "2",
            // gives true.
            this.isNoAds = Convert.ToBoolean(int.Parse(data.isNoAds));
        }
        if (data.isBestIap != null && data.isBestIap != "")
        {
            this.isBestIap = Convert.ToBoolean(int.Parse(data.isBestIap));
        }
        if (data.isPopularIap != null && data.isPopularIap != "")
        {
            this.isPopularIap = Convert.ToBoolean(int.Parse(data.isPopularIap));
        }
        if (data.percentMore != null && data.percentMore != "")
        {
            this.percentMore = data.percentMore;
        }
        if (data.isBestIap != null && data.isBestIap != "")
        {
            this.isBestIap = Convert.ToBoolean(int.Parse(data.isBestIap));
        }
        if (!string.IsNullOrEmpty(data.SubscriptionPeriod))
        {
            this.SubscriptionPeriod = data.SubscriptionPeriod;
        }
        if (!string.IsNullOrEmpty(data.SubscriptionPrice))
        {
            this.SubscriptionPrice = data.SubscriptionPrice;
        }
        if (!string.IsNullOrEmpty(data.isFestivalSale))
        {
            this.isFestivalSale = Convert.ToBoolean(int.Parse(data.isFestivalSale));
        }
        if(!string.IsNullOrEmpty(data.piggyround))
        {
            // Convert.ToUInt16 throws OverflowException for values below 0 or above 65535; the
            // same holds for the other ushort fields below.
            this.piggyround = Convert.ToUInt16(data.piggyround);
        }
        if (!string.IsNullOrEmpty(data.piggybanklimitcoins))
        {
            this.piggybanklimitcoins = Convert.ToInt32(data.piggybanklimitcoins);
        }
        if (!string.IsNullOrEmpty(data.piggybankadjustcoins))
        {
            this.piggybankadjustcoins = Convert.ToInt32(data.piggybankadjustcoins);
        }
        if (!string.IsNullOrEmpty(data.piggybankinterval))
        {
            this.piggybankinterval = Convert.ToUInt16(data.piggybankinterval);
        }
        if (!string.IsNullOrEmpty(data.settlementinterval))
        {
            this.settlementinterval = Convert.ToUInt16(data.settlementinterval);
        }
        if (!string.IsNullOrEmpty(data.piggybankmultiple))
        {
            // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever the device
            // language.
            this.piggybankmultiple = float.Parse(data.piggybankmultiple, CultureInfo.InvariantCulture);
        }
        // Each element is converted on its own, and an empty source array gives an empty array.
        if (data.piggybankfreecd != null)
        {
            piggybankfreecd = new int[data.piggybankfreecd.Length];
            for (int i = 0; i < piggybankfreecd.Length;i++)
            {
                piggybankfreecd[i] = Convert.ToInt32(data.piggybankfreecd[i]);
            }
        }
        if (!string.IsNullOrEmpty(data.coinaccumulation))
        {
            this.coinaccumulation = float.Parse(data.coinaccumulation, CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(data.accumulationlimit))
        {
            this.accumulationlimit = Convert.ToInt32(data.accumulationlimit);
        }
        if (!string.IsNullOrEmpty(data.isSubscriptionActivity))
        {
            this.isSubscriptionActivity = Convert.ToBoolean(int.Parse(data.isSubscriptionActivity));
        }
        if (!string.IsNullOrEmpty(data.startTime))
        {
            // Convert.ToDateTime reads the text with the current culture, unlike the float fields
            // above, so the accepted date format depends on the device settings.
            this.startTime = Convert.ToDateTime(data.startTime);
        }

        if (!string.IsNullOrEmpty(data.endTime))
        {
            this.endTime = Convert.ToDateTime(data.endTime);
        }

        if (data.attacthItem != null)
        {
            // The attached offer goes through the same conversion, so an offer attached to it is
            // converted in turn.
            this.attacthItem = new IapItem(data.attacthItem);
        }
        if (!string.IsNullOrEmpty(data.IsFirstShown))
        {
            this.IsFirstShown = Convert.ToBoolean(int.Parse(data.IsFirstShown));
        }
        if (data.curHintProduct != null)
        {
            this.curHintProduct = new HintProduct(data.curHintProduct);
        }
        if (data.hintProducts != null)
        {
            this.hintProducts = new HintProduct[data.hintProducts.Length];
            for (int i = 0; i < hintProducts.Length; i++)
            {
                this.hintProducts[i] = new HintProduct(data.hintProducts[i]);
            }
        }
        if (!string.IsNullOrEmpty(data.imageType))
        {
            this.imageType = data.imageType;
        }
    }
    //Change productcoins for Subscription and Promotion.
    public void ConvertIapType(int index)
    {
        if (this.iapType == IapType.e_Subscription)
        {
            // With no hint list or an index past its end, the subscription keeps its coins and
            // hint product, and nothing is logged.
            if (hintProducts == null || index >= hintProducts.Length) return;
            HintProduct hintProduct = hintProducts[index];

            // Coins and curHintProduct are set together, so the item always names the bundle its
            // coins came from.
            this.productCoins = hintProduct.productCoins;
            curHintProduct = hintProduct;
        }
        else if (this.iapType == IapType.e_Promotion)
        {
            //Set Promotion Type.
            switch (GetUiCount(index))
            {
                // GetUiCount ranges from 1 (coins only) to 6 (coins, no-ads and all four hint
                // kinds), and each count selects its template. For example, a promotion with
                // no-ads and one hint kind counts 3 and becomes e_Promotion_3.
                case 1:
                    this.iapType = IapType.e_Promotion_1;
                    break;
                case 2:
                    this.iapType = IapType.e_Promotion_2;
                    break;
                case 3:
                    this.iapType = IapType.e_Promotion_3;
                    break;
                case 4:
                    this.iapType = IapType.e_Promotion_4;
                    break;
                case 5:
                    this.iapType = IapType.e_Promotion_5;
                    break;
                case 6:
                    this.iapType = IapType.e_Promotion_6;
                    break;
                default:
                    break;
            }

            // The type is already set at this point, so a promotion without a usable hint product
            // still gets its template but keeps its coins. Once the type is no longer e_Promotion,
            // a later call takes neither branch.
            if (hintProducts == null)
                return;
            if (index >= hintProducts.Length)
            {
                BetaLog.Log.Error("hint products out of array.");
                return;
            }

            HintProduct hintProduct = hintProducts[index];

            this.productCoins = hintProduct.productCoins;
            curHintProduct = hintProduct;
        }

    }

    // 礼包 id
    public int id { get; set;}
    // IAP 商品 ID
    public string productId { get; set; }
    public string[] preBuyId { get; set; }
    // 购买礼包获得的金币    
    public int productCoins { get; set; }
    // 礼包价格    
    public string productPrice { get; set; }
    /// <summary>
    /// 美金价格
    /// </summary>
    public string productDollarPrice { get; set; }
    // IAP 商品类型
    public ProductType productType { get; set; }
    // 模板类型    
    public IapType iapType { get; set; }

    // 是否免广告
    public bool isNoAds { get; set; }
    // 是否 BEST IAP
    public bool isBestIap { get; set; }
    // 是否 POPULAR IAP    
    public bool isPopularIap { get; set; }
    // 超你多少    
    public string percentMore { get; set; }
    /// <summary>
    /// 玩家购买是否成功
    /// </summary>
    public bool isPurchaserSucceed { get; set; }
    /// <summary>
    /// 是不是订阅
    /// </summary>
    public bool isSubscription { get; set; }

    //Subscription
    public string SubscriptionPeriod { get; set; }
    public string SubscriptionPrice { get; set; }
   
    //Festival sale
    public bool isFestivalSale { get; set; }
    //增加点钞优惠活动
    public ushort             piggyround            { get; set; }
    public int                piggybanklimitcoins   { get; set; }
    public int                piggybankadjustcoins  { get; set; }
    public ushort             piggybankinterval     { get; set; }
    public ushort             settlementinterval    { get; set; }
    public float              piggybankmultiple     { get; set; }
    public int[]              piggybankfreecd       { get; set; }
    public float              coinaccumulation      { get;set; }
    public int                accumulationlimit     { get; set; }
    public bool isSubscriptionActivity { get; set; }

    public DateTime startTime { get; set; }
    public DateTime endTime { get; set; }

    /// <summary>
    /// Excluded from Newtonsoft.Json serialization, so the store product is neither written nor
    /// read with the rest of the item.
    /// </summary>
    [JsonIgnore]
    public UnityEngine.Purchasing.Product product { get; set; }

    public IapItem attacthItem { get; set; }

    public bool IsFirstShown { get; set; }

    public HintProduct curHintProduct { get; set; }
    public HintProduct[] hintProducts { get; set; }

    /// <summary>
    /// 货币的显示类型
    /// </summary>
    public string imageType { get; set; }

    // 获取有多少种物品
    public int GetUiCount(int index)
    {
        // Starts at 1 for the coins, then adds one for no-ads and one for each hint kind with a
        // positive amount. Example: isNoAds true, productNormalHint 2, productSuperHint 1 and the
        // other hints 0 gives 1 + 1 + 1 + 1 = 4. An index with no hint product counts only coins
        // and no-ads.
        int tmpCount = 1;
        if (isNoAds)
        {
            tmpCount += 1;
        }

        if (hintProducts == null || index >= hintProducts.Length)
            return tmpCount;

        HintProduct hintProduct = hintProducts[index];

        if (hintProduct.productNormalHint > 0)
        {
            tmpCount += 1;
        }
        if (hintProduct.productFingerHint > 0)
        {
            tmpCount += 1;
        }
        if (hintProduct.productWordHint > 0)
        {
            tmpCount += 1;
        }
        if (hintProduct.productSuperHint > 0)
        {
            tmpCount += 1;
        }

        return tmpCount;
    }

}
