// Stand-in for the AppsFlyer Unity plugin (install attribution): loadConversionData answers, on
// the following frame, with organic conversion data (or a test's ConversionData) sent to the named
// GameObject's didReceiveConversionData, as the native SDK does through UnitySendMessage; the other
// calls do nothing. AppsFlyerTrackerCallbacks is the plugin's receiver component: its message
// method raises its static event. Engine.Reset clears both.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class AppsFlyer
{
    static AppsFlyer()
    {
        Engine.ResetHooks += () =>
        {
            ConversionDataObject = null;
            ConversionData = null;
        };
    }

    /// <summary>The object that loadConversionData was given (stand-in only).</summary>
    public static string ConversionDataObject { get; private set; }

    /// <summary>Test switch: the conversion data that loadConversionData answers (JSON); null answers
    /// an organic install. Engine.Reset sets it back to null.</summary>
    public static string ConversionData;

    public static void setIsDebug(bool shouldEnable) { }

    public static void setIsSandbox(bool isSandbox) { }

    public static void init(string devKey) { }

    public static void setImeiData(string imeiData) { }

    public static void setAndroidIdData(string androidIdData) { }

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

    public static void trackRichEvent(string eventName, System.Collections.Generic.Dictionary<string, string> eventValues) { }

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod) { }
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
}
