// Stand-in for the AppsFlyer Unity plugin (install attribution): the static AppsFlyer calls record
// what they are given; loadConversionData answers, on the following frame, with organic
// conversion data (or a test's ConversionData) sent to the named GameObject's
// didReceiveConversionData, as the native SDK does through UnitySendMessage.
// AppsFlyerTrackerCallbacks is the plugin's receiver component: its message methods raise its
// static events. Engine.Reset clears both.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class AppsFlyer
{
    static AppsFlyer()
    {
        Engine.ResetHooks += () =>
        {
            IsDebug = false;
            IsSandbox = false;
            DevKey = null;
            ImeiData = null;
            AndroidIdData = null;
            ConversionDataObject = null;
            ValidateListenerObject = null;
            ValidateSuccessMethod = null;
            ValidateFailureMethod = null;
            ConversionData = null;
            TrackedEvents.Clear();
        };
    }

    // What the game gave the SDK (stand-in only).
    public static bool IsDebug { get; private set; }
    public static bool IsSandbox { get; private set; }
    public static string DevKey { get; private set; }
    public static string ImeiData { get; private set; }
    public static string AndroidIdData { get; private set; }
    public static string ConversionDataObject { get; private set; }
    public static string ValidateListenerObject { get; private set; }
    public static string ValidateSuccessMethod { get; private set; }
    public static string ValidateFailureMethod { get; private set; }

    /// <summary>Test switch: the conversion data that loadConversionData answers (JSON); null answers
    /// an organic install. Engine.Reset sets it back to null.</summary>
    public static string ConversionData;

    public static void setIsDebug(bool shouldEnable) { IsDebug = shouldEnable; }

    public static void setIsSandbox(bool isSandbox) { IsSandbox = isSandbox; }

    public static void init(string devKey) { DevKey = devKey; }

    public static void setImeiData(string imeiData) { ImeiData = imeiData; }

    public static void setAndroidIdData(string androidIdData) { AndroidIdData = androidIdData; }

    /// <summary>Next frame, sends the install's conversion data (organic unless a test set ConversionData) to the object of that name.</summary>
    public static void loadConversionData(string callbackObject)
    {
        ConversionDataObject = callbackObject;
        NativeCallbacks.Post(() =>
        {
            var receiver = GameObject.Find(callbackObject);
            if (receiver == null)
            {
                Debug.LogWarning("AppsFlyer: no object named " + callbackObject + " to receive the conversion data");
                return;
            }
            var data = new JObject
            {
                { "af_status", "Organic" },
                { "af_message", "organic install" },
                { "install_time", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") }
            };
            receiver.SendMessage("didReceiveConversionData", ConversionData ?? data.ToString(Newtonsoft.Json.Formatting.None));
        });
    }

    /// <summary>In-app events tracked (name and values), in order.</summary>
    public static readonly System.Collections.Generic.List<string> TrackedEvents = new System.Collections.Generic.List<string>();

    public static void trackRichEvent(string eventName, System.Collections.Generic.Dictionary<string, string> eventValues)
    {
        TrackedEvents.Add(eventName + " " + string.Join(",", eventValues));
    }

    /// <summary>Records the receiver of in-app purchase validation results.</summary>
    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        ValidateListenerObject = aObject;
        ValidateSuccessMethod = callbackMethod;
        ValidateFailureMethod = callbackFailedMethod;
    }
}

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public static event Action<string> ReceiveConversionDataEvent;
    public static event Action<string> ReceiveConversionEventError;
    public static event Action<bool, string> FinishValidateReceiptEvent;
    public static event Action<bool, string> InAppBillingResultEvent;

    static AppsFlyerTrackerCallbacks()
    {
        Engine.ResetHooks += () =>
        {
            ReceiveConversionDataEvent = null;
            ReceiveConversionEventError = null;
            FinishValidateReceiptEvent = null;
            InAppBillingResultEvent = null;
        };
    }

    public void didReceiveConversionData(string conversionData)
    {
        if (ReceiveConversionDataEvent != null) ReceiveConversionDataEvent(conversionData);
    }

    public void didReceiveConversionDataWithError(string error)
    {
        if (ReceiveConversionEventError != null) ReceiveConversionEventError(error);
    }

    public void didFinishValidateReceipt(string validateResult)
    {
        if (FinishValidateReceiptEvent != null) FinishValidateReceiptEvent(true, validateResult);
    }

    public void didFinishValidateReceiptWithError(string error)
    {
        if (FinishValidateReceiptEvent != null) FinishValidateReceiptEvent(false, error);
    }

    public void onInAppBillingSuccess()
    {
        if (InAppBillingResultEvent != null) InAppBillingResultEvent(true, "");
    }

    public void onInAppBillingFailure(string error)
    {
        if (InAppBillingResultEvent != null) InAppBillingResultEvent(false, error);
    }
}
