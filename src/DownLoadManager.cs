/*
 * Downloads strings, bytes, textures and asset bundles with coroutines on this component and
 * delivers the results through caller-supplied callbacks. Byte and texture fetches are
 * cache-first: GetLocalPath maps a url to a file under persistentDataPath, LoadFromLocal serves
 * that file when present, and a successful download is written back there. A cached file is
 * therefore reused until DelLocalFile removes it. String and form requests are never cached, and
 * one string variant gives up after a timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BetaLog;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

public class DownLoadManager : MonoBehaviour
{
    protected bool isBusy;
    protected EventHandlerHTTPString stringCallback;
    protected EventHandlerOnError errorCallback;

    protected Queue<IEnumerator> transactionsQueue = new Queue<IEnumerator>();

    /// <summary>
    /// Each public entry starts a coroutine on this MonoBehaviour, so the request stops if the
    /// component's GameObject is deactivated or destroyed.
    /// </summary>
    public void PostForm(string url, WWWForm formData, EventHandlerHTTPString stringCallback,
        EventHandlerOnError errorCallback)
    {
        StartCoroutine(RunPostFormCoroutine(url, formData, stringCallback, errorCallback));
    }

    public void GetString(string url, EventHandlerHTTPString stringCallback, EventHandlerOnError errorCallback)
    {
        StartCoroutine(RunGetStringCoroutine(url, stringCallback, errorCallback));
    }

    public void GetStringWithTimeOut(string url, EventHandlerHTTPString stringCallback,
        EventHandlerOnError errorCallback, float timeout = 5f)
    {
        StartCoroutine(RunGetStringCoroutineWithTimeOut(url, stringCallback, errorCallback, timeout));
    }

    /// <summary>
    /// Returns an iterator instead of starting one. Nothing happens until the caller iterates it,
    /// for example with StartCoroutine or yield return, and it then waits for the picture load to
    /// finish.
    /// </summary>
    public IEnumerator GetTexture(string url, EventHandlerHTTPTextrue textureCallback, int width, int height,
        bool useCached = true, EventHandlerOnError errorCallback = null)
    {
        yield return
            StartCoroutine(RunLoadPictureCoroutine(url, textureCallback, width, height, useCached, errorCallback));
    }

    public void GetAssetBundleOrCache(string url, int version, EventHandlerHTTPAssetBundle assetBundle,
        EventHandlerOnError errorCallback)
    {
        StartCoroutine(RunGetAssetCoroutine(url, version, assetBundle, errorCallback));
    }

    /// <summary>
    /// When useCached is true and the file exists, the callback runs synchronously inside this
    /// call, before it returns, because StartCoroutine runs the coroutine up to its first yield.
    /// </summary>
    public void GetBytes(string url, EventHandlerHTTPBytes bytesCallback, bool useCached = true,
        EventHandlerOnError errorCallback = null)
    {
        StartCoroutine(RunGetBytesCoroutine(url, bytesCallback, useCached, errorCallback));
    }

    protected void DownNext()
    {
        if (transactionsQueue.Count == 0 || isBusy)
            return;
        StartCoroutine(transactionsQueue.Dequeue());
    }

    private IEnumerator RunPostFormCoroutine(string url, WWWForm formData, EventHandlerHTTPString stringCallback,
        EventHandlerOnError errorCallback)
    {
        // Polls isDone once per frame. On success, the response text and headers go to
        // stringCallback; otherwise the error string goes to errorCallback if one was given.
        var www = new WWW(url, formData);
        while (!www.isDone)
            yield return null;
        if (string.IsNullOrEmpty(www.error))
        {
            if (stringCallback != null)
                stringCallback(www.text, www.responseHeaders);
            else
            {
                Log.Info("<Color=#4f3c3c>no request callback method.</color>");
                yield return null;
            }
        }
        else if (errorCallback != null)
            errorCallback(www.error);
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    private IEnumerator RunGetStringCoroutine(string url, EventHandlerHTTPString stringCallback,
        EventHandlerOnError errorCallback)
    {
        var www = new WWW(url);
        while (!www.isDone)
            yield return null;
        if (string.IsNullOrEmpty(www.error))
        {
            if (stringCallback != null)
                stringCallback(www.text, www.responseHeaders);
            else
            {
                Log.Info("<Color=#4f3c3c>no request callback method.</color>");
                yield return null;
            }
        }
        else if (errorCallback != null)
            errorCallback(www.error);
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    private IEnumerator RunGetStringCoroutineWithTimeOut(string url, EventHandlerHTTPString stringCallback,
        EventHandlerOnError errorCallback, float timeout = 5f)
    {
        // Waits in 0.06-second steps and counts those steps rather than measuring elapsed time.
        // With the default 5 seconds, the check first passes after 84 steps (5.04). On timeout,
        // errorCallback receives the fixed string "503" and no success callback follows.
        var time = 0f;
        var www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.06f);
            time += 0.06f;
            if (time >= timeout)
            {
                if (errorCallback != null)
                {
                    errorCallback("503");
                }
                www.Dispose();
                yield break;
            }
        }
        if (string.IsNullOrEmpty(www.error))
        {
            if (stringCallback != null)
                stringCallback(www.text, www.responseHeaders);
            else
            {
                Log.Info("<Color=#4f3c3c>no request callback method.</color>");
                yield return null;
            }
        }
        else if (errorCallback != null)
            errorCallback(www.error);
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    public IEnumerator RunLoadPictureCoroutine(string url, EventHandlerHTTPTextrue callback, int width, int height,
        bool useCached, EventHandlerOnError errorCallback)
    {
        var localPath = GetLocalPath(url);
        var loaded = false;
        if (useCached)
        {
            loaded = LoadFromLocal(callback, localPath, width, height);
        }

        if (!loaded)
        {
            var www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (callback != null)
                {
                    callback(www.texture);
                }
                try
                {
                    File.WriteAllBytes(localPath, www.bytes);
                }
                catch (Exception ex)
                {
                    Log.Info(ex);
                }
            }
            else if (!LoadFromLocal(callback, localPath, width, height) && errorCallback != null)
            {
                errorCallback(www.error);
            }
            if (www != null)
            {
                www.Dispose();
                www = null;
            }
        }
    }

    public IEnumerator RunGetAssetBundleCoroutine(string url, EventHandlerHTTPAssetBundle assetBundle,
        EventHandlerOnError errorCallback)
    {
        // Fetches an asset bundle with UnityWebRequest and passes the bundle from
        // DownloadHandlerAssetBundle to the callback; this path has no local file cache.
        var webRequest = UnityWebRequestAssetBundle.GetAssetBundle(url, 0, 0);

        yield return webRequest.Send();

        if (string.IsNullOrEmpty(webRequest.error))
        {
            if (assetBundle != null)
            {
                assetBundle(DownloadHandlerAssetBundle.GetContent(webRequest));
            }
            else
            {
                Log.Info("<Color=#4f3c3c>no request callback method.</color>");
                yield return null;
            }
        }
        else if (errorCallback != null)
            errorCallback(webRequest.error);
        if (webRequest != null)
        {
            webRequest.Dispose();
            webRequest = null;
        }
    }

    public IEnumerator RunGetBytesCoroutine(string url, EventHandlerHTTPBytes bytesCallback, bool useCached,
        EventHandlerOnError errorCallback)
    {
        // Follows the same cache-first flow as the texture loader, but a failed download has no
        // local fallback and goes straight to errorCallback. The cached file is served without any
        // freshness check, which is why BusinessConfigManager deletes it through DelLocalFile when
        // its contents fail to parse.
        var localPath = GetLocalPath(url);
        var loaded = false;
        if (useCached)
        {
            loaded = LoadFromLocal(bytesCallback, localPath);
        }

        if (!loaded)
        {
            var www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (bytesCallback != null)
                {
                    bytesCallback(www.bytes);
                }
                try
                {
                    File.WriteAllBytes(localPath, www.bytes);
                }
                catch (Exception ex)
                {
                    Log.Info(ex);
                }
            }
            else if (errorCallback != null)
                errorCallback(www.error);
            www.Dispose();
            www = null;
        }
    }

    private IEnumerator RunGetAssetCoroutine(string url, int version, EventHandlerHTTPAssetBundle assetBundle,
        EventHandlerOnError errorCallback)
    {
        // Uses Unity's asset bundle cache keyed by url and version, so raising version forces a
        // new download.
        var www = WWW.LoadFromCacheOrDownload(url, version);
        while (!www.isDone)
            yield return null;
        if (string.IsNullOrEmpty(www.error))
        {
            if (assetBundle != null)
                assetBundle(www.assetBundle);
            else
            {
                Log.Info("<Color=#4f3c3c>no request callback method.</color>");
                yield return null;
            }
        }
        else if (errorCallback != null)
            errorCallback(www.error);
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// Keeps only the last segment of the url's path and drops the host, folders and query. A url
    /// ending in /a/cfg.txt?v=2 maps to persistentDataPath/cfg.txt, so two urls with the same file
    /// name share one cache file. A relative or malformed url makes the Uri constructor throw, and
    /// null is returned.
    /// </summary>
    public string GetLocalPath(string url)
    {
        try
        {
            var fileName = Path.GetFileName(new Uri(url).LocalPath);
            return Application.persistentDataPath + "/" + fileName;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns true only when the file exists and decodes as an image. Width and height only size
    /// the starting texture, since LoadImage resizes it to the image. Read or decode exceptions are
    /// logged and give false.
    /// </summary>
    public bool LoadFromLocal(EventHandlerHTTPTextrue callback, string localPath, int width, int height)
    {
        try
        {
            if (File.Exists(localPath))
            {
                var bytes = File.ReadAllBytes(localPath);
                var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
                if (texture.LoadImage(bytes))
                {
                    if (callback != null)
                        callback(texture);
                    return true;
                }
            }
            return false;
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return false;
        }
    }

    /// <summary>
    /// Returns true whenever the file exists and is read, even with a null callback; that is how a
    /// prefetch with no callback skips the download. An empty file still counts and passes an empty
    /// array.
    /// </summary>
    public bool LoadFromLocal(EventHandlerHTTPBytes callback, string localPath)
    {
        try
        {
            if (File.Exists(localPath))
            {
                var bytes = File.ReadAllBytes(localPath);
                if (callback != null)
                    callback(bytes);
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return false;
        }
    }

    /// <summary>
    /// Maps the url the same way as GetLocalPath and returns true only when a file was deleted. A
    /// missing file or a null path gives false.
    /// </summary>
    public bool DelLocalFile(string url)
    {
        var localPath = GetLocalPath(url);
        try
        {
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return false;
        }
    }
    
    /// <summary>
    /// 加载Facebook图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    public void LoadFBPhotoAnsy(string url, Action<byte[]> callback)
    {
        StartCoroutine(LoadFBPhoto(url, callback));
    }

    /// <summary>
    /// Has no cache and no error callback, so when the request fails the callback is simply never
    /// called.
    /// </summary>
    private IEnumerator LoadFBPhoto(string url, Action<byte[]> callback)
    {
        var www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (callback != null) callback(www.bytes);
        }
        www.Dispose();
    }
}
