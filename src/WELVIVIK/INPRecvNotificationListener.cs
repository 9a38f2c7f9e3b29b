using SimpleJSON;

namespace WELVIVIK
{
    /**
     * Recieve Notification에 대한 리스너.
     * 런타임에 사용됨.
     */
    public interface INPRecvNotificationListener : INPListenerType
    {
        /// <summary>
        /// Receives the notification as a raw SimpleJSON node, not as an NPResult.
        /// </summary>
        void OnRecvNotification(JSONNode recvNotification);
    }
}
