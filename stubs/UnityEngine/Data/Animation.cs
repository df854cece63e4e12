// Stand-in for Unity's animation (Animation, AnimationClip, AnimationState, Animator and its controllers): they
// keep their clips, parameters and what was last played; no pose changes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        internal object MemberwiseCopy() { return MemberwiseClone(); }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>
    /// The legacy animation player. Play enables the named state (or the default clip's) and keeps it
    /// playing until Stop; time does not advance.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> _states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }

        public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
        public int GetClipCount() { return _states.Count; }

        public bool isPlaying { get { return _states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            _states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }
        public void RemoveClip(string clipName) { _states.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode)
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name, mode);
        }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in _states)
                if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            state.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored, so the named state takes full weight at once, where Unity blends
        /// the weights over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Stop()
        {
            foreach (AnimationState s in _states) { s.enabled = false; s.time = 0f; }
        }
        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) { s.enabled = false; s.time = 0f; }
        }
        public void Rewind() { foreach (AnimationState s in _states) s.time = 0f; }
        public void Rewind(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.time = 0f;
        }
        /// <summary>
        /// Empty here, whereas Unity's Sample applies the enabled states to the object's pose at
        /// their current time.
        /// </summary>
        public void Sample() { }

        // A copy made by Instantiate gets states of its own; Unity makes a state for the default clip up front.
        void Awake()
        {
            _states = _states.ConvertAll(s => (AnimationState)s.MemberwiseCopy());
            if (clip != null && this[clip.name] == null) AddClip(clip, clip.name);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get { AnimationClip c; return _overrides.TryGetValue(name, out c) ? c : null; }
            set { _overrides[name] = value; }
        }
    }

    public class Avatar : Object
    {
        /// <summary>
        /// Always true here, whereas Unity reports whether the avatar was set up validly.
        /// </summary>
        public bool isValid { get { return true; } }
        public bool isHuman { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string _name;
        public int shortNameHash { get; internal set; }
        public int nameHash { get { return shortNameHash; } }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string name) { return _name == name || (_name != null && name != null && name.EndsWith("." + _name)); }
    }

    /// <summary>
    /// Keeps its speed, parameters and the state last played on each layer.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<int, object> _params = new Dictionary<int, object>();
        Dictionary<int, string> _playing = new Dictionary<int, string>();
        Dictionary<int, float> _playTime = new Dictionary<int, float>();

        // A copy made by Instantiate gets parameters of its own.
        void Awake()
        {
            _params = new Dictionary<int, object>(_params);
            _playing = new Dictionary<int, string>(_playing);
            _playTime = new Dictionary<int, float>(_playTime);
        }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        /// <summary>
        /// Fixed at 1 here whatever the controller, whereas Unity counts the layers of the assigned
        /// controller.
        /// </summary>
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            _playing[l] = stateName;
            _playTime[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        /// <summary>
        /// transitionDuration is ignored and the state starts at once, where Unity blends into it
        /// over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name;
            float t;
            _playing.TryGetValue(layerIndex, out name);
            _playTime.TryGetValue(layerIndex, out t);
            // length and loop stay 0 and false here, and normalizedTime is only the value given to
            // Play, since time never advances.
            return new AnimatorStateInfo { _name = name, shortNameHash = name != null ? StringToHash(name) : 0, normalizedTime = t };
        }

        /// <summary>
        /// Here the trigger stays set until ResetTrigger because no transition ever consumes it,
        /// unlike Unity, where taking a transition clears it.
        /// </summary>
        public void SetTrigger(string name) { _params[StringToHash(name)] = true; }
        public void ResetTrigger(string name) { _params.Remove(StringToHash(name)); }
        public void SetBool(string name, bool value) { _params[StringToHash(name)] = value; }
        public bool GetBool(string name) { return Param(StringToHash(name), false); }
        public void SetFloat(string name, float value) { _params[StringToHash(name)] = value; }
        public float GetFloat(string name) { return Param(StringToHash(name), 0f); }
        public void SetInteger(string name, int value) { _params[StringToHash(name)] = value; }
        public int GetInteger(string name) { return Param(StringToHash(name), 0); }
        public void SetBool(int id, bool value) { _params[id] = value; }
        public bool GetBool(int id) { return Param(id, false); }
        public void SetFloat(int id, float value) { _params[id] = value; }
        public float GetFloat(int id) { return Param(id, 0f); }
        public void SetInteger(int id, int value) { _params[id] = value; }
        public int GetInteger(int id) { return Param(id, 0); }
        public void SetTrigger(int id) { _params[id] = true; }

        public void Rebind() { }
        /// <summary>
        /// Both are empty here, so the animator never evaluates its state, nothing advances and no
        /// pose changes.
        /// </summary>
        public void Update(float deltaTime) { }

        T Param<T>(int id, T fallback)
        {
            object v;
            return _params.TryGetValue(id, out v) && v is T ? (T)v : fallback;
        }
    }
}
