// Working replacement for ObscuredPrefs (Anti-Cheat Toolkit): plain values in UnityEngine.PlayerPrefs; longs, doubles and bools kept as strings.
using System.Globalization;
using UnityEngine;

public static class ObscuredPrefs
{
    public static string GetString(string key) { return GetString(key, string.Empty); }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    /// <summary>
    /// Stored readable under the key as given; Anti-Cheat Toolkit's ObscuredPrefs encrypts both key
    /// and value and can detect tampering.
    /// </summary>
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static long GetLong(string key) { return GetLong(key, 0); }

    public static long GetLong(string key, long defaultValue)
    {
        long v;
        return long.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
    }

    public static void SetLong(string key, long value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

    public static double GetDouble(string key, double defaultValue)
    {
        double v;
        return double.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
    }

    public static void SetDouble(string key, double value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

    public static bool GetBool(string key, bool defaultValue)
    {
        bool v;
        return bool.TryParse(GetString(key, null), out v) ? v : defaultValue;
    }

    public static void SetBool(string key, bool value) { SetString(key, value ? "True" : "False"); }

    public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }

    public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
}
