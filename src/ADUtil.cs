using UnityEngine;

public class ADUtil
{
    /**初始化AdLib*/
    public static void InitAdlib(bool adEnable)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.InitAd();
        AdForAndroid.SetAdEnable(adEnable);
        #elif UNITY_IPHONE
        #endif
    }
    /**loadInterstitial */
    public static void loadInterstitial(string location)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.LoadAd(location);
        #elif UNITY_IPHONE
        #endif
    }

    /**InterstitialIsReady*/
    public static bool IsInterstitialReady(string location)
    {
        bool interstitialReady = false;

        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        interstitialReady = AdForAndroid.IsAdReady(location);
        #elif UNITY_IPHONE
        #endif

        return interstitialReady;
    }

    /**ShowInterstitial*/
    public static void ShowInterstitial(string placement)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.ShowInterstitial(placement);
        #elif UNITY_IPHONE 
        #endif
    }

    /**RewardedVideoAvailability*/
    public static bool RewardedVideoIsReady()
    {
        bool rewardedVideoAvailability = false;
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        rewardedVideoAvailability = AdForAndroid.IsRewardVideoAdReady();
        #elif UNITY_IPHONE
        #endif

        return rewardedVideoAvailability;
    }

    /**ShowRewardBasedVideo*/
    public static void ShowRewardBasedVideo()
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.ShowRewardVideo();
        #elif UNITY_IPHONE
        #endif
    }

    /**ShowBanner*/
    public static void ShowBanner()
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.ShowBanner();
        #elif UNITY_IPHONE
        #endif
    }

    /**HideBanner*/
    public static void HideBanner()
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.HideBanner();
        #elif UNITY_IPHONE
        #endif
    }

    /**SetUserTag*/
    public static void SetUserTag(string playTag)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.SetUserType(playTag);
        #elif UNITY_IPHONE
        #endif
    }

    /**LoadBanner*/
    public static void LoadBanner()
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.LoadBanner();
        #elif UNITY_IPHONE
        #endif
    }
    
    /**LoadRewardVideo*/
    public static void LoadRewardedVideo()
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.LoadRewardVideo();
        #elif UNITY_IPHONE
        #endif
    }

    /**setAdEnable*/
    public static void SetAdEnable(bool bEnable)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.SetAdEnable(bEnable);
        #elif UNITY_IPHONE        
        #endif
    }


    public static void SetInterstitialConfig(int intrvalTime,int maxTimes)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.SetInterstitialConfig(intrvalTime,maxTimes);
        #elif UNITY_IPHONE        
        #endif
    }

    public static void SetGameLevel(int level)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        AdForAndroid.SetGameLevel(level);
        #elif UNITY_IPHONE        
        #endif
    }

    public static int GetBannerHeight()
    {
        #if UNITY_EDITOR
        return 200;
        #elif UNITY_ANDROID
        return AdForAndroid.GetBannerHeight();
        #elif UNITY_IPHONE
        return 200;
        #else
        return 200;
        #endif
    }



}
