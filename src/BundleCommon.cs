/*
 * Paths and file helpers of the word-library update. Downloads go to a cache folder first and are
 * then copied to the installed folder, the persistent-data folder of the online bundles that
 * AssetBundleManager and ResourceManager read. Bundle names may hold sub-folders
 * ("level/chapter_1.unity3d"), so file names are combined as relative paths.
 */
using System.Collections;
using System.IO;

public static class BundleCommon
{
    /// <summary>
    /// Files fetched first from the server: the version list of the bundles and the online
    /// manifest bundle.
    /// </summary>
    public static readonly string[] MAIN_CONFIG_NAME_ARRAY = { "ResourcesManifest.cfg", "online" };

    /// <summary>
    /// Root of the download cache, deleted after an update.
    /// </summary>
    public static string CACHE_PATH
    {
        get { return Path.Combine(Platform.PERSISTENT_DATA_PATH, "BundleCache"); }
    }

    public static string GetAssetBundlePathForPlatform()
    {
        return Path.Combine(Platform.PERSISTENT_DATA_PATH, Utils.GetOnLineBundleFolder());
    }

    public static string GetAssetBundleCachePathForPlatform()
    {
        return Path.Combine(CACHE_PATH, Utils.GetOnLineBundleFolder());
    }

    public static string GetFileFullName(string name)
    {
        return Path.Combine(GetAssetBundlePathForPlatform(), name);
    }

    public static string GetCacheFileFullName(string name)
    {
        return Path.Combine(GetAssetBundleCachePathForPlatform(), name);
    }

    /// <summary>
    /// Download URL of the bundles of this platform under a server's base URL.
    /// </summary>
    public static string CalcAssetBundleDownloadURL(string baseUrl)
    {
        return baseUrl + "/android";
    }

    /// <summary>
    /// The manifest in the file, or null when it can't be read.
    /// </summary>
    public static ResourcesManifest LoadResourcesManifestByPath(string path)
    {
        ResourcesManifest manifest = new ResourcesManifest();
        if (!manifest.Load(path))
        {
            return null;
        }
        return manifest;
    }

    public static IEnumerator StartCopyFile(string src, string dst)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(dst));
        File.Copy(src, dst, true);
        yield return null;
    }
}
