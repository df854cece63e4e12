/*
 * Connection-state event. The static strings name the states used as its type. The Init overloads
 * set the type, and optionally the message, then return the instance so creation and setup fit in
 * one expression.
 */
using AlvaNia.Events;

namespace AlvaNia.Events
{
    public class NetStatusEvent : Event
    {
        public static string EVENT_CONNECTION_SUCCEED = "event_connection_succeed";
        public static string EVENT_RECONNECTION_SUCCEED = "event_reconnection_succeed";
        public static string EVENT_CONNECTION_FAIL = "event_connection_fail";
        public static string EVENT_CONNECTION_TIMEOUT = "event_connection_timeout";
        public static string EVENT_DISCONNECT = "event_disconnect";

        public string message;

        public NetStatusEvent() { }

        /// <summary>
        /// The message from an earlier use is left unchanged.
        /// </summary>
        public NetStatusEvent Init(string type)
        {
            this.type = type;
            return this;
        }

        public NetStatusEvent Init(string type, string msg)
        {
            this.type = type;
            this.message = msg;
            return this;
        }
    }
}
