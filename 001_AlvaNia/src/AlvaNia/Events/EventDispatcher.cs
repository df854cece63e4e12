/*
 * Keeps, for each event type string, an ordered list of handlers and calls them when an event of
 * that type is dispatched. AddEventListener creates the list the first time a type is seen and
 * ignores a handler that is already in it. Removal works either per type and handler, or by target
 * object across every type. Dispatch relies on the lists being shared by reference, so removals
 * during a dispatch are seen at once.
 */
using System.Collections.Generic;

namespace AlvaNia.Events
{
    public class EventDispatcher
    {
        public delegate void OnEventHandler(Event evt);

        private Dictionary<string, List<OnEventHandler>> _listeners = new Dictionary<string, List<OnEventHandler>>();

        public EventDispatcher() { }

        public void AddEventListener(string type, OnEventHandler handler)
        {
            List<OnEventHandler> list;
            if (_listeners.ContainsKey(type))
            {
                list = _listeners[type];
            }
            else
            {
                list = new List<OnEventHandler>();
                _listeners.Add(type, list);
            }

            // Delegate equality compares both method and target, so the same method bound to
            // another instance counts as a separate handler.
            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (list[i] == handler)
                {
                    return;
                }
            }
            list.Add(handler);
        }

        public void RemoveEventListener(object target)
        {
            foreach (KeyValuePair<string, List<OnEventHandler>> pair in _listeners)
            {
                List<OnEventHandler> list = pair.Value;
                // Walking backwards keeps RemoveAt from shifting entries that have not been
                // checked yet.
                for (int i = list.Count - 1; i >= 0; --i)
                {
                    // Target is null for static methods, so passing null removes every
                    // static-method handler.
                    if (list[i].Target == target)
                    {
                        list.RemoveAt(i);
                    }
                }
            }
        }

        public void RemoveEventListener(string type, OnEventHandler handler)
        {
            if (_listeners.ContainsKey(type))
            {
                List<OnEventHandler> list = _listeners[type];
                for (int i = list.Count - 1; i >= 0; --i)
                {
                    if (list[i] == handler)
                    {
                        list.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        public virtual void RemoveAllListener()
        {
            _listeners.Clear();
        }

        public virtual void DispatchEvent(Event evt)
        {
            // A null event, or a type with no registered list, is silently ignored.
            if (evt != null && _listeners.ContainsKey(evt.type))
            {
                List<OnEventHandler> list = _listeners[evt.type];
                // Last-added handlers run first. The walk goes over a copy, so a handler may remove
                // any handlers without others being skipped; removed ones are not called. Handlers
                // added during dispatch are not called for this event.
                OnEventHandler[] handlers = list.ToArray();
                for (int i = handlers.Length - 1; i >= 0; --i)
                {
                    // The check uses delegate equality, so a handler removed and then re-added
                    // during dispatch still runs.
                    if (list.Contains(handlers[i]))
                    {
                        handlers[i](evt);
                    }
                }
            }
        }
    }
}
