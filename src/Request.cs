/*
 * The game-server calls: each builds its form and sends it through NetWorkManager, which hands the
 * reply to the handler of the call's NetWorkType. Endpoints and replies: see NetWorkManager.
 */
using UnityEngine;

public static class Request
{
    /// <summary>
    /// Asks the server whether a Google Play purchase is genuine.
    /// </summary>
    public static void OpValidateReceipt(string json, string signature)
    {
        WWWForm form = GetForm();
        form.AddField("json", json);
        form.AddField("signature", signature);
        string url = ConsoleManager._instacne.UseTestURL ? "http://test.puzzlehost.example/api/wordMania/validateReceipt" : "http://live.puzzlehost.example/api/wordMania/validateReceipt";
        AppFacade.Instance.GetNetWorkManager().Send(NetWorkType.VALIDATE_RECEIPT, url, form);
    }

    /// <summary>
    /// Reports a passed level with the level the player has reached.
    /// </summary>
    public static void OpCompleteLevel()
    {
        WWWForm form = GetForm();
        form.AddField("level", GetLevel());
        string url = ConsoleManager._instacne.UseTestURL ? "http://test.puzzlehost.example/api/wordMania/completeLevel" : "http://live.puzzlehost.example/api/wordMania/completeLevel";
        AppFacade.Instance.GetNetWorkManager().Send(NetWorkType.COMPLETE_LEVEL, url, form);
    }

    /// <summary>
    /// Tells the server that the player keeps the local progress.
    /// </summary>
    public static void OpUseLocalLevel()
    {
        WWWForm form = GetForm();
        form.AddField("level", GetLevel());
        string url = ConsoleManager._instacne.UseTestURL ? "http://test.puzzlehost.example/api/wordMania/useLocalLevel" : "http://live.puzzlehost.example/api/wordMania/useLocalLevel";
        AppFacade.Instance.GetNetWorkManager().Send(NetWorkType.USE_LOCAL_LEVEL, url, form);
    }

    /// <summary>
    /// Logs the Facebook player in on the server, which answers with the saved progress.
    /// </summary>
    public static void OpFacebookLogin(string facebookId)
    {
        WWWForm form = GetForm();
        form.AddField("facebook_id", facebookId);
        string url = ConsoleManager._instacne.UseTestURL ? ServerConfig.MasterSandboxUrl : ServerConfig.MasterUrl;
        AppFacade.Instance.GetNetWorkManager().Send(NetWorkType.FACEBOOK_LOGIN, url, form);
    }

    private static WWWForm GetForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("appid", Application.identifier);
        form.AddField("platform", "android");
        return form;
    }

    /// <summary>
    /// The furthest absolute level, 1-based (unlockAbsLevel counts from 0); the level of a
    /// progress-sync reply has the same meaning.
    /// </summary>
    private static int GetLevel()
    {
        return AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + 1;
    }
}
