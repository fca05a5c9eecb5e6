/*
 * PlayerPrefs with bool and double values: a bool is stored as the int 1 or 0, a double as its
 * round-trip text.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// The int, float and string calls pass straight through to PlayerPrefs, and Save flushes written
/// values to disk.
/// </summary>
public static class UPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // The default is passed on as 1 or 0, so a missing key returns defaultValue, and any
        // nonzero stored int reads as true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static double GetDouble(string key, double defaultValue = 0)
    {
        double value;
        // A missing key yields an empty string, which fails to parse, as does non-numeric text;
        // both return defaultValue. The invariant culture keeps the decimal point the same on
        // every device locale.
        return double.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetDouble(string key, double value)
    {
        // The "R" format writes enough digits for GetDouble to read back exactly the same double.
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
