/*
 * Stores objects in PlayerPrefs as JSON strings and reads them back, logging and swallowing any
 * exception.
 */
using System;
using Valvador.LitJson;
using UnityEngine;
using System.Runtime.InteropServices;

public static class PrefsUtils
{
    /// <summary>
    /// With [Optional], callers may omit defaultValue and get default(T); a missing key, an empty
    /// string and unparsable JSON all return that default.
    /// </summary>
    public static T GetObject<T>(string key, [Optional] T defaultValue)
    {
        try
        {
            var data = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(data))
            {
                return defaultValue;
            }
            return JsonMapper.ToObject<T>(data);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return defaultValue;
        }
    }

    public static void SetObject(string key, object value)
    {
        try
        {
            // If serialization throws, the previously stored value stays in place.
            PlayerPrefs.SetString(key, JsonMapper.ToJson(value));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
