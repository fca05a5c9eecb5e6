/*
 * Finds a word-library URL that answers: Start requests the version list
 * (<url>/ResourcesManifest.cfg) from every URL at once; once all have answered or failed, IsDone is
 * true and URL is the first URL in list order that answered, or empty when none did. The caller
 * polls IsDone (once a frame).
 */
using System.Collections.Generic;
using UnityEngine;

public class URLVerifier
{
    private List<string> m_Urls;
    private List<WWW> m_Requests;

    public URLVerifier(List<string> urls)
    {
        m_Urls = urls;
    }

    public void Start()
    {
        m_Requests = new List<WWW>();
        for (int i = 0; i < m_Urls.Count; i++)
        {
            m_Requests.Add(new WWW(m_Urls[i] + "/" + BundleCommon.MAIN_CONFIG_NAME_ARRAY[0]));
        }
    }

    public bool IsDone
    {
        get
        {
            for (int i = 0; i < m_Requests.Count; i++)
            {
                if (!m_Requests[i].isDone)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public string URL
    {
        get
        {
            for (int i = 0; i < m_Requests.Count; i++)
            {
                if (m_Requests[i].isDone && string.IsNullOrEmpty(m_Requests[i].error))
                {
                    return m_Urls[i];
                }
            }
            return string.Empty;
        }
    }
}
