// Stand-in for the Java side of the ad library, reached through Unity's Java bridge: the
// library's manager (com.valdazo.adlib.ADManager) and the app's ad utility
// (com.words.game.wordguess.ads.AdUtil). Ads are always ready; nothing is shown on a screen.
// Showing a rewarded video answers on the next frame with the library's rewarded and closed
// callbacks (AdEvents). What the game asked for is kept in public static members for tests;
// Engine.Reset clears it.
using System.Collections.Generic;
using UnityEngine;

namespace com.valdazo.adlib
{
    [JavaClass("com.valdazo.adlib.ADManager")]
    public class ADManager
    {
        static ADManager s_Instance;

        /// <summary>Every call the game made, as "name(arguments)", in order.</summary>
        public static readonly List<string> Calls = new List<string>();
        public static bool AdEnabled = true;
        public static bool BannerShown;
        public static string UserType;
        public static int InterstitialIntervalMs;
        public static int InterstitialMaxShowTimes;

        static ADManager()
        {
            Engine.ResetHooks += () =>
            {
                s_Instance = null;
                Calls.Clear();
                AdEnabled = true;
                BannerShown = false;
                UserType = null;
                InterstitialIntervalMs = 0;
                InterstitialMaxShowTimes = 0;
            };
        }

        ADManager() { }

        public static ADManager getInstance()
        {
            if (s_Instance == null) s_Instance = new ADManager();
            return s_Instance;
        }

        /// <summary>A 50 dp banner at the screen's density.</summary>
        public static int getBannerHeightInPixels(object activity)
        {
            return Mathf.RoundToInt(50f * Screen.dpi / 160f);
        }

        public void loadAd(string location) { Calls.Add("loadAd(" + location + ")"); }

        public void showInterstitial(string location) { Calls.Add("showInterstitial(" + location + ")"); }

        public bool isReady(string location) { return true; }

        public void showBanner(object activity, string location)
        {
            Calls.Add("showBanner(" + location + ")");
            BannerShown = true;
        }

        public void hideBanner()
        {
            Calls.Add("hideBanner()");
            BannerShown = false;
        }

        public void setAdEnable(bool enable)
        {
            Calls.Add("setAdEnable(" + enable + ")");
            AdEnabled = enable;
        }

        public void setUserType(string userType)
        {
            Calls.Add("setUserType(" + userType + ")");
            UserType = userType;
        }

        public void setInterstitialInervalTime(int intervalMs)
        {
            Calls.Add("setInterstitialInervalTime(" + intervalMs + ")");
            InterstitialIntervalMs = intervalMs;
        }

        public void setInterstitialMaxShowTimes(int times)
        {
            Calls.Add("setInterstitialMaxShowTimes(" + times + ")");
            InterstitialMaxShowTimes = times;
        }
    }
}

namespace com.words.game.wordguess.ads
{
    [JavaClass("com.words.game.wordguess.ads.AdUtil")]
    public static class AdUtil
    {
        public static bool Initialized;

        /// <summary>The placement name the rewarded callback carries when none is given.</summary>
        public const string DefaultPlacement = "DefaultRewardedVideo";

        static AdUtil()
        {
            Engine.ResetHooks += () => Initialized = false;
        }

        public static void initAdLib() { Initialized = true; }

        public static void loadRewardVideoAd() { }

        public static void showRewardVideo() { Reward(DefaultPlacement); }

        public static void showRewardVideo(string placement) { Reward(placement); }

        /// <summary>The video is watched to the end: rewarded, then closed, on the next frame.</summary>
        static void Reward(string placement)
        {
            NativeCallbacks.Post(() =>
            {
                AdEvents.RaiseRewarded(new RewardVideoPlacement(placement, 1));
                AdEvents.RaiseClosed();
            });
        }

        public static bool isRewardedVideoReady() { return true; }

        public static void loadBanner() { }

        public static void showBanner() { com.valdazo.adlib.ADManager.BannerShown = true; }

        public static bool isBannerReady() { return true; }

        public static void setGameLevel(int level) { }
    }
}
