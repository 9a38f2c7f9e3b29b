/*
 * Reads a TextAsset from Resources as text or bytes, unloads it right after copying the data out,
 * and returns null when no asset exists at the path.
 */
using UnityEngine;

public static class ResourceUtils
{
    public static string LoadString(string path)
    {
        string ret = null;
        var textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
        {
            ret = textAsset.text;
            Resources.UnloadAsset(textAsset);
        }

        return ret;
    }

    public static byte[] LoadBytes(string path)
    {
        byte[] ret = null;
        var textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
        {
            ret = textAsset.bytes;
            Resources.UnloadAsset(textAsset);
        }

        return ret;
    }
}
