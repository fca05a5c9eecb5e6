/*
 * The game's access to the Facebook SDK: initialisation (and app activation, also after a
 * reconnect), the login state and the login prompt. A successful login raises
 * GlobalEvents.FaceBookLoginedSuccessful.
 */
using System;
using System.Collections.Generic;
using BetaLog;
using Facebook.Unity;

public static class FacebookManager
{
    public static bool FbIsInitialized
    {
        get { return FB.IsInitialized; }
    }

    public static bool FbIsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    public static void Init()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(OnInitComplete);
        }
    }

    private static void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Log.Error("Facebook SDK failed to initialize");
        }
    }

    public static void FBReActivateApp()
    {
        Init();
    }

    /// <summary>
    /// Asks the player to log in; callback (may be null) gets whether the login succeeded.
    /// </summary>
    public static void PromptForLogin(Action<bool> callback)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, result =>
        {
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && result.AccessToken != null;
            if (success)
            {
                Log.Info("Facebook login: " + result.AccessToken.UserId);
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookLoginedSuccessful);
            }
            else
            {
                Log.Info("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
            }
            if (callback != null)
            {
                callback(success);
            }
        });
    }
}
