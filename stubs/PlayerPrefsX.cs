// Stand-in for PlayerPrefsX, a community helper script over PlayerPrefs that no registry serves.
// Each value is kept under its own key in PlayerPrefs: a bool as the int 1 or 0, an int array as
// its numbers joined by commas.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);

    public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;

    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(",", intArray));

    /// <summary>Null for a key never set.</summary>
    public static int[] GetIntArray(string key)
    {
        if (!PlayerPrefs.HasKey(key))
            return null;
        string text = PlayerPrefs.GetString(key);
        return text.Length == 0 ? new int[0] : Array.ConvertAll(text.Split(','), int.Parse);
    }
}
