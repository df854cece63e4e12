/*
 * Base event whose string type is what a dispatcher matches listeners on; Clear resets it for
 * reuse.
 */
namespace AlvaNia.Events
{
    public class Event : IClear
    {
        public Event() { }
        public Event(string type)
        {
            this.type = type;
        }

        public static string Event_Def = "event_def";

        public string type;

        public virtual void Clear()
        {
            this.type = null;
        }
    }
}
