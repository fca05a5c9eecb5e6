/*
 * Downloads one file, <baseUrl>/<fileName>, into destDir/fileName (creating its folders). Start
 * sends the request; the caller polls IsDone (once a frame), and the poll that finds the request
 * finished writes the file. IsFailed/ErrorCode tell a failed request or write.
 */
using System;
using System.IO;
using BetaLog;
using UnityEngine;

public class FileDownload
{
    private string m_Url;
    private string m_DestFile;
    private WWW m_Request;
    private bool m_IsDone;

    public FileDownload(string baseUrl, string destDir, string fileName)
    {
        m_Url = baseUrl + "/" + fileName;
        m_DestFile = Path.Combine(destDir, fileName);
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

    public void Start()
    {
        m_Request = new WWW(m_Url);
    }

    private void Poll()
    {
        if (m_IsDone || !m_Request.isDone)
        {
            return;
        }
        if (string.IsNullOrEmpty(m_Request.error))
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_DestFile));
                File.WriteAllBytes(m_DestFile, m_Request.bytes);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                ErrorCode = emErrorCode.DownloadFailed;
            }
        }
        else
        {
            Log.Error(m_Url + " : " + m_Request.error);
            ErrorCode = emErrorCode.DownloadFailed;
        }
        m_Request.Dispose();
        m_IsDone = true;
    }
}
