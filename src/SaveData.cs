/*
 * Static wrappers around Unity's PlayerPrefs for int, float and string values, plus a
 * key-existence check.
 */
using UnityEngine;

public class SaveData
{
    public SaveData()
    {
    }

    public static int GetIntData(string KEY)
    {
        return PlayerPrefs.GetInt(KEY);
    }

    public static void SetIntData(string KEY, int Value)
    {
        PlayerPrefs.SetInt(KEY, Value);
    }

    public static float GetFloatData(string KEY)
    {
        return PlayerPrefs.GetFloat(KEY);
    }

    public static void SetFloatData(string KEY, float Value)
    {
        PlayerPrefs.SetFloat(KEY, Value);
    }


    /// <summary>
    /// Returns an empty string for a missing key, whereas the int and float getters return
    /// PlayerPrefs' default of 0.
    /// </summary>
    public static string GetStringData(string KEY)
    {
        if (!PlayerPrefs.HasKey(KEY))
        {
            return string.Empty;
        }
        return PlayerPrefs.GetString(KEY);
    }


    public static void SetStringData(string KEY, string Value)
    {
        PlayerPrefs.SetString(KEY, Value);
    }

    /// <summary>
    /// 保存是否有this key
    /// </summary>
    /// <param name="KEY"></param>
    /// <returns></returns>
    public static bool GetHasData(string KEY)
    {
        return PlayerPrefs.HasKey(KEY);
    }
}
