/// <summary>
/// Steps of a word-library update (AssetBundleManager).
/// </summary>
public enum emState
{
    None,
    Initialize,
    VerifyURL,
    DownloadMainConfig,
    UpdateAssetBundle,
    CopyCacheFile,
    Dispose,
    Done,
    Error,
}
