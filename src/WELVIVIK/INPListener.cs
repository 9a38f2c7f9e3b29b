namespace WELVIVIK
{
    /// <summary>
    /// General callback that receives the outcome of an SDK call as NPResult.
    /// </summary>
    public interface INPListener : INPListenerType
    {
        /// <summary>
        /// npResult 결과 값으로 리턴됨.
        /// </summary>
        /// <param name="npResult"></param>
        void OnResult(NPResult npResult);
    }
}
