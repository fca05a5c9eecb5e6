/*
 * Wraps a local bundle manifest and compares it with a remote one, filling three name lists
 * without duplicates: bundles to download, to update and to remove. CompareManifestDifference
 * diffs per bundle by hash, while AddAllFileDownload queues every remote bundle. Both return true
 * only when work is needed and write status text to the data manager's
 * ProcessData.wordLibBundleState. Load and Save move the manifest through Utils file helpers.
 */
using BetaLog;
using System;
using System.Collections.Generic;

public class ResourcesManifest
{
    private JsResourceManifestData m_Data;
    private List<string> m_DownloadFiles;
    private List<string> m_RemoveFiles;
    private List<string> m_UpdateFiles;

    public ResourcesManifest()
    {
        this.m_DownloadFiles = new List<string>();
        this.m_UpdateFiles = new List<string>();
        this.m_RemoveFiles = new List<string>();
    }

    public ResourcesManifest(JsResourceManifestData data)
    {
        this.m_Data = data;
        this.m_DownloadFiles = new List<string>();
        this.m_UpdateFiles = new List<string>();
        this.m_RemoveFiles = new List<string>();
    }

    /// <summary>
    /// Contains is a linear scan. A repeated name is ignored and first-add order is kept; the other
    /// two Add methods follow the same rule.
    /// </summary>
    public void AddDownloadFile(string fileName)
    {
        if (!this.m_DownloadFiles.Contains(fileName))
        {
            this.m_DownloadFiles.Add(fileName);
        }
    }

    public void AddRemoveFile(string fileName)
    {
        if (!this.m_RemoveFiles.Contains(fileName))
        {
            this.m_RemoveFiles.Add(fileName);
        }
    }

    public void AddUpdateFile(string fileName)
    {
        if (!this.m_UpdateFiles.Contains(fileName))
        {
            this.m_UpdateFiles.Add(fileName);
        }
    }

    /// <summary>
    /// Every remote bundle is queued before the version check, so the download list is filled even
    /// when this returns false. With local 5 and remote 5 it returns false with all names queued.
    /// </summary>
    public bool AddAllFileDownload(ResourcesManifest newManifest)
    {
        JsResourceManifestData data = newManifest.Data;
        if (data == null)
        {
            Log.Info("线上资源列表为空", false, null);
            // Appends to the status text, whereas the comparison below overwrites it.
            AppFacade.Instance.GetDataManager().ProcessData.wordLibBundleState += "线上没有词库";
            return false;
        }
        if (data.ListBundles == null)
        {
            Log.Error("data.ListBundles null", false, null);
            return false;
        }
        foreach (string bundleName in data.ListBundles.Keys)
        {
            this.AddDownloadFile(bundleName);
        }
        if (this.m_Data == null)
        {
            return true;
        }
        ProcessData processData = AppFacade.Instance.GetDataManager().ProcessData;
        processData.wordLibBundleState = processData.wordLibBundleState + "本地词库号：" + this.m_Data.Version + "线上词库号:" + data.Version;
        // Using >= means equal versions count as current, and a lower remote version never
        // triggers an update.
        if (this.m_Data.Version >= data.Version)
        {
            Log.Info("本地资源已经是最新，无需更新.", false, null);
            return false;
        }
        Log.Info(string.Concat(new object[] { "本地资源版本号", this.m_Data.Version, "线上资源版本号", data.Version, "需要更新" }), false, null);
        return true;
    }

    public bool CompareManifestDifference(ResourcesManifest newManifest)
    {
        JsResourceManifestData data = newManifest.Data;
        if (data == null)
        {
            Log.Info("线上资源列表为空", false, null);
            return false;
        }
        if (data.ListBundles == null)
        {
            Log.Error("data.ListBundles null", false, null);
            return false;
        }
        // With no local manifest, nothing can be diffed, so every remote bundle goes to the
        // download list.
        if (this.m_Data == null)
        {
            AppFacade.Instance.GetDataManager().ProcessData.wordLibBundleState += "本地没有词库直接下载线上";
            Log.Info("本地资源空，需要全部更新", false, null);
            foreach (string bundleName in data.ListBundles.Keys)
            {
                this.AddDownloadFile(bundleName);
            }
            return true;
        }
        // Assigns rather than appends, which replaces any earlier status text.
        AppFacade.Instance.GetDataManager().ProcessData.wordLibBundleState = string.Concat(new object[] { "本地词库号：", this.m_Data.Version, "线上词库号:", data.Version });
        // The version gate runs before any hash check, so changed hashes are ignored unless the
        // remote version is higher.
        if (this.m_Data.Version >= data.Version)
        {
            Log.Info("本地资源已经是最新，无需更新.", false, null);
            return false;
        }
        Log.Info(string.Concat(new object[] { "本地资源版本号", this.m_Data.Version, "线上资源版本号", data.Version, "需要更新" }), false, null);
        // A local bundle {a:h1, b:h2, d:h5} against a remote one {a:h1, b:h3, c:h4} skips a,
        // queues b for update and c for download. The next loop then marks d for removal.
        foreach (string bundleName in data.ListBundles.Keys)
        {
            if (this.m_Data.ListBundles.ContainsKey(bundleName))
            {
                // Equals is called on the local hash, so a local entry needs a non-null Hash.
                string hash = this.m_Data.ListBundles[bundleName].Hash;
                if (hash.Equals(data.ListBundles[bundleName].Hash))
                {
                    continue;
                }
                this.AddUpdateFile(bundleName);
            }
            else
            {
                this.AddDownloadFile(bundleName);
            }
        }
        foreach (string bundleName in this.m_Data.ListBundles.Keys)
        {
            if (!data.ListBundles.ContainsKey(bundleName))
            {
                this.AddRemoveFile(bundleName);
            }
        }
        return true;
    }

    public bool Load(string file_name)
    {
        // Fills m_Data by reference; the result reports whether Utils could read the file.
        return Utils.ReadFromFile<JsResourceManifestData>(ref this.m_Data, file_name);
    }

    public bool Save(string file_name)
    {
        return Utils.WriteToFile(this.m_Data, file_name);
    }

    public JsResourceManifestData Data
    {
        get
        {
            return this.m_Data;
        }
        set
        {
            this.m_Data = value;
        }
    }

    public List<string> DownloadFiles
    {
        get
        {
            // Recreates the list lazily if it was set to null, so callers never get null back; the
            // other list getters do the same.
            if (this.m_DownloadFiles == null)
            {
                this.m_DownloadFiles = new List<string>();
            }
            return this.m_DownloadFiles;
        }
        set
        {
            this.m_DownloadFiles = value;
        }
    }

    public List<string> RemoveFiles
    {
        get
        {
            if (this.m_RemoveFiles == null)
            {
                this.m_RemoveFiles = new List<string>();
            }
            return this.m_RemoveFiles;
        }
        set
        {
            this.m_RemoveFiles = value;
        }
    }

    public List<string> UpdateFiles
    {
        get
        {
            if (this.m_UpdateFiles == null)
            {
                this.m_UpdateFiles = new List<string>();
            }
            return this.m_UpdateFiles;
        }
        set
        {
            this.m_UpdateFiles = value;
        }
    }
}
