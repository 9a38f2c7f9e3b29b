/*
 * Reads and writes the device clipboard by calling static methods of an Android Java activity
 * class through AndroidJavaClass.
 */
using UnityEngine;

public static class SystemClipboard
{
    #region iOS
    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void _SetClipboardText(string text, string toastMsg);
    #endregion

    /// <summary>
    /// Also passes the localized "copy success" text to the Java side along with the text to copy.
    /// </summary>
    public static void SetClipboardText(string text) 
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.custom.dodogand.WelnomexActivity");
        jc.CallStatic("SetClipboardText", text, Localization.Get("settings_toast_copySuccess"));
    }

    #region iOS
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern string _GetClipboardText();
    #endregion

    /// <summary>
    /// A null or empty result from Java becomes string.Empty, so callers never receive null.
    /// </summary>
    public static string GetClipboardText()
    {
        string text = string.Empty;

        AndroidJavaClass jc = new AndroidJavaClass("com.custom.dodogand.WelnomexActivity");

        text = jc.CallStatic<string>("GetClipboardText"); ;

        if (text == null || text.Length == 0)
        {
            return string.Empty;
        }

        return text;
    }

}
