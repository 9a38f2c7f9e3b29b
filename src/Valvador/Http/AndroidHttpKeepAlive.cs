/*
 * Mirrors a keep-alive flag into the Java system property http.keepAlive. The static constructor
 * sets the flag from the SDK level, and the setter writes the property only when the value
 * changes.
 */
using UnityEngine;

namespace Valvador.Http
{
    using Android;

    public static class AndroidHttpKeepAlive
    {
        private static bool enabled = true;

        static AndroidHttpKeepAlive()
        {
            try
            {
                // The field starts true, so at SDK 8 and above nothing changes and no property is
                // written. Below 8, the setter writes "false".
                AndroidHttpKeepAlive.Enabled = ((int) AndroidOsBuild.SDK_INT) >= 8;
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        public static bool Enabled
        {
            get => 
                enabled;
            private set
            {
                if (value != enabled)
                {
                    enabled = value;
                    try
                    {
                        using (AndroidJavaClass systemClass = new AndroidJavaClass("java.lang.System"))
                        {
                            // bool.ToString gives "True" or "False", so it is lowered to the form
                            // Java parses.
                            systemClass.CallStatic("setProperty", new object[] { "http.keepAlive", value.ToString().ToLower() });
                        }
                    }
                    catch (System.Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
        }
    }
}
