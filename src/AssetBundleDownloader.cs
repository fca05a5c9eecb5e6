/*
 * Downloads a list of bundle files from <baseUrl>/<name> into destDir/<name>, at most `parallel`
 * at a time (FileDownload each). The caller polls IsDone (once a frame); each poll collects the
 * finished downloads and starts the next ones. After the first failed file no new download
 * starts; IsDone turns true once the running ones have finished, with IsFailed set.
 */
using System.Collections.Generic;

public class AssetBundleDownloader
{
    private string m_BaseUrl;
    private int m_Parallel;
    private string m_DestDir;
    private Queue<string> m_Pending;
    private List<FileDownload> m_Running = new List<FileDownload>();
    private bool m_IsDone;

    public AssetBundleDownloader(string baseUrl, int parallel)
    {
        m_BaseUrl = baseUrl;
        m_Parallel = parallel;
    }

    public emErrorCode ErrorCode { get; private set; }

    public bool IsFailed
    {
        get { return ErrorCode != emErrorCode.None; }
    }

    public bool IsDone
    {
        get
        {
            Poll();
            return m_IsDone;
        }
    }

    /// <summary>
    /// Starts the downloads of files; manifest is the new version list that names them (the files
    /// are fetched by name, so it is not read here).
    /// </summary>
    public void Start(string destDir, List<string> files, ResourcesManifest manifest)
    {
        m_DestDir = destDir;
        m_Pending = new Queue<string>(files);
        Poll();
    }

    private void Poll()
    {
        if (m_IsDone)
        {
            return;
        }
        for (int i = m_Running.Count - 1; i >= 0; i--)
        {
            if (m_Running[i].IsDone)
            {
                if (m_Running[i].IsFailed)
                {
                    ErrorCode = emErrorCode.DownloadAssetBundleFailed;
                }
                m_Running.RemoveAt(i);
            }
        }
        while (!IsFailed && m_Pending.Count > 0 && m_Running.Count < m_Parallel)
        {
            FileDownload download = new FileDownload(m_BaseUrl, m_DestDir, m_Pending.Dequeue());
            download.Start();
            m_Running.Add(download);
        }
        if (m_Running.Count == 0)
        {
            m_IsDone = true;
        }
    }
}
