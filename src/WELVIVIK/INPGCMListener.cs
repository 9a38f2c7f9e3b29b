namespace WELVIVIK
{
    /**
     * GCM 등록 결과를 리턴 받기위한 리스너.
     */
    public interface INPGCMListener : INPListenerType
    {
        /// <summary>
        /// Receives only an int error code, not an NPResult.
        /// </summary>
        void OnGCMResult(int errorCode);
    }
}
