// Stand-in for EncryptedPlayerPrefs (PlayerPrefs whose values are kept encrypted; the options of
// GlobalManagerMELRATRA are saved with it). A plain stand-in: it stores the values as they are,
// unencrypted, through UnityEngine.PlayerPrefs.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
