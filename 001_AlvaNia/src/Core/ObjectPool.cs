// The game's object pool: reuses cleared instances by type; safe to use from the network threads.
using System;
using System.Collections.Generic;

namespace Core
{
    public class ObjectPool
    {
        private static Dictionary<Type, Stack<IClear>> _pools = new Dictionary<Type, Stack<IClear>>();

        /// <summary>
        /// A pooled instance if one was returned earlier, otherwise a new one.
        /// </summary>
        public static T GetInstance<T>() where T : class, IClear, new()
        {
            lock (_pools)
            {
                Stack<IClear> pool;
                if (_pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
                {
                    return (T)pool.Pop();
                }
            }
            return new T();
        }

        /// <summary>
        /// Clears the instance and keeps it for the next GetInstance of the same type.
        /// </summary>
        public static void ReturnInstance<T>(T obj) where T : class, IClear, new()
        {
            obj.Clear();
            lock (_pools)
            {
                Stack<IClear> pool;
                if (!_pools.TryGetValue(typeof(T), out pool))
                {
                    pool = new Stack<IClear>();
                    _pools.Add(typeof(T), pool);
                }
                pool.Push(obj);
            }
        }

        /// <summary>
        /// Forgets every pooled instance.
        /// </summary>
        public static void Clear()
        {
            lock (_pools)
            {
                _pools.Clear();
            }
        }
    }
}
