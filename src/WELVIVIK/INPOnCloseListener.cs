namespace WELVIVIK
{
    // SDK 창이 닫히기 직전에 호출되는 리스너.
    public interface INPOnCloseListener : INPListenerType
    {
        /// <summary>
        /// Takes NPCloseResult rather than NPResult, unlike the other listeners.
        /// </summary>
        void OnClose(NPCloseResult npResult);
    }
}
