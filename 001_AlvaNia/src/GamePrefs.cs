/*
 * Static wrapper over Unity PlayerPrefs that puts a shared prefix before the key in every
 * key-taking method except DeleteKeyEx.
 */
using UnityEngine;

public class GamePrefs
{
    private static string _prefix;

    public GamePrefs()
    {
    }

    /// <summary>
    /// Built lazily from StringUtil.Append("_") and cached. It is rebuilt on each read while the
    /// cached value is null or empty.
    /// </summary>
    public static string prefix
    {
        get
        {
            if (string.IsNullOrEmpty(_prefix))
            {
                _prefix = StringUtil.Append("_");
            }
            return _prefix;
        }
    }

    public static void DeleteAll()
    {
        // Clears all PlayerPrefs, including keys that were not written through this class, such as
        // the camera keys that CameraZoom stores.
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(GamePrefs.prefix + key);
    }

    public static void DeleteKeyEx(string key)
    {
        // Uses the key exactly as given, for entries that were stored without the prefix.
        PlayerPrefs.DeleteKey(key);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(GamePrefs.prefix + key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(GamePrefs.prefix + key, defaultValue);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(GamePrefs.prefix + key);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(GamePrefs.prefix + key, defaultValue);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(GamePrefs.prefix + key);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(GamePrefs.prefix + key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(GamePrefs.prefix + key);
    }

    public static void Save()
    {
        // Writes pending PlayerPrefs changes to storage.
        PlayerPrefs.Save();
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(GamePrefs.prefix + key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(GamePrefs.prefix + key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(GamePrefs.prefix + key, value);
    }
}
