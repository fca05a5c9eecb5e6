/// <summary>
/// Why a word-library update or one of its downloads failed; None = no failure.
/// </summary>
public enum emErrorCode
{
    None,
    InvalidURL,
    DownloadMainConfigFileFailed,
    LoadNewResourcesManiFestFailed,
    DownloadAssetBundleFailed,
    DownloadFailed,
    CopyCacheFileFailed,
}
