/*
 * Sends the game-server requests that Request builds and hands each reply body, as an IHttpMessage,
 * to the handler set for the request's opcode (NetWorkType); a reply with no handler is dropped.
 * A failed request delivers nothing and is logged, except VALIDATE_RECEIPT, which delivers
 * {"code":<ResponsesCode.LoginFail>} so that PurchaserManager checks the receipt locally.
 *
 * Endpoints, on the game server chosen like the other requests (test.puzzlehost.example when
 * ConsoleManager.UseTestURL, else live.puzzlehost.example). Each is an HTTP POST form
 * (application/x-www-form-urlencoded) with appid = Application.identifier and platform = "android",
 * plus:
 *   /api/wordMania/validateReceipt  json, signature (the Google Play purchase data and its
 *                                   signature); reply {"code":int,"order_id":string,"msg":bool}
 *                                   (ResponseValidateReceipt, code a ResponsesCode).
 *   /api/wordMania/completeLevel    level (the player's absolute level, 1-based: unlockAbsLevel + 1,
 *                                   as the level of a progress-sync reply); reply {"code":0}, not read.
 *   /api/wordMania/useLocalLevel    level (as above; the player keeps the local progress);
 *                                   reply {"code":0}, not read.
 * and, on ServerConfig.MasterSandboxUrl when ConsoleManager.UseTestURL, else ServerConfig.MasterUrl:
 *   /api/facebook/login             facebook_id; reply a JsServerArg whose archive is the saved
 *                                   progress as json {"last_time":long,"level":int} (a
 *                                   ServerSyncResponseData), or empty when none is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetWorkManager : MonoBehaviour
{
    private readonly Dictionary<int, Action<IHttpMessage>> m_Handlers = new Dictionary<int, Action<IHttpMessage>>();

    public void SetHandler(int opCode, Action<IHttpMessage> handler)
    {
        m_Handlers[opCode] = handler;
    }

    public void Send(NetWorkType type, string url, WWWForm form)
    {
        LogTag.LogNetWorkInfo("send " + type + " " + url);
        AppFacade.Instance.GetDownloadManager().PostForm(url, form,
            (text, responseHeaders) => Deliver(type, text),
            error =>
            {
                LogTag.LogNetWorkInfo(type + " failed: " + error);
                if (type == NetWorkType.VALIDATE_RECEIPT)
                {
                    Deliver(type, "{\"code\":" + (int)ResponsesCode.LoginFail + "}");
                }
            });
    }

    private void Deliver(NetWorkType type, string data)
    {
        LogTag.LogNetWorkInfo("reply " + type + " " + data);
        Action<IHttpMessage> handler;
        if (m_Handlers.TryGetValue((int)type, out handler))
        {
            handler(new HttpMessage((short)type, data));
        }
    }
}
