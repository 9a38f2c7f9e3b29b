/*
 * Manages Android's HttpResponseCache through JNI and tracks whether one is installed. The static
 * constructor adopts an already installed cache and its size, or at SDK 18 and above installs one
 * in HttpCacheDirectory. The Enabled and MaxSize setters call Install and Close, and a size change
 * on an enabled cache closes it and reinstalls it at the new size.
 */
using System;
using System.IO;

namespace Valvador.Http
{
    using Android;
    using UnityEngine;

    public static class AndroidHttpResponseCache
    {
        /// <summary>
        /// The default size is 64 MiB in bytes, and it is copied into lastCacheSize when the class
        /// initialises.
        /// </summary>
        public static long HttpCacheSize = 0x4000000L;

        public static string HttpCacheDirectory = Path.Combine(Application.temporaryCachePath, "http");
        private static bool enabled = false;
        /// <summary>
        /// This is the size Install uses. After static setup, it changes only through MaxSize.
        /// </summary>
        private static long lastCacheSize;

        static AndroidHttpResponseCache()
        {
            lastCacheSize = HttpCacheSize;
            long maxSize = GetMaxSize();
            // GetMaxSize returns 0 when no cache is installed, so a positive value means an
            // existing cache is adopted.
            if (maxSize > 0L)
            {
                enabled = true;
                lastCacheSize = maxSize;
            }
            else
            {
                try
                {
                    // Below SDK 18, nothing is installed and enabled stays false.
                    if (AndroidOsBuild.SDK_INT >= AndroidVersionCode.JELLY_BEAN_MR2_18)
                    {
                        Install();
                    }
                }
                catch (Exception exception)
                {
                    // If install throws, enabled stays false, because it is set only after install
                    // returns.
                    Debug.LogWarning(exception.Message);
                }
            }
        }

        public static void Close()
        {
            using (AndroidJavaClass cacheClass = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                using (AndroidJavaObject installed = cacheClass.CallStatic<AndroidJavaObject>("getInstalled", new object[0]))
                {
                    // An installed cache is required. With none, getInstalled yields null and the
                    // call fails before enabled is cleared.
                    installed.Call("close", new object[0]);
                }
                enabled = false;
            }
        }

        public static void Delete()
        {
            using (AndroidJavaClass cacheClass = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                using (AndroidJavaObject installed = cacheClass.CallStatic<AndroidJavaObject>("getInstalled", new object[0]))
                {
                    installed.Call("delete", new object[0]);
                }
                enabled = false;
            }
        }

        public static long GetMaxSize()
        {
            using (AndroidJavaClass cacheClass = new AndroidJavaClass("android.net.http.HttpResponseCache"))
            {
                try
                {
                    using (AndroidJavaObject installed = cacheClass.CallStatic<AndroidJavaObject>("getInstalled", new object[0]))
                    {
                        return installed.Call<long>("maxSize", new object[0]);
                    }
                }
                catch (Exception)
                {
                    return 0L;
                }
            }
        }

        public static void Install()
        {
            Install(HttpCacheDirectory, lastCacheSize);
        }

        public static void Install(string directory, long maxSize)
        {
            using (AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[] { directory }))
            {
                using (AndroidJavaClass cacheClass = new AndroidJavaClass("android.net.http.HttpResponseCache"))
                {
                    // Only the C# proxy of the returned cache is released here, and enabled turns
                    // true only if install did not throw.
                    using (AndroidJavaObject cache = cacheClass.CallStatic<AndroidJavaObject>("install", new object[] { file, maxSize }))
                    {
                        enabled = true;
                    }
                }
            }
        }

        public static bool Enabled
        {
            get => 
                enabled;
            set
            {
                if (value != enabled)
                {
                    if (value)
                    {
                        Install();
                    }
                    else
                    {
                        Close();
                    }
                }
            }
        }

        public static long MaxSize
        {
            get => 
                lastCacheSize;
            set
            {
                // For example, if an enabled cache's MaxSize goes from 64 MiB to 32 MiB, it is
                // closed and reinstalled at 32 MiB. When disabled, the value is only stored for
                // the next Install.
                if (value != lastCacheSize)
                {
                    lastCacheSize = value;
                    if (Enabled)
                    {
                        Close();
                        Install();
                    }
                }
            }
        }
    }
}
