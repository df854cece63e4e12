// The game's worker threads: runs functions off the main thread, logging an exception instead of letting it end the process.
using System;
using System.Collections.Generic;
using System.Threading;

public class Threader
{
    private static Queue<Action> _queue = new Queue<Action>();
    private static Thread _worker;

    /// <summary>
    /// With newThread the function gets a background thread of its own (for long loops such as a
    /// download); otherwise it waits its turn on one shared background thread, in call order.
    /// </summary>
    public static void RunFunc(Action func, bool newThread = false)
    {
        if (newThread)
        {
            Thread thread = new Thread(() => Run(func));
            thread.IsBackground = true;
            thread.Start();
            return;
        }
        lock (_queue)
        {
            _queue.Enqueue(func);
            if (_worker == null)
            {
                _worker = new Thread(Work);
                _worker.IsBackground = true;
                _worker.Start();
            }
            Monitor.Pulse(_queue);
        }
    }

    /// <summary>
    /// Drops the functions still waiting on the shared thread; running ones finish on their own.
    /// </summary>
    public static void Clear()
    {
        lock (_queue)
        {
            _queue.Clear();
        }
    }

    private static void Work()
    {
        while (true)
        {
            Action func;
            lock (_queue)
            {
                while (_queue.Count == 0)
                {
                    Monitor.Wait(_queue);
                }
                func = _queue.Dequeue();
            }
            Run(func);
        }
    }

    private static void Run(Action func)
    {
        try
        {
            func();
        }
        catch (Exception e)
        {
            Logger.LogError(e);
        }
    }
}
