public class JsIapItem
{
    public JsIapItem()
    {
    }
    public string id { get; set; }
    /// <summary>
    /// 商品Id
    /// </summary>
    public string productId { get; set; }
    /// <summary>
    /// 预购商品Id
    /// </summary>
    public string[] preBuyId { get; set; }
    /// <summary>
    /// 币值
    /// </summary>
    public string productCoins { get; set; }
    /// <summary>
    /// 显示金额
    /// </summary>
    public string productPrice { get; set; }
    /// <summary>
    /// 美元价格
    /// </summary>
    public string productDollarPrice { get; set; }
    /// <summary>
    /// 商品类型 coin=金币 item=道具
    /// </summary>
    public string productType { get; set; }
    /// <summary>
    /// IAP类型 金币，免广告，never
    /// </summary>
    public string iapType { get; set; }
    /// <summary>
    /// 是否是去广告礼包
    /// </summary>
    public string isNoAds { get; set; }
    /// <summary>
    /// 是否是最划算的IAP
    /// </summary>
    public string isBestIap { get; set; }
    /// <summary>
    /// 是否首选IAP
    /// </summary>
    public string isPopularIap { get; set; }
    /// <summary>
    /// 促销数值
    /// </summary>
    public string percentMore { get; set; }
    /// <summary>
    /// 是否购买成功，本地字段
    /// </summary>
    public string isPurchaserSucceed { get; set; }
    /// <summary>
    /// 是否为Subscription商品
    /// </summary>
    public string isSubscription { get; set; }
    /// <summary>
    /// Subscription Period单位
    /// </summary>
    public string SubscriptionPeriod { get; set; }
    /// <summary>
    /// 商品价格
    /// </summary>
    public string SubscriptionPrice { get; set; }
    /// <summary>
    /// 节日钻石数
    /// </summary>
    public string isFestivalSale { get; set; }
    /// <summary>
    /// 些目圆圈标识
    /// </summary>
    public string piggyround { get; set; }
    /// <summary>
    /// 小猪最大金币
    /// </summary>
    public string piggybanklimitcoins { get; set; }
    /// <summary>
    /// 小猪金币调整值
    /// </summary>
    public string piggybankadjustcoins { get; set; }
    /// <summary>
    /// 小猪存钱间隔
    /// </summary>
    public string piggybankinterval { get; set; }
    /// <summary>
    /// 小猪结算间隔
    /// </summary>
    public string settlementinterval { get; set; }
    /// <summary>
    /// 小猪倍率
    /// </summary>
    public string piggybankmultiple { get; set; }
    /// <summary>
    /// 小猪免费CD
    /// </summary>
    public string[] piggybankfreecd { get; set; }
    /// <summary>
    /// 每日累计
    /// </summary>
    public string coinaccumulation { get; set; }
    /// <summary>
    /// 累计上限
    /// </summary>
    public string accumulationlimit { get; set; }
    /// <summary>
    /// 是否为Subscription活动商品
    /// </summary>
    public string isSubscriptionActivity { get; set; }
    /// <summary>
    /// Subscription 活动开始时间
    /// </summary>
    public string startTime { get; set; }
    /// <summary>
    /// Subscription 活动结束时间
    /// </summary>
    public string endTime { get; set; }
    public JsIapItem attacthItem { get; set; }
    public string IsFirstShown { get; set; }
    public JsHintProduct curHintProduct { get; set; }
    public JsHintProduct[] hintProducts { get; set; }
    public string imageType { get; set; }
}
