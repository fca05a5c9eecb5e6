// Stand-in for the ad library's Unity side: AdEvents takes the object that receives the native
// library's callbacks (Init) and raises those callbacks as static events; RewardVideoPlacement and
// AdError are what they carry. The Java-side stand-ins (stubs/Android) raise them, as the native
// library does through the receiver, which must then still exist. Engine.Reset clears the
// receiver and the events.
using System;
using UnityEngine;

public class RewardVideoPlacement
{
    public RewardVideoPlacement(string placementName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardAmount = rewardAmount;
    }

    public string placementName { get; private set; }
    public int rewardAmount { get; private set; }

    public override string ToString() { return placementName + " : " + rewardAmount; }
}

public class AdError
{
    public AdError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int code { get; private set; }
    public string description { get; private set; }

    public override string ToString() { return code + " : " + description; }
}

public static class AdEvents
{
    public static event Action<RewardVideoPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    /// <summary>Never raised here: the stand-in library always has a video ready.</summary>
    public static event Action<AdError> onRewardedVideoAdShowFailedEvent;

    static GameObject s_Receiver;

    static AdEvents()
    {
        Engine.ResetHooks += () =>
        {
            s_Receiver = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
        };
    }

    /// <summary>Names the object that receives the native callbacks.</summary>
    public static void Init(GameObject receiver) { s_Receiver = receiver; }

    /// <summary>True when a receiver was given and still exists: only then do callbacks arrive.</summary>
    internal static bool HasReceiver { get { return s_Receiver != null; } }

    internal static void RaiseRewarded(RewardVideoPlacement placement)
    {
        if (HasReceiver && onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    }

    internal static void RaiseClosed()
    {
        if (HasReceiver && onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }
}
