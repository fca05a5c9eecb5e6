/*
 * Gathers the ad configuration: one reward-video config per placement, plus the counts and levels
 * that govern reward-video refresh and interstitial and banner display. These fields are typed, so
 * their numbers need no parsing, unlike the string-based store classes.
 */
using Spine;

public class JsUserConfigADs
{
    public JsShopRewardVideoConfig ShopRewardVideoConfig;//视频激励
    public JsGamePlayRewardVideoConfig GamePlayRewardVideoConfig;//错字视频激励
    public JsLackCoinRewardVideoConfig LackCoinRewardVideoConfig;//缺钱时的视频激励
    public JsBonusWordRewardVideoConfig BonusWordRewardVideoConfig;//奖励字视频激励
    public JsSubworldRewardVideoConfig SubworldRewardVideoConfig;//子世界通关视频激励
    public JsWrongWordRewardVideoConfig WrongWordRewardVideoConfig;//错词视频激励
    public int VideoCycleHours;//视频激励广告刷新间隔
    public int VideoMaxCount;//视频激励广告最大数量
    public int InterstitialShopOpenTimes;//弹商店页打开次数
    public int InterstitialCompleteWaitTime;//弹出激励视频的通关后等待时间(秒)
    public int InterstitialBeginLevel;//插页广告显示开始关卡
    public int InterstitialMaxCount;//插页广告最大显示数量
    public int BannerBeginLevel;//Banner广告显示开始关卡
}
