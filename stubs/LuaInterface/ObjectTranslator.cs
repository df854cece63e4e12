// Stand-in for ToLua's ObjectTranslator: the C# objects that Lua userdata point at, by handle.
using System.Collections.Generic;

namespace LuaInterface
{
    internal class ObjectTranslator
    {
        readonly List<object> objects = new List<object>();
        readonly Queue<int> free = new Queue<int>();
        // The handle of the userdata that currently stands for an object, so that pushing it again gives the same userdata.
        readonly Dictionary<object, int> handles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        public bool TryGetHandle(object obj, out int handle)
        {
            return handles.TryGetValue(obj, out handle);
        }

        public int Add(object obj)
        {
            int handle;
            if (free.Count > 0)
            {
                handle = free.Dequeue();
                objects[handle] = obj;
            }
            else
            {
                handle = objects.Count;
                objects.Add(obj);
            }
            handles[obj] = handle;
            return handle;
        }

        public object Get(int handle)
        {
            return handle >= 0 && handle < objects.Count ? objects[handle] : null;
        }

        // Called from the userdata's __gc: the handle is free again.
        public void Remove(int handle)
        {
            object obj = Get(handle);
            if (obj == null)
            {
                return;
            }
            int current;
            if (handles.TryGetValue(obj, out current) && current == handle)
            {
                handles.Remove(obj);
            }
            objects[handle] = null;
            free.Enqueue(handle);
        }
    }
}
