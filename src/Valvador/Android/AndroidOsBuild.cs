/*
 * Reads Android build information through JNI: the device's SDK level and named version codes,
 * with three version numbers kept as constants for comparison.
 */
namespace Valvador.Android
{
    public static class AndroidOsBuild
    {
        public const int FROYO             = 8;
        public const int JELLY_BEAN_MR2    = 18;
        public const int LOLLIPOP          = 21;

        public static int SDK_INT
        {
            get
            {
                // Each access makes a new Java class lookup and disposes it afterwards; nothing is
                // cached.
                using (var version = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION"))
                {
                    return version.GetStatic<int>("SDK_INT");
                }
            }
        }

        public static int GetVersionCode (string version)
        {
            using (var OsVCode = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION_CODES"))
            {
                // version names a static field of VERSION_CODES; for example "LOLLIPOP" returns
                // 21.
                return OsVCode.GetStatic<int>(version);
            }
        }
    }

}
