/*
 * Loads asset bundles and their dependencies from two sources, a local folder and an online
 * folder, each described by its own AssetBundleManifest read during Initialize. Loads before
 * Initialize finishes find no manifest, so dependency loading only logs a message. Synchronous
 * loads read bundle files directly and the async coroutines fetch them through WWW; both reverse
 * the byte order before loading from memory. Both paths share one bundles cache keyed by file name
 * with the .unity3d suffix, used by both sources, so a name loads once until Release. Downloaded
 * pictures sit in a separate cache keyed by URL, and Release unloads bundles, destroys textures
 * and empties both caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BetaLog;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Asset bundle manager (Will be instantiate by AppFacade)
/// </summary>
public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Set by InitializeManifest, and null until that coroutine finishes or when the manifest could
    /// not be read; with a null manifest, dependency loading for that source logs a message and is
    /// skipped.
    /// </summary>
    private AssetBundleManifest localManifest;
    private AssetBundleManifest onLineManifest;
    private string localBundleFolder;
    private string onlineBundleFolder;
    /// <summary>
    /// Preferred variant names in priority order for RemapVariantName, where a lower index wins;
    /// because it is empty, no dependency is ever remapped.
    /// </summary>
    private string[] m_Variants = new string[] { };
    /// <summary>
    /// Keyed by file name including .unity3d. A failed synchronous load is stored as null and is
    /// not retried until Release.
    /// </summary>
    private Dictionary<string, AssetBundle> bundles  = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Pictures from LoadTexture keyed by URL; they are destroyed in Release.
    /// </summary>
    private Dictionary<string, Texture2D>   textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Initialize by AppFacade
    /// </summary>
    public void Initialize(Action callback)
    {
        // callback runs only after both manifests have been requested, whether or not either of
        // them loaded.
        StartCoroutine(InitializeManifest(callback));
    }

    /// <summary>
    /// Initialize manifest
    /// </summary>
    private System.Collections.IEnumerator InitializeManifest(Action callback)
    {
        localBundleFolder = Utils.GetLocalBundleFolder();
        string localUrl = Path.Combine(localBundleFolder, "local");
        onlineBundleFolder = "file://" + BundleCommon.GetAssetBundlePathForPlatform();
        string onLineUrl = "file://" + BundleCommon.GetFileFullName("online");
        // Local is read first, then online; each yield waits for the nested coroutine to finish,
        // so callback sees both fields set, possibly to null.
        yield return StartCoroutine(InitializeManifest(localUrl, (manifest) => { localManifest = manifest; }));
        yield return StartCoroutine(InitializeManifest(onLineUrl, (manifest) => { onLineManifest = manifest; }));
        if (callback != null)
        {
            callback();
        }
    }

    private System.Collections.IEnumerator InitializeManifest(string url, Action<AssetBundleManifest> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // The manifest is stored in its bundle as an asset named AssetBundleManifest.
            var manifest = www.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            www.assetBundle.Unload(false);
            if (callback != null)
            {
                callback(manifest);
            }
        }
        else
        {
            // On a download error the caller receives null, which later makes dependency loads for
            // that source log and return early.
            if (callback != null)
            {
                callback(null);
            }
            yield return null;
        }
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    /// <summary>
    /// Synchronous load of one asset from a local bundle, loading the bundle's dependencies first;
    /// returns null when the bundle could not be loaded.
    /// </summary>
    public T LoadLocalAsset<T>(string abname, string assetname) where T : UnityEngine.Object
    {
        // Unity stores asset bundle names in lowercase, so lowercasing makes "UI" and "ui" map to
        // the same file and cache key.
        abname = abname.ToLower();
        var assetBundle = LoadAssetBundle(localManifest, localBundleFolder, abname);
        return assetBundle != null ? assetBundle.LoadAsset<T>(assetname) : null;
    }

    public T LoadOnlineAsset<T>(string abname, string assetname) where T : UnityEngine.Object
    {
        abname = abname.ToLower();
        var assetBundle = LoadAssetBundle(onLineManifest, onlineBundleFolder, abname);
        return assetBundle != null ? assetBundle.LoadAsset<T>(assetname) : null;
    }

    /// <summary>
    /// Hands callback the texture for url: the first request downloads it through Utils.LoadPicture
    /// and stores it, and later requests are answered from the textures cache at once.
    /// </summary>
    public void LoadTexture(string url, Action<string, Texture2D> callback, int width, int height, bool useCached = true)
    {
        Texture2D texture = null;
        if (!textures.ContainsKey(url))
        {
            StartCoroutine(Utils.LoadPicture(url, (tex) =>
            {
                // Checked again because two calls for the same URL made before the first download
                // finishes both start a download; only the first result is cached, and a second
                // Add would throw.
                if (!textures.ContainsKey(url))
                {
                    textures.Add(url, tex);
                }
                // Exceptions from the callback are logged so they do not escape into the loading
                // coroutine.
                try
                {
                    if (callback != null)
                    {
                        callback(url, tex);
                    }
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                }
            }, width, height, useCached));
        }
        else
        {
            textures.TryGetValue(url, out texture);
            try
            {
                if (callback != null)
                {
                    callback(url, texture);
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }
    }

    /// <summary>
    /// Caching starts only when Utils reports no cached copy; when one exists, result is never
    /// invoked.
    /// </summary>
    public void CacheTexture(string url, Action<bool> result)
    {
        if (!Utils.IsCacheExists(url))
        {
            StartCoroutine(Utils.CachePicture(url, result));
        }
    }

    /// <summary>
    /// Called on every scene load by SceneLoadManager and from OnDestroy.
    /// </summary>
    public void Release()
    {
        foreach (string item in bundles.Keys)
        {
            AssetBundle ab = bundles[item];
            if (ab != null)
            {
                // Unload(false) frees the bundle data but leaves objects already loaded from it
                // alive.
                ab.Unload(false);
            }
        }
        foreach (string item in textures.Keys)
        {
            Texture2D texture = textures[item];
            if (texture != null)
            {
                // Cached textures are destroyed even if a caller still holds them, so callers must
                // not use them after Release.
                DestroyImmediate(texture);
                texture = null;
            }
        }
        bundles.Clear();
        textures.Clear();
        // Once both caches are empty, UnloadUnusedAssets frees assets nothing references, then
        // GC.Collect reclaims managed memory.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Unloads one cached bundle, so that its next load reads the file again.
    /// </summary>
    public void ReleaseBundle(string abname)
    {
        abname = abname.ToLower() + ".unity3d";
        AssetBundle bundle;
        if (bundles.TryGetValue(abname, out bundle))
        {
            if (bundle != null)
            {
                bundle.Unload(false);
            }
            bundles.Remove(abname);
        }
    }

    /// <summary>
    /// Bundle files are stored in reverse byte order; the bytes are reversed back before loading.
    /// </summary>
    static AssetBundle LoadReversedBundle(byte[] bytes)
    {
        var decryptBytes = bytes.ToList();
        decryptBytes.Reverse();
        return AssetBundle.LoadFromMemory(decryptBytes.ToArray());
    }

    /* ----------------------------------------------------- */
    /// <summary>
    /// Load from local Cache or Local AssetBundles
    /// </summary>
    public AssetBundle LoadAssetBundle(AssetBundleManifest manifest, string url, string abname)
    {
        // The suffix is added before the cache lookup, so "ui" and "ui.unity3d" share one entry,
        // and the manifest is queried with the same full name.
        if (!abname.EndsWith(".unity3d"))
        {
            abname += ".unity3d";
        }
        AssetBundle bundle = null;
        if (!bundles.ContainsKey(abname))
        {
            string uri = Path.Combine(url, abname);
            // Dependencies load before the bundle itself so its asset references can resolve.
            LoadDependencies(manifest, url, abname);
            // The folders are file:// URLs, and the files are stored in reverse byte order, as the
            // async loads read them.
            string path = new Uri(uri).LocalPath;
            if (File.Exists(path))
            {
                bundle = LoadReversedBundle(File.ReadAllBytes(path));
            }
            // Added even when the file is missing or doesn't load, so it keeps returning null
            // until Release clears the cache.
            bundles.Add(abname, bundle);
        }
        else
        {
            bundles.TryGetValue(abname, out bundle);
        }
        return bundle;
    }

    /// <summary>
    /// Load dependency asset bundle
    /// </summary>
    private void LoadDependencies(AssetBundleManifest manifest, string url, string name)
    {
        if (manifest == null)
        {
            Log.Error("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            return;
        }
        // Get dependecies from the AssetBundleManifest object..
        string[] dependencies = manifest.GetAllDependencies(name);
        if (dependencies.Length == 0)
        {
            return;
        }
        for (int i = 0; i < dependencies.Length; i++)
        {
            // Each dependency name is replaced by its preferred variant before loading.
            dependencies[i] = RemapVariantName(manifest, dependencies[i]);
        }
        // Record and load all dependencies.
        for (int i = 0; i < dependencies.Length; i++)
        {
            // Recurses through LoadAssetBundle, so nested dependencies load depth-first and cached
            // ones are skipped.
            LoadAssetBundle(manifest, url, dependencies[i]);
        }
    }

    /// <summary>
    /// Remaps the asset bundle name to the best fitting asset bundle variant.
    /// </summary>
    private string RemapVariantName(AssetBundleManifest manifest, string assetBundleName)
    {
        // Example: with m_Variants {"hd","sd"} and variant bundles "ui.sd" and "ui.hd", a request
        // for "ui.sd" matches both by base name "ui"; "hd" has index 0, so "ui.hd" is returned.
        // With an empty m_Variants every IndexOf gives -1 and the name comes back unchanged.
        string[] bundlesWithVariant = manifest.GetAllAssetBundlesWithVariant();
        // If the asset bundle doesn't have variant, simply return.
        if (System.Array.IndexOf(bundlesWithVariant, assetBundleName) < 0) return assetBundleName;
        string[] split = assetBundleName.Split('.');
        int bestFit = int.MaxValue;
        int bestFitIndex = -1;
        // Loop all the assetBundles with variant to find the best fit variant assetBundle.
        for (int i = 0; i < bundlesWithVariant.Length; i++)
        {
            // The part before the first dot is the base name and the part after it is the variant.
            string[] curSplit = bundlesWithVariant[i].Split('.');
            if (curSplit[0] != split[0]) continue;
            int found = System.Array.IndexOf(m_Variants, curSplit[1]);
            if (found != -1 && found < bestFit)
            {
                bestFit = found;
                bestFitIndex = i;
            }
        }
        if (bestFitIndex != -1) return bundlesWithVariant[bestFitIndex];
        return assetBundleName;
    }

    /// <summary>
    /// Frees bundles and textures and drops both manifest references when the component is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Release();
        if (localManifest != null)
        {
            localManifest = null;
        }
        if (onLineManifest != null)
        {
            onLineManifest = null;
        }
    }
    #region LoadAssetBundleAsync
    /// <summary>
    /// Loads abnames[i] one after another and takes assetnames[i] from each. Both arrays must have
    /// the same length, and names are used as given, so they must already be lowercase.
    /// </summary>
    public void LoadLocalAssetAsync<T>(string[] abnames, string[] assetnames, Action<T[]> callBack) where T : UnityEngine.Object
    {
        StartCoroutine(LoadAssetBundleAsync(localManifest, localBundleFolder, abnames,
            (AssetBundle[] assetBundles) =>
            {
                T[] retAssets = new T[assetBundles.Length];
                for (int i = 0; i < assetBundles.Length; i++)
                {
                    retAssets[i] = assetBundles[i] != null ? assetBundles[i].LoadAsset<T>(assetnames[i]) : null;
                }
                if (callBack != null)
                {
                    callBack(retAssets);
                }
            }
        ));
    }

    /// <summary>
    /// Coroutine-based single-asset load from the local folder; callBack receives null when the
    /// bundle failed to load.
    /// </summary>
    public void LoadLocalAssetAsync<T>(string abname, string assetname, Action<T> callBack) where T : UnityEngine.Object
    {
        abname = abname.ToLower();
        StartCoroutine(LoadAssetBundleAsync(localManifest, localBundleFolder, abname,
            (AssetBundle assetBundle) =>
            {
                if (assetBundle != null)
                {
                    var retAsset = assetBundle.LoadAsset<T>(assetname);
                    if (callBack != null)
                    {
                        callBack(retAsset);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        ));
    }
    /// <summary>
    /// Same as the local overload, but reads from the online folder using the online manifest.
    /// </summary>
    public void LoadOnlineAssetAsync<T>(string abname, string assetname, Action<T> callBack) where T : UnityEngine.Object
    {
        abname = abname.ToLower();
        StartCoroutine(LoadAssetBundleAsync(onLineManifest, onlineBundleFolder, abname,
            (AssetBundle assetBundle) =>
            {
                if (assetBundle != null)
                {
                    var retAsset = assetBundle.LoadAsset<T>(assetname);
                    if (callBack != null)
                    {
                        callBack(retAsset);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        ));
    }

    /// <summary>
    ///  加载多个AssetBundle对象
    /// </summary>
    private System.Collections.IEnumerator LoadAssetBundleAsync(AssetBundleManifest manifest, string url, string[] abnames,
        Action<AssetBundle[]> callBack)
    {
        // Results keep the order of abnames; an entry stays null when its bundle failed to load.
        AssetBundle[] assets = new AssetBundle[abnames.Length];
        for (int i = 0; i < abnames.Length; i++)
        {
            // Copies the index so the lambda captures this iteration's value rather than the
            // shared loop variable.
            var tempi = i;
            // Waiting on each load keeps them sequential, so a dependency cached by one load is
            // reused by the next.
            yield return StartCoroutine(LoadAssetBundleAsync(manifest, url, abnames[i],
                                                            (AssetBundle assetBundle) =>
                                                            {
                                                                if (assetBundle != null)
                                                                {
                                                                    assets[tempi] = assetBundle;
                                                                }
                                                            }));
        }
        if (callBack != null)
        {
            callBack(assets);
        }
    }

    /// <summary>
    ///  加载单个AssetBundle对象
    /// </summary>
    private System.Collections.IEnumerator LoadAssetBundleAsync(AssetBundleManifest manifest, string url, string abname, Action<AssetBundle> callBack)
    {
        // Same suffix rule as LoadAssetBundle, so sync and async loads share cache entries.
        if (!abname.EndsWith(".unity3d"))
        {
            abname += ".unity3d";
        }
        AssetBundle bundle = null;
        if (!bundles.ContainsKey(abname))
        {
            string uri = Path.Combine(url, abname);
            // All dependencies finish before this bundle's request starts.
            yield return StartCoroutine(LoadDependenciesAsync(manifest, url, abname, null));
            WWW www = new WWW(uri);
            yield return www;
            // A failed download is not cached, so a later call tries again.
            if (www.error != null)
            {
                if (callBack != null)
                {
                    callBack(null);
                }
            }
            else
            {
                var bytes = www.bytes;
                // Another load of the same bundle may have finished while this one downloaded; that
                // one is kept, as a loaded bundle can't be loaded again.
                if (!bundles.TryGetValue(abname, out bundle))
                {
                    bundle = LoadReversedBundle(bytes);
                    bundles.Add(abname, bundle);
                }
                if (callBack != null)
                {
                    callBack(bundle);
                }
            }
            www.Dispose();
        }
        else
        {
            bundles.TryGetValue(abname, out bundle);
            if (callBack != null)
            {
                callBack(bundle);
            }
        }
    }

    /// <summary>
    /// Load dependency asset bundle
    /// </summary>
    private System.Collections.IEnumerator LoadDependenciesAsync(AssetBundleManifest manifest, string url, string name, Action<AssetBundle> callBack)
    {
        // Without a manifest no dependencies are loaded, but the requested bundle itself still
        // loads.
        if (manifest == null)
        {
            Log.Info("Please initialize AssetBundleManifest by calling ResourceManager.Initialize()");
            yield break;
        }
        // Get dependecies from the AssetBundleManifest object..
        string[] dependencies = manifest.GetAllDependencies(name);
        if (dependencies.Length == 0)
        {
            yield break;
        }
        for (int i = 0; i < dependencies.Length; i++)
        {
            dependencies[i] = RemapVariantName(manifest, dependencies[i]);
        }
        // Record and load all dependencies.
        for (int i = 0; i < dependencies.Length; i++)
        {
            // Wait all dependencies foreach to Load success.
            yield return StartCoroutine(LoadAssetBundleAsync(manifest, url, dependencies[i], null));
        }
    }
    #endregion
}
