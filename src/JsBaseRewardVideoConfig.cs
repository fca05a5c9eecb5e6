public class JsBaseRewardVideoConfig
{
    public bool IsShown;//商店是否显示
    public int BeginLevel;//开始关卡(小于该关卡显示普通广告)
    public int RewardCoin;//奖励硬币
    public bool RewardHint;//奖励提示
    public int VideoWaitTime;//等待时间
}

/// <summary>
/// 商店激励视频广告配置
/// </summary>
public class JsShopRewardVideoConfig : JsBaseRewardVideoConfig
{
}

/// <summary>
/// 关卡中第一次计数激励足够时强行展示
/// </summary>
public class JsGamePlayRewardVideoConfig : JsBaseRewardVideoConfig
{
    public int WrongTimes;//错误次数
}

/// <summary>
/// 缺钱提示激励视频广告配置
/// </summary>
public class JsLackCoinRewardVideoConfig : JsBaseRewardVideoConfig
{
    public int LackCoins;//缺少金币数量
    public int CloseTimes;//关闭计数(多少次关闭之后才显示)
}

public class JsBonusWordRewardVideoConfig : JsBaseRewardVideoConfig
{
}

public class JsSubworldRewardVideoConfig : JsBaseRewardVideoConfig
{
}

public class JsWrongWordRewardVideoConfig : JsBaseRewardVideoConfig
{
    public int MinCoin;
    public int FirstWrongTimes;//第一次展示必须错的次数
    public int RepeatInterval;//连续错误间隔次数
    public int MaxShowTimesPerLevel;//每个关卡最大显示次数
    public int CloseTimes;//关闭计数(至少需要X次关闭之后才显示)
}
