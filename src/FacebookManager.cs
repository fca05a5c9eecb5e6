/*
 * The game's access to the Facebook SDK: initialisation (and app activation, also after a
 * reconnect), the login state and the login prompt. A successful login is recorded, raises
 * GlobalEvents.FaceBookLoginedSuccessful and is sent to the server; when the progress saved there
 * differs from the local one, the player is offered the choice (SyncServerProgressDialog).
 */
using System;
using System.Collections.Generic;
using BetaLog;
using Facebook.Unity;
using Newtonsoft.Json;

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
        AppFacade.Instance.GetNetWorkManager().SetHandler((int)NetWorkType.FACEBOOK_LOGIN, OnServerLogin);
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
                var playerData = AppFacade.Instance.GetDataManager().PlayerData;
                playerData.FacebookLogin(result.AccessToken.UserId);
                playerData.FbLogined = true;
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookLoginedSuccessful);
                Request.OpFacebookLogin(result.AccessToken.UserId);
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

    private static void OnServerLogin(IHttpMessage message)
    {
        var reply = JsonConvert.DeserializeObject<JsServerArg>(message.Data);
        if (reply == null || reply.code != 0 || string.IsNullOrEmpty(reply.archive))
            return;
        var dataManager = AppFacade.Instance.GetDataManager();
        dataManager.ServerSyncData = JsonConvert.DeserializeObject<ServerSyncResponseData>(reply.archive);
        if (dataManager.ServerSyncData.level != dataManager.LevelData.unlockAbsLevel + 1)
        {
            UiManager.Instance.ShowDialog(DialogType.SyncServerProgressDialog, DialogShow.REPLACE_CURRENT);
        }
    }
}
