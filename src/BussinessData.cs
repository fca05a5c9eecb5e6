using System;


//业务基础类
public class BusinessData
{
    /// <summary>
    /// 配置名称
    /// </summary>
    public string ConfigName;

    /// <summary>
    /// 广告配置
    /// </summary>
    public UserConfigADs ConfigADs;

    /// <summary>
    /// 商店配置
    /// </summary>
    public IapStore ConfigStoreData;

    /// <summary>
    /// 提示价格配置
    /// </summary>
    public ConfigHint ConfigHintPrice;

    public BusinessData()
    {
    }

    public BusinessData(JsBusinessData data)
    {
        ConvertToThis(data);
    }

    /// <summary>
    /// 将服务器接送为c#类
    /// </summary>
    /// <param name="data"></param>
    public void ConvertToThis(JsBusinessData data)
    {
        ConfigName = data.ConfigName;
        ConfigADs = new UserConfigADs(data.ConfigADs);
        ConfigStoreData = new IapStore(data.ConfigStoreData);
        ConfigHintPrice = new ConfigHint(data.ConfigHintPrice);

    }
    /// <summary>
    /// 转换ItemType为int类型
    /// </summary>
    public void ConverIapType(int multiple)
    {
        if (ConfigStoreData != null)
        {
            ConfigStoreData.ConvertIapType(multiple);
        }
    }

    public IapStore IapStore { get { return this.ConfigStoreData; } }
}

/// <summary>
/// 除了购买物品获得的方式外的物品项
/// </summary>
public class ConfigHint
{
    /// <summary>
    /// 基础提示价格
    /// </summary>
    public ushort CoinsNormalHint1;
    /// <summary>
    /// 爆炸提示价格
    /// </summary>
    public ushort CoinsFingerHint2;
    /// <summary>
    /// 开字母价格
    /// </summary>
    public ushort CoinsWordHint3;
    /// <summary>
    /// 超级提示价格
    /// </summary>
    public ushort CoinsSuperHint4;
    public ConfigHint(JsConfigHint hint)
    {
        if (hint == null)
        {
            return;
        }
        this.CoinsNormalHint1 = Convert.ToUInt16(hint.CoinsNormalHint1);
        this.CoinsFingerHint2 = Convert.ToUInt16(hint.CoinsFingerHint2);
        this.CoinsWordHint3 = Convert.ToUInt16(hint.CoinsWordHint3);
        this.CoinsSuperHint4 = Convert.ToUInt16(hint.CoinsSuperHint4);
    }

}
/// <summary>
/// 用户配置广告，类型与ConfigAds类，关键数值
/// </summary>
public class UserConfigADs
{
    /// <summary>
    /// 商店视频广告
    /// </summary>
    public ShopRewardVideoConfig ShopRewardVideoConfig;
    /// <summary>
    /// 游戏界面的视频广告
    /// </summary>
    public GamePlayRewardVideoConfig GamePlayRewardVideoConfig;
    /// <summary>
    /// 金币不足的视频广告
    /// </summary>
    public LackCoinRewardVideoConfig LackCoinRewardVideoConfig;
    public BonusWordRewardVideoConfig BonusWordRewardVideoConfig;
    /// <summary>
    /// 子世界结算界面的视频广告
    /// </summary>
    public SubworldRewardVideoConfig SubworldRewardVideoConfig;
    /// <summary>
    /// 游戏界面超时视频广告
    /// </summary>
    public WrongWordRewardVideoConfig WrongWordRewardVideoConfig;
    /// <summary>
    /// 视频间隔时间（单位：小时）
    /// </summary>
    public int VideoCycleHours;
    /// <summary>
    /// 视频显示总次数
    /// </summary>
    public int VideoMaxCount;

    /// <summary>
    /// 插屏广告:商店打开几次后出现间隔插屏广告
    /// </summary>
    public int InterstitialShopOpenTimes;
    /// <summary>
    /// 插屏广告:游戏打开几秒钟后可出现插屏广告
    /// </summary>
    public int InterstitialCompleteWaitTime;
    /// <summary>
    /// 插屏广告:关卡数达到几以上后可出现间隔插屏广告
    /// </summary>
    public int InterstitialBeginLevel;
    /// <summary>
    /// 插屏广告:插屏广告显示总次数
    /// </summary>
    public int InterstitialMaxCount = 0;
    /// <summary>
    /// 关卡数达到几以上后可出现 banner广告
    /// </summary>
    public int BannerBeginLevel;

    public UserConfigADs(JsUserConfigADs data)
    {
        ConvertToThis(data);
    }

    /// <summary>
    /// 将服务器接送为c#类
    /// </summary>
    /// <param name="data"></param>
    public void ConvertToThis(JsUserConfigADs data)
    {

        this.VideoCycleHours = data.VideoCycleHours;
        this.VideoMaxCount = data.VideoMaxCount;
        this.InterstitialShopOpenTimes = data.InterstitialShopOpenTimes;
        this.InterstitialCompleteWaitTime = data.InterstitialCompleteWaitTime;
        this.InterstitialBeginLevel = data.InterstitialBeginLevel;
        this.InterstitialMaxCount = data.InterstitialMaxCount;
        this.BannerBeginLevel = data.BannerBeginLevel;
        this.ShopRewardVideoConfig = new ShopRewardVideoConfig(data.ShopRewardVideoConfig);
        this.GamePlayRewardVideoConfig = new GamePlayRewardVideoConfig(data.GamePlayRewardVideoConfig);
        this.LackCoinRewardVideoConfig = new LackCoinRewardVideoConfig(data.LackCoinRewardVideoConfig);
        this.BonusWordRewardVideoConfig = new BonusWordRewardVideoConfig(data.BonusWordRewardVideoConfig);
        this.SubworldRewardVideoConfig = new SubworldRewardVideoConfig(data.SubworldRewardVideoConfig);
        // A config without the wrong-word block leaves it null, which AdManager treats as closed.
        if (data.WrongWordRewardVideoConfig != null)
        {
            this.WrongWordRewardVideoConfig = new WrongWordRewardVideoConfig(data.WrongWordRewardVideoConfig);
        }
       
    }


}
/// <summary>
/// 视频奖励配置
/// </summary>
public class BaseRewardVideoConfig
{
    /// <summary>
    /// 开启
    /// </summary>
    public bool IsShown;
    /// <summary>
    /// 开始等级
    /// </summary>
    public int BeginLevel;
    /// <summary>
    /// 金币奖励
    /// </summary>
    public int RewardCoin;
    /// <summary>
    /// 锤子奖励
    /// </summary>
    public bool RewardHint;
    /// <summary>
    /// 视频出现等待时间
    /// </summary>
    public int VideoWaitTime;
    public BaseRewardVideoConfig(JsBaseRewardVideoConfig data)
    {
        ConvertToThis(data);
    }
    /// <summary>
    /// 将服务器接送为c#类
    /// </summary>
    /// <param name="data"></param>
    public void ConvertToThis(JsBaseRewardVideoConfig data)
    {
        this.IsShown = data.IsShown;
        this.BeginLevel = data.BeginLevel;
        this.RewardCoin = data.RewardCoin;
        this.RewardHint = data.RewardHint;
        this.VideoWaitTime = data.VideoWaitTime;
    }
}

/// <summary>
/// 商店的视频奖励配置
/// </summary>
public class ShopRewardVideoConfig : BaseRewardVideoConfig
{
    public ShopRewardVideoConfig(JsShopRewardVideoConfig data) : base(data) { }
}

/// <summary>
/// 游戏界面的视频奖励配置
/// </summary>
public class GamePlayRewardVideoConfig : BaseRewardVideoConfig
{
    /// <summary>
    /// 答错次数
    /// </summary>
    public int WrongTimes;
    public GamePlayRewardVideoConfig(JsGamePlayRewardVideoConfig data) : base(data)
    {
        this.WrongTimes = data.WrongTimes;
    }
}

/// <summary>
/// 金币不足的视频奖励配置
/// </summary>
public class LackCoinRewardVideoConfig : BaseRewardVideoConfig
{
    /// <summary>
    /// 金币数额
    /// </summary>
    public int LackCoins;
    /// <summary>
    /// 跳过次数
    /// </summary>
    public int CloseTimes;
    public LackCoinRewardVideoConfig(JsLackCoinRewardVideoConfig data) : base(data)
    {
        this.LackCoins = data.LackCoins;
        this.CloseTimes = data.CloseTimes;
    }
}

/// <summary>
/// 奖励词的视频奖励配置
/// </summary>
public class BonusWordRewardVideoConfig : BaseRewardVideoConfig
{
    public BonusWordRewardVideoConfig(JsBonusWordRewardVideoConfig data) : base(data) { }
}

/// <summary>
/// 子世界胜利的视频奖励配置
/// </summary>
public class SubworldRewardVideoConfig : BaseRewardVideoConfig
{
    public SubworldRewardVideoConfig(JsSubworldRewardVideoConfig data) : base(data) { }
}

/// <summary>
/// 游戏界面错误词语的视频奖励配置
/// </summary>
public class WrongWordRewardVideoConfig : BaseRewardVideoConfig
{
    /// <summary>
    /// 金币数额
    /// </summary>
    public int MinCoin;
    /// <summary>
    /// 第一次错误提示
    /// </summary>
    public int FirstWrongTimes;
    /// <summary>
    /// 提示间隔错误次数
    /// </summary>
    public int RepeatInterval;
    /// <summary>
    /// 关卡中最多出现数量
    /// </summary>
    public int MaxShowTimesPerLevel;
    /// <summary>
    /// 可跳过次数
    /// </summary>
    public int CloseTimes;
    public WrongWordRewardVideoConfig(JsWrongWordRewardVideoConfig data) : base(data)
    {
        this.MinCoin = data.MinCoin;
        this.FirstWrongTimes = data.FirstWrongTimes;
        this.RepeatInterval = data.RepeatInterval;
        this.MaxShowTimesPerLevel = data.MaxShowTimesPerLevel;
        this.CloseTimes = data.CloseTimes;
    }
}
