// Stand-in for Unity's particle system (the Unity 4/5 properties the code sets): it keeps its settings and its
// play state; no particle moves.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float gravityModifier { get; set; }
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public float playbackSpeed { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        public float time { get; set; }
        /// <summary>
        /// This is always 0, since no particle is ever emitted. Unity's counts the live particles,
        /// which is non-zero while a system plays.
        /// </summary>
        public int particleCount { get { return 0; } }

        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        // Unity starts a system marked playOnAwake when its object becomes active.
        void Awake() { if (playOnAwake) Play(false); }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, ps => { ps.isPlaying = true; ps.isPaused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, ps => { ps.isPlaying = false; ps.isPaused = false; }); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, ps => { if (ps.isPlaying) { ps.isPlaying = false; ps.isPaused = true; } }); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// This emits nothing and changes no count. Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count) { }

        /// <summary>
        /// Moves the system's time forward by t (from 0 when restart) and leaves it paused, as Unity does.
        /// </summary>
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, ps => { ps.time = restart ? t : ps.time + t; ps.isPlaying = false; ps.isPaused = true; });
        }

        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// Only a playing system counts as alive here. Unity also counts a system that still holds
        /// live particles, as after Stop and before they die out.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, ps => alive |= ps.isPlaying);
            return alive;
        }

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren || gameObject == null) { action(this); return; }
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) action(ps);
        }
    }

    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }

    /// <summary>
    /// The renderer that comes with every ParticleSystem; it starts with Unity's default particle material.
    /// </summary>
    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public Mesh mesh { get; set; }

        static Material _default;

        public ParticleSystemRenderer()
        {
            if (!_default) _default = new Material(Shader.Find("Particles/Alpha Blended Premultiply")) { name = "Default-Particle" };
            m_Materials = new[] { _default };
        }
    }
}
