/*
 * Hypertext label: its text may hold links written <a href=name>label</a>. Clicking a link
 * raises onHrefClick with the link's name; ClickHref is what a click on the link does.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LinkImageText : Text
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string>
    {
    }

    private static readonly Regex s_HrefRegex = new Regex(@"<a href=""?([^>""\s]+)""?>(.*?)</a>", RegexOptions.Singleline);

    [SerializeField]
    private HrefClickEvent m_OnHrefClick = new HrefClickEvent();

    public HrefClickEvent onHrefClick
    {
        get { return m_OnHrefClick; }
    }

    /// <summary>
    /// Raises onHrefClick when the text holds a link of that name; other names are ignored.
    /// </summary>
    public void ClickHref(string hrefName)
    {
        foreach (Match match in s_HrefRegex.Matches(text))
        {
            if (match.Groups[1].Value == hrefName)
            {
                m_OnHrefClick.Invoke(hrefName);
                return;
            }
        }
    }
}
