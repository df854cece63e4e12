// Stand-in for Unity's engine (UnityEngine): the one frame driver. The host (stubs/Player) and the tests call
// PlayerLoop.Step to advance Time and run the lifecycle: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate,
// the rendering of each enabled camera, OnGUI, end-of-frame coroutines and the pending Destroy calls, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal IEnumerator _routine;
        internal MonoBehaviour _owner;
        internal string _methodName;
        internal Func<bool> _wait;        // true while the routine still waits
        internal bool _endOfFrame;
        internal bool _done;
        internal int _frame;
    }

    public static class Time
    {
        static readonly Stopwatch _clock = Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Returns the raw deltaTime of the current frame, whereas Unity's smoothDeltaTime is
        /// smoothed over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }
    }

    internal static class LifeCycle
    {
        static readonly Dictionary<string, MethodInfo> _cache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == name && c.GetParameters().Length == args) { m = c; break; }
                _cache[key] = m;
            }
            return m;
        }

        // Calls a message method by name; a method with one parameter gets the value. Exceptions are logged, as in Unity.
        internal static bool Call(object target, string name, object value = null)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            object[] args = null;
            if (m == null && (m = Find(target.GetType(), name, 1)) != null) args = new[] { value };
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && target is MonoBehaviour) PlayerLoop.StartCoroutine((MonoBehaviour)target, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        static bool Runs(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (go._isAsset || !go.activeInHierarchy) return;
            Awake(c);
        }
        static void Awake(Component c)
        {
            if (c._awoken || c._destroyed) return;
            c._awoken = true;
            Call(c, "Awake");
            if (!c._destroyed && c.gameObject.activeInHierarchy && Runs(c) && c is Behaviour) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject root, bool wasActive)
        {
            if (root._isAsset || wasActive == root.activeInHierarchy) return;
            bool now = root.activeInHierarchy;
            foreach (Component c in root.GetComponentsInChildren(typeof(Component), true))
            {
                if (!ActiveUpTo(c.gameObject, root)) continue;
                if (now) { if (!c._awoken) Awake(c); else if (Runs(c) && c is Behaviour) Call(c, "OnEnable"); }
                else
                {
                    if (c._awoken && Runs(c) && c is Behaviour) Call(c, "OnDisable");
                    if (c is MonoBehaviour) PlayerLoop.StopCoroutines((MonoBehaviour)c, x => true);
                }
            }
        }

        static bool ActiveUpTo(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != root.transform; t = t.parent) if (!t.gameObject._activeSelf) return false;
            return true;
        }

        internal static void Destroying(Component c, bool wasActive)
        {
            if (c._destroyed || !c._awoken) return;
            if (wasActive && Runs(c) && c is Behaviour) Call(c, "OnDisable");
            Call(c, "OnDestroy");
            if (c is MonoBehaviour) { PlayerLoop.StopCoroutines((MonoBehaviour)c, x => true); PlayerLoop.CancelInvoke((MonoBehaviour)c, null); }
        }
    }

    public static class PlayerLoop
    {
        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float repeat; }
        class DestroyEntry { public Object target; public float at; }

        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<DestroyEntry> _destroys = new List<DestroyEntry>();
        static readonly HashSet<Component> _started = new HashSet<Component>();

        public static bool quitRequested { get; internal set; }

        // Runs one frame of dt seconds (scaled by Time.timeScale for Time.time and Time.deltaTime).
        public static void Step(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            List<Behaviour> live = Running();
            foreach (Behaviour b in live)
                if (!b._destroyed && b.isActiveAndEnabled && _started.Add(b)) LifeCycle.Call(b, "Start");
            live = Running();
            // FixedUpdate runs exactly once per Step, whatever dt and fixedDeltaTime are. Unity
            // instead runs it zero or more times per frame, as many fixed steps as the elapsed
            // time covers.
            Each(live, "FixedUpdate");
            Each(live, "Update");
            RunInvokes();
            ResumeCoroutines(false);
            Each(live, "LateUpdate");
            foreach (Camera camera in Camera.allCameras) camera.Render(); // enabled cameras, in depth order
            Each(live, "OnGUI");
            ResumeCoroutines(true);
            RunDestroys();
        }

        // Clears every object and pending call: for a host or a test that starts over.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.transform.parent == null) go.DestroyNow();
            lock (Object._all) Object._all.Clear();
            _coroutines.Clear(); _invokes.Clear(); _destroys.Clear(); _started.Clear();
            quitRequested = false;
            Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        // Sends a message (OnApplicationPause, OnApplicationQuit ...) to every running MonoBehaviour.
        public static void SendToAll(string message, object value = null)
        {
            foreach (Behaviour b in Running()) if (!b._destroyed) LifeCycle.Call(b, message, value);
        }

        static List<Behaviour> Running()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Object o in Object.AllLive())
            {
                MonoBehaviour b = o as MonoBehaviour;
                if (b != null && b.gameObject != null && !b.gameObject._isAsset && b._awoken && b.isActiveAndEnabled) list.Add(b);
            }
            return list;
        }
        static void Each(List<Behaviour> list, string message)
        {
            foreach (Behaviour b in list)
                if (!b._destroyed && b.isActiveAndEnabled && _started.Contains(b)) LifeCycle.Call(b, message);
        }

        internal static void ScheduleDestroy(Object obj, float at) { _destroys.Add(new DestroyEntry { target = obj, at = at }); }
        static void RunDestroys()
        {
            foreach (DestroyEntry d in _destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                _destroys.Remove(d);
                if (d.target) d.target.DestroyNow();
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            _invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return _invokes.Exists(i => i.target == (object)target && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in _invokes.ToArray())
            {
                if (!_invokes.Contains(i) || i.at > Time.time) continue;
                if (!i.target) { _invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else _invokes.Remove(i);
                if (i.target.isActiveAndEnabled || i.repeat <= 0f) LifeCycle.Call(i.target, i.method);
            }
        }

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { _owner = owner, _routine = routine };
            if (routine == null) { c._done = true; return c; }
            c._stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c._owner == (object)owner && match(c)) { c._done = true; _coroutines.Remove(c); }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done || c._endOfFrame != endOfFrame || !endOfFrame && c._frame == Time.frameCount) continue;
                if (!c._owner || !c._owner.gameObject.activeInHierarchy) { c._done = true; _coroutines.Remove(c); continue; }
                if (c._wait != null && c._wait()) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c._wait = null; c._endOfFrame = false; c._frame = Time.frameCount;
            while (c._stack.Count > 0)
            {
                IEnumerator top = c._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c._stack.Clear(); break; }
                if (c._done) return;
                if (!more) { c._stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c._stack.Push((IEnumerator)y); continue; }
                c._wait = WaitFor(y, c);
                return;
            }
            c._done = true;
            _coroutines.Remove(c);
        }

        static Func<bool> WaitFor(object y, Coroutine c)
        {
            if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y)._seconds; return () => Time.time < until; }
            if (y is WaitForEndOfFrame) { c._endOfFrame = true; return null; }
            if (y is Coroutine) { Coroutine inner = (Coroutine)y; return () => !inner._done; }
            if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; return () => !op.isDone; }
            if (y is WWW) { WWW w = (WWW)y; return () => !w.isDone; }
            if (y is CustomYieldInstruction) { CustomYieldInstruction ci = (CustomYieldInstruction)y; return () => ci.keepWaiting; }
            // A WaitForFixedUpdate also falls through to here and resumes on the next frame like
            // null. Unity resumes it after the next FixedUpdate.
            return null; // null or anything else: the next frame
        }
    }
}
