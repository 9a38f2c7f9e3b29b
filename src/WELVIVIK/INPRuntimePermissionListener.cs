namespace WELVIVIK
{
    /**
     * Android 6.0이상의 SDK에서 런타임 퍼미션 획득에 사용됨.
     */
    public interface INPRuntimePermissionListener : INPListenerType
    {
        /// <summary>
        /// Follows Android's shape: grantResults[i] belongs to permissions[i], matched by
        /// requestCode.
        /// </summary>
        void OnRequestPermissionsResult(int requestCode, string[] permissions, int[] grantResults);
    }
}
