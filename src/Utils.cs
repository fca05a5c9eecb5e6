/*
 * Helpers: objects and dates kept in prefs as text, time conversions, the bundle folders, the
 * picture cache (through DownLoadManager), JSON files and the device shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BetaLog;
using Newtonsoft.Json;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// An empty or missing key returns the default without parsing, and unreadable JSON is logged
    /// and also returns the default.
    /// </summary>
    public static T GetUPlayerPrefsObject<T>(string key, T defaultValue)
    {
        var json = UPlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(json))
            return defaultValue;
        try
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return defaultValue;
        }
    }

    public static void SetUPlayerPrefsObject(string key, object value)
    {
        UPlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }

    /// <summary>
    /// Dates are stored as the text of DateTime.ToBinary, which keeps the DateTime kind. Text that
    /// is not a long gives the default.
    /// </summary>
    public static DateTime GetUPlayerPrefsDate(string key, DateTime defaultValue)
    {
        long binary;
        if (long.TryParse(UPlayerPrefs.GetString(key, string.Empty), out binary))
            return DateTime.FromBinary(binary);
        return defaultValue;
    }

    public static void SetUPlayerPrefsDate(string key, DateTime value)
    {
        UPlayerPrefs.SetString(key, value.ToBinary().ToString());
    }

    /// <summary>
    /// Reads a date written with the current culture or the invariant one; the fallback otherwise.
    /// </summary>
    public static DateTime ConvertTime(string text, DateTime fallback)
    {
        DateTime time;
        // The current culture is tried first, so text whose day and month order is ambiguous is
        // read in the device's order.
        if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
            return time;
        if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            return time;
        return fallback;
    }

    public static T DeserializeObjec<T>(string json)
    {
        // Empty input returns default(T), which is null for classes and 0 for numbers. Malformed
        // JSON throws here rather than being caught.
        if (string.IsNullOrEmpty(json))
            return default(T);
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static List<T> BuildListFromString<T>(string text, char separator)
    {
        var list = new List<T>();
        if (string.IsNullOrEmpty(text))
            return list;
        // Empty and whitespace-only entries are dropped: for example, "1, 2,,3" split on ',' gives
        // 1, 2, 3. An entry that cannot convert to T throws.
        foreach (var item in text.Split(separator).Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            list.Add((T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// Local time of a Unix time in seconds.
    /// </summary>
    public static DateTime GetDateTime(long unixTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
    }

    public static string GetFormatTime(TimeSpan span)
    {
        if (span.TotalSeconds < 0)
            span = TimeSpan.Zero;
        // Hours come from TotalHours, so spans over a day are not wrapped: 26h 5m 3s prints as
        // 26:05:03. Negative spans print as 00:00:00.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>
    /// URL of the folder of the bundles shipped with the game.
    /// </summary>
    public static string GetLocalBundleFolder()
    {
        return "file://" + Path.Combine(Application.streamingAssetsPath, "Bundles");
    }

    /// <summary>
    /// Folder of the downloaded bundles, relative to the persistent data folder.
    /// </summary>
    public static string GetOnLineBundleFolder()
    {
        return "OnlineBundles";
    }

    public static IEnumerator LoadPicture(string url, Action<Texture2D> done, int width, int height, bool useCached)
    {
        return AppFacade.Instance.GetDownloadManager().GetTexture(url, texture => done(texture), width, height, useCached);
    }

    /// <summary>
    /// Downloads the picture into the cache; done (may be null) gets whether it succeeded.
    /// </summary>
    public static IEnumerator CachePicture(string url, Action<bool> done)
    {
        // A null callback is swapped for a no-op, so the delegates below can call done without a
        // null check.
        if (done == null) done = delegate { };
        return AppFacade.Instance.GetDownloadManager().RunGetBytesCoroutine(url, bytes => done(true), true, error => done(false));
    }

    public static bool IsCacheExists(string url)
    {
        var localPath = AppFacade.Instance.GetDownloadManager().GetLocalPath(url);
        return !string.IsNullOrEmpty(localPath) && File.Exists(localPath);
    }

    public static bool ReadFromFile<T>(ref T obj, string path)
    {
        try
        {
            if (!File.Exists(path))
                return false;
            obj = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            // If an exception is thrown, obj keeps its old value. If the file holds JSON null, obj
            // becomes null and the call returns false.
            return obj != null;
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return false;
        }
    }

    public static bool WriteToFile<T>(T obj, string path)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented));
            return true;
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return false;
        }
    }

    public static bool IsPad()
    {
        // Portrait screens less than 1.5 times as tall as wide count as pads; for example, 2048 by
        // 1536 gives 1.33. Any landscape ratio is below 1 and also passes.
        return (float)Screen.height / Screen.width < 1.5f;
    }

    public static bool IsIphoneX()
    {
        // This only holds on iOS, for screens more than 2.1 times as tall as wide; a 16:9 screen
        // (1.78) does not qualify.
        return Application.platform == RuntimePlatform.IPhonePlayer && (float)Screen.height / Screen.width > 2.1f;
    }
}
