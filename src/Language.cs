/*
 * Localised texts. The table ships as the TextAsset Resources/Language/en, a JSON object of
 * key -> text, read on the first Get. A key that the table lacks gives the key itself back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class Language
{
    private const string TablePath = "Language/en";

    private static Dictionary<string, string> m_Texts;

    public static string Get(string key)
    {
        if (m_Texts == null)
        {
            Load();
        }
        string text;
        if (m_Texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>(TablePath);
        if (asset == null)
        {
            BetaLog.Log.Error("Language table not found: " + TablePath);
            m_Texts = new Dictionary<string, string>();
            return;
        }
        m_Texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
    }
}
