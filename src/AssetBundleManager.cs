/*
 * Checks a remote server for a newer word library and installs its asset bundles into the
 * persistent bundle folder. StartUpdate launches the Updating coroutine, which steps through fixed
 * states. It creates the cache folder, verifies the download URL and fetches the main config files
 * into the cache. It then compares manifests, fetches the changed bundles with their .manifest
 * files, copies the cache tree into the bundle folder and deletes the cache. Each step returns at
 * once when ErrorCode is set, so the first failure skips the rest and the run ends in the Error
 * state. A finished copy raises ABWordLibLoadFinished, which reloads the installed manifest and
 * level counts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

public class AssetBundleManager : MonoBehaviour
{
    public bool IsDone { get; private set; }

    /// <summary>
    /// True once any step has recorded an error; StartUpdate clears it again at the next run.
    /// </summary>
    public bool IsFailed
    {
        get
        {
            return ErrorCode != emErrorCode.None;
        }
    }

    public emErrorCode ErrorCode { get; private set; }
    public emState CurrentState { get; private set; }
    /// <summary>
    /// Progress of the current step as a complete/total pair, for example 1 of 2 config files;
    /// steps reset it when they begin.
    /// </summary>
    public float CurrentStateCompleteValue { get; private set; }
    public float CurrentStateTotalValue { get; private set; }
    private string m_CurrentUrl;
    private URLVerifier m_Verifier;
    private FileDownload m_FileDownloader;
    private AssetBundleDownloader m_AssetBundleDownloader;
    /// <summary>
    /// Manifest of the installed library; after a comparison the remove, download and update lists
    /// are read from this object, and it is reloaded from disk when an update finishes.
    /// </summary>
    public ResourcesManifest m_OldResourcesManifest = new ResourcesManifest();
    /// <summary>
    /// Set by the manifest comparison; false makes the copy step return without touching the
    /// installed files.
    /// </summary>
    private bool m_IsUpdate;

    private void Start()
    {
        string bundle_file_path = Path.Combine(Platform.PERSISTENT_DATA_PATH, Utils.GetOnLineBundleFolder());
        string old_bundle_manifest_file_fullname = Path.Combine(bundle_file_path, "ResourcesManifest.cfg");

        // Reads the manifest installed by an earlier update; the same path is read again in
        // WordLoadFinished after a new library is copied in.
        m_OldResourcesManifest.Load(old_bundle_manifest_file_fullname);
        BetaLog.Log.Info("成功初始化本地词库更新配置文件");
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ABWordLibLoadFinished, WordLoadFinished);
    }
    /// <summary>
    /// Triggered from StartCopyCacheFileToPersistentAssets, so the manifest just copied from the
    /// cache becomes the base for the next comparison.
    /// </summary>
    void WordLoadFinished()
    {
        string bundle_file_path = Path.Combine(Platform.PERSISTENT_DATA_PATH, Utils.GetOnLineBundleFolder());
        string old_bundle_manifest_file_fullname = Path.Combine(bundle_file_path, "ResourcesManifest.cfg");

        m_OldResourcesManifest.Load(old_bundle_manifest_file_fullname);
        // 新词库的关卡个数
        AppFacade.Instance.GetResourceManager().ReleaseBundle("level/LevelCountData");
        AppFacade.Instance.GetDataManager().LevelData.LoadLevelCountData();
    }

    public void UpdateWordLib(float time = 1.0f)
    {
        m_CurrentUrl = GameSettings.GetRandomUrl();
        StartUpdate(time);
        // The reported version is the one installed now, since the update itself starts only after
        // the coroutine delay.
        if (m_OldResourcesManifest.Data!=null)
        {
            ReportDataManager.Words_type_new(m_OldResourcesManifest.Data.Version.ToString());
        }
    }

    public string GetWordVersion()
    {
        if (m_OldResourcesManifest!=null&&m_OldResourcesManifest.Data!=null)
        {
            return m_OldResourcesManifest.Data.Version.ToString();
        }else
        {
            return "不存在或初始化中" ;
        }
    }

    /// <summary>
    /// A null manifest on either side counts as no update; allDownload selects AddAllFileDownload,
    /// otherwise CompareManifestDifference, and the result is returned as whether an update is
    /// needed.
    /// </summary>
    bool CompareManifestDifference(ResourcesManifest oldManifest, ResourcesManifest newManifest,bool allDownload)
    {
        if (oldManifest == null || newManifest == null)
        {
            return false;
        }
        if (allDownload)
        {
            return oldManifest.AddAllFileDownload(newManifest);
        }
        else
        {
            return oldManifest.CompareManifestDifference(newManifest);
        }
    }

    public bool StartUpdate(float time)
    {
        // A run is in progress when it has left the None state but not set IsDone; the first call
        // passes because the state is None, and after a run ends IsDone lets a new one start.
        if (!IsDone && CurrentState != emState.None)
        {
            return false;
        }
        IsDone = false;
        // Clearing the error is needed because every step skips itself while ErrorCode is set.
        ErrorCode = emErrorCode.None;
        StartCoroutine(Updating(time));
        return true;
    }

    IEnumerator Updating(float time)
    {
        // Waits time seconds, one second from UpdateWordLib by default, before the first step.
        yield return new WaitForSeconds(time);
        UpdateState(emState.Initialize);
        yield return StartInitialize();
        UpdateState(emState.VerifyURL);
        yield return StartVerifyURL();
        UpdateState(emState.DownloadMainConfig);
        yield return StartDownloadMainConfig();
        UpdateState(emState.UpdateAssetBundle);
        yield return StartDownloadAssetBundle();
        UpdateState(emState.CopyCacheFile);
        yield return StartCopyCacheFileToPersistentAssets();
        UpdateState(emState.Dispose);
        yield return StartDispose();

        // IsDone is set whether the run succeeded or failed; callers tell them apart with IsFailed
        // or CurrentState.
        UpdateState(ErrorCode == emErrorCode.None ? emState.Done : emState.Error);
        Done();
    }

    IEnumerator StartInitialize()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }
        UpdateCompleteValue(0f, 1f);
        string cache_path = BundleCommon.GetAssetBundleCachePathForPlatform();
        // Downloads write into this cache folder, so it must exist before the config step.
        if (!Directory.Exists(cache_path))
        {
            Directory.CreateDirectory(cache_path);
        }
        UpdateCompleteValue(1f, 1f);
        yield return null;
    }

    IEnumerator StartVerifyURL()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }
        UpdateCompleteValue(0f, 1f);
        // The verifier gets a single candidate, the expanded URL; an empty URL coming back fails
        // the run with InvalidURL.
        m_CurrentUrl = BundleCommon.CalcAssetBundleDownloadURL(m_CurrentUrl);
        List<string> url_list = new List<string>();
        url_list.Add(m_CurrentUrl);
        m_Verifier = new URLVerifier(url_list);
        m_Verifier.Start();
        // Polls once per frame until the verifier finishes.
        while (!m_Verifier.IsDone)
        {
            yield return null;
        }

        m_CurrentUrl = m_Verifier.URL;
        BetaLog.Log.Error("资源URL：" + m_CurrentUrl);
        if (string.IsNullOrEmpty(m_CurrentUrl))
        {
            BetaLog.Log.Warning("Can't find valid Resources URL");
            Error(emErrorCode.InvalidURL);
            BetaLog.Log.Error("Can't find valid Resources URL" + m_CurrentUrl);
        }
        m_Verifier = null;
        UpdateCompleteValue(1f, 1f);
        yield return null;
    }

    IEnumerator StartDownloadMainConfig()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }

        // Files are fetched one at a time into the cache; the first failure records
        // DownloadMainConfigFileFailed and ends the step. Progress reports the index, so two files
        // read 0 of 2, then 1 of 2.
        for (int i = 0; i < BundleCommon.MAIN_CONFIG_NAME_ARRAY.Length; ++i)
        {
            m_FileDownloader = new FileDownload(m_CurrentUrl, BundleCommon.GetAssetBundleCachePathForPlatform(), BundleCommon.MAIN_CONFIG_NAME_ARRAY[i]);

            m_FileDownloader.Start();

            while (!m_FileDownloader.IsDone)
            {
                yield return null;
            }

            if (m_FileDownloader.IsFailed)
            {
                BetaLog.Log.Error(BundleCommon.MAIN_CONFIG_NAME_ARRAY[i] + "词库文件下载失败" + m_FileDownloader.ErrorCode);
                Error(emErrorCode.DownloadMainConfigFileFailed, BundleCommon.MAIN_CONFIG_NAME_ARRAY[i] + " download failed!");
                yield break;
            }
            else
            {
                BetaLog.Log.Error("词库主文件下载成功");
            }

            m_FileDownloader = null;
            UpdateCompleteValue(i, BundleCommon.MAIN_CONFIG_NAME_ARRAY.Length);
        }
        yield return null;
    }

    /// <summary>
    /// Incremental variant: deletes removed and changed files from the installed folder, then
    /// fetches new and changed bundles through AssetBundleDownloader against the new manifest.
    /// </summary>
    IEnumerator StartUpdateAssetBundle()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }
        
        UpdateCompleteValue(0f, 0f);
        ResourcesManifest old_resource_manifest = m_OldResourcesManifest;
        string file = BundleCommon.GetCacheFileFullName("ResourcesManifest.cfg");
        ResourcesManifest new_resources_manifest = BundleCommon.LoadResourcesManifestByPath(file);
        if (new_resources_manifest == null)
        {
            Error(emErrorCode.LoadNewResourcesManiFestFailed, "Can't load new verion ResourcesManifest!");
            yield break;
        }

        // No difference is not an error: the step ends with m_IsUpdate false and the copy step
        // then skips too.
        m_IsUpdate = CompareManifestDifference(old_resource_manifest, new_resources_manifest,false);
        if (!m_IsUpdate)
        {
            yield break;
        }

        List<string> delete_files = old_resource_manifest.RemoveFiles;
        List<string> download_files = old_resource_manifest.DownloadFiles;
        List<string> update_files = old_resource_manifest.UpdateFiles;
        if (ConsoleManager._instacne.UseTestURL)
        {
            AppFacade.Instance.GetDataManager().ProcessData.wordUpdateState += "需要下载的：" + JsonConvert.SerializeObject(download_files);
            AppFacade.Instance.GetDataManager().ProcessData.wordUpdateState += "需要删除的：" + JsonConvert.SerializeObject(delete_files);
            AppFacade.Instance.GetDataManager().ProcessData.wordUpdateState += "需要更新的：" + JsonConvert.SerializeObject(update_files);
        }

        // Each deletion is guarded separately, so one failing file is logged and the loop goes on;
        // a frame is yielded per file.
        for (int i = 0; i < delete_files.Count; ++i)
        {
            string full_name = BundleCommon.GetFileFullName(delete_files[i]);
            try
            {
                if (File.Exists(full_name))
                {
                    BetaLog.Log.Info("删除废弃的文件:" + full_name);
                    File.Delete(full_name);
                }
            }
            catch (System.Exception ex)
            {
                BetaLog.Log.Info(ex.Message);
            }
            yield return 0;
        }
        for (int i = 0; i < update_files.Count; ++i)
        {
            string full_name = BundleCommon.GetFileFullName(update_files[i]);
            try
            {
                if (File.Exists(full_name))
                {
                    BetaLog.Log.Info("删除更新的文件:" + full_name);
                    File.Delete(full_name);
                }
            }
            catch (System.Exception ex)
            {
                BetaLog.Log.Info(ex.Message);
            }
            yield return 0;
        }

        // Changed files were deleted above, so they join the download list to be fetched again.
        download_files.AddRange(update_files);
        if (download_files.Count == 0)
        {
            BetaLog.Log.Info("没有要更新的内容");
            yield break;
        }
        m_AssetBundleDownloader = new AssetBundleDownloader(m_CurrentUrl, 2);
        m_AssetBundleDownloader.Start(BundleCommon.GetAssetBundlePathForPlatform(), download_files, new_resources_manifest);
        BetaLog.Log.Info("download word file URL:" + BundleCommon.GetAssetBundlePathForPlatform());
        while (!m_AssetBundleDownloader.IsDone)
        {
            yield return 0;
        }

        if (m_AssetBundleDownloader.IsFailed)
        {
            Error(emErrorCode.DownloadAssetBundleFailed);
            BetaLog.Log.Error("下载词库过程中失败" + m_AssetBundleDownloader.ErrorCode);
            yield break;
        }
    }

    /// <summary>
    /// The bundle step that Updating runs: every file queued by AddAllFileDownload is fetched into
    /// the cache together with its .manifest companion, one at a time.
    /// </summary>
    IEnumerator StartDownloadAssetBundle()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }

        UpdateCompleteValue(0f, 0f);
        ResourcesManifest old_resource_manifest = m_OldResourcesManifest;
        string file = BundleCommon.GetCacheFileFullName("ResourcesManifest.cfg");
        ResourcesManifest new_resources_manifest = BundleCommon.LoadResourcesManifestByPath(file);
        if (new_resources_manifest == null)
        {
            Error(emErrorCode.LoadNewResourcesManiFestFailed, "Can't load new verion ResourcesManifest!");
            yield break;
        }

        m_IsUpdate = CompareManifestDifference(old_resource_manifest, new_resources_manifest,true);
        if (!m_IsUpdate)
        {
            yield break;
        }

        List<string> download_files = old_resource_manifest.DownloadFiles;
        if (ConsoleManager._instacne.UseTestURL)
        {
            AppFacade.Instance.GetDataManager().ProcessData.wordUpdateState += "需要下载的：" + JsonConvert.SerializeObject(download_files);
        }
        if (download_files.Count == 0)
        {
            BetaLog.Log.Info("没有要更新的内容");
            yield break;
        }
        // Each bundle name is followed by its .manifest file; for [a, b] the list becomes a,
        // a.manifest, b, b.manifest.
        downloadFile = new List<string>();
        for (int i = 0; i < download_files.Count; ++i)
        {
            downloadFile.Add(download_files[i]);
            downloadFile.Add(download_files[i] + ".manifest");
        }
        for (int i = 0; i < downloadFile.Count; ++i)
        {
            m_FileDownloader = new FileDownload(m_CurrentUrl, BundleCommon.GetAssetBundleCachePathForPlatform(), downloadFile[i]);
            m_FileDownloader.Start();
            while (!m_FileDownloader.IsDone)
            {
                yield return null;
            }

            // A failed file sets DownloadFailed directly, without the Error logging, and stops the
            // loop; files already fetched stay in the cache because StartDispose keeps it after an
            // error.
            if (m_FileDownloader.IsFailed)
            {
                BetaLog.Log.Error(downloadFile[i] + "词库文件下载失败" + m_FileDownloader.ErrorCode);
                ErrorCode = emErrorCode.DownloadFailed;
                yield break;
            }
            else
            {
                BetaLog.Log.Error(downloadFile[i] + "词库文件下载成功");
            }

            m_FileDownloader = null;
        }
    }
    /// <summary>
    /// Built by StartDownloadAssetBundle and read by StartCopyCacheFile; it stays null when the
    /// bundle step ends before building it.
    /// </summary>
    List<string> downloadFile;
    /// <summary>
    /// Copies each main config file, then each file in downloadFile, from the cache to its
    /// installed path one by one; only the config loop reports progress.
    /// </summary>
    IEnumerator StartCopyCacheFile()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }

        if (!m_IsUpdate)
        {
            yield break;
        }
        for (int i = 0; i < BundleCommon.MAIN_CONFIG_NAME_ARRAY.Length; ++i)
        {
            string source = BundleCommon.GetCacheFileFullName(BundleCommon.MAIN_CONFIG_NAME_ARRAY[i]);
            string dest = BundleCommon.GetFileFullName(BundleCommon.MAIN_CONFIG_NAME_ARRAY[i]);
            BetaLog.Log.InfoFormat("copy {0} to {1}", source, dest);
            UpdateCompleteValue(i, BundleCommon.MAIN_CONFIG_NAME_ARRAY.Length);
            yield return BundleCommon.StartCopyFile(source, dest);
        }

        for (int i = 0; i < downloadFile.Count; ++i)
        {
            string source = BundleCommon.GetCacheFileFullName(downloadFile[i]);
            string dest = BundleCommon.GetFileFullName(downloadFile[i]);
            BetaLog.Log.InfoFormat("copy {0} to {1}", source, dest);
            yield return BundleCommon.StartCopyFile(source, dest);
        }
    }

    IEnumerator StartCopyCacheFileToPersistentAssets()
    {
        if (ErrorCode != emErrorCode.None)
        {
            yield break;
        }

        if (!m_IsUpdate)
        {
            yield break;
        }

        BetaLog.Log.Error("下载完成  开始拷贝");
        // The whole cache tree is copied at once, so the main config files and the bundles fetched
        // into the cache land together in the bundle folder.
        if (!CopyOldLabFilesToNewLab(BundleCommon.GetAssetBundleCachePathForPlatform(), BundleCommon.GetAssetBundlePathForPlatform()))
        {
            // The new list may be installed without all of its bundles; without it the next update
            // installs the library again.
            File.Delete(BundleCommon.GetFileFullName("ResourcesManifest.cfg"));
            Error(emErrorCode.CopyCacheFileFailed);
            yield break;
        }
        BetaLog.Log.Error("拷贝 完成");
        AppFacade.Instance.GetDataManager().ProcessData.ABLoadProgress += "词库下载已经完成";
        // Listeners include WordLoadFinished above, which reloads the installed manifest and level
        // counts.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ABWordLibLoadFinished);
    }

    IEnumerator StartDispose()
    {
        UpdateCompleteValue(0f, 1f);
        // After an error the cache is left on disk; it is deleted only when every step succeeded.
        if (ErrorCode != emErrorCode.None)
        {
        }
        else if (Directory.Exists(BundleCommon.CACHE_PATH))
        {
            Directory.Delete(BundleCommon.CACHE_PATH, true);
        }
        UpdateCompleteValue(1f, 1f);
        yield return 0;
    }

    /// <summary>
    /// Returns every progress field to its starting value; with CurrentState back at None,
    /// StartUpdate accepts a new run.
    /// </summary>
    void Reset()
    {
        IsDone = false;
        ErrorCode = emErrorCode.None;
        CurrentState = emState.None;
        CurrentStateCompleteValue = 0f;
        CurrentStateTotalValue = 0f;
        m_CurrentUrl = string.Empty;
    }

    void Done()
    {
        IsDone = true;
    }

    void UpdateState(emState state)
    {
        CurrentState = state;
    }

    /// <summary>
    /// Keeps the current total and changes only the completed amount.
    /// </summary>
    void UpdateCompleteValue(float current)
    {
        UpdateCompleteValue(current, CurrentStateTotalValue);
    }

    void UpdateCompleteValue(float current, float total)
    {
        CurrentStateCompleteValue = current;
        CurrentStateTotalValue = total;
    }

    void Error(emErrorCode ec, string message = null)
    {
        ErrorCode = ec;
        // With no message the log line is the code name alone, such as InvalidURL; with one it
        // reads like DownloadMainConfigFileFailed followed by a dash and the message.
        string ex = string.IsNullOrEmpty(message) ? ErrorCode.ToString() : ErrorCode + " - " + message;
        BetaLog.Log.Error(ex);
    }

    /// <summary>
    /// Recursively mirrors sourcePath into savePath, overwriting files of the same name and
    /// creating missing folders as it descends. Any exception is logged and turns into false. A
    /// false from a subfolder is passed straight up, so a partly finished copy still returns false.
    /// </summary>
    public bool CopyOldLabFilesToNewLab(string sourcePath, string savePath)
    {
        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        try
        {
            string[] folderslist = Directory.GetDirectories(sourcePath);
            BetaLog.Log.Info(sourcePath + ":文件夹下的文件夹数量" + folderslist.Length);
            string[] filenamelist = Directory.GetFiles(sourcePath);
            BetaLog.Log.Info(sourcePath + ":文件夹下的文件数量" + filenamelist.Length);
            if (filenamelist.Length > 0)
            {
                for (int i = 0; i < filenamelist.Length; i++)
                {
                    if (File.Exists(sourcePath + @"/" + Path.GetFileName(filenamelist[i])))
                    {
                        BetaLog.Log.Info("文件存在");
                    }
                    // Paths are rebuilt from the folder and file name joined with a forward slash,
                    // and true allows replacing an installed file.
                    File.Copy(sourcePath + @"/" + Path.GetFileName(filenamelist[i]), savePath + @"/" + Path.GetFileName(filenamelist[i]), true);
                }
            }
            if (folderslist.Length > 0)
            {
                for (int i = 0; i < folderslist.Length; i++)
                {
                    string[] fns = Directory.GetDirectories(sourcePath + @"/" + Path.GetFileName(folderslist[i]));
                    // Recurses into each subfolder with the matching target path, so the nested
                    // layout of the cache is kept.
                    if (!CopyOldLabFilesToNewLab(sourcePath + @"/" + Path.GetFileName(folderslist[i]), savePath + @"/" + Path.GetFileName(folderslist[i])))
                    {
                        return false;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            BetaLog.Log.Exception(ex);
            return false;
        }
        return true;
    }
}
