// Stand-in for UnityEngine (Unity engine): particle systems (Shuriken and the legacy emitters).
// No particle is simulated; the components keep their settings and play state.
using System;

namespace UnityEngine
{
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }
    public enum ParticleRenderMode { Billboard = 0, Stretch = 3, SortedBillboard = 2, HorizontalBillboard = 4, VerticalBillboard = 5 }

    /// <summary>Stand-in particle system: play state and settings; the calls with withChildren reach child systems.</summary>
    public class ParticleSystem : Component
    {
        bool m_playing;
        bool m_paused;

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float playbackSpeed = 1f;
        public bool enableEmission = true;
        public float emissionRate = 10f;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public float gravityModifier;
        public int maxParticles = 1000;
        public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
        public float time;
        public uint randomSeed;
        /// <summary>
        /// Always 0 here because nothing is emitted, while Unity reports the number of particles
        /// currently alive.
        /// </summary>
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return m_playing; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !m_playing && !m_paused; } }

        delegate void Op(ParticleSystem ps);

        void Each(bool withChildren, Op op)
        {
            if (!withChildren)
            {
                op(this);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                op(ps);
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, ps => { ps.m_playing = true; ps.m_paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Each(withChildren, ps => { ps.m_playing = false; ps.m_paused = false; ps.time = 0f; }); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { Each(withChildren, ps => { if (ps.m_playing) { ps.m_playing = false; ps.m_paused = true; } }); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// This returns only this system's play flag and ignores withChildren. Unity answers
        /// whether the system, or with withChildren any child, still has live particles or will
        /// emit more, so after Stop Unity stays alive until the existing particles die.
        /// </summary>
        public bool IsAlive(bool withChildren) { return m_playing; }
        public void Emit(int count) { }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, ps =>
            {
                ps.time = restart ? t : ps.time + t;
                ps.m_playing = false;
                ps.m_paused = true;
            });
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode = ParticleSystemRenderMode.Billboard;
        public float lengthScale = 2f;
        public float velocityScale;
        public float cameraVelocityScale;
        public float maxParticleSize = 0.5f;
        public Mesh mesh;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public float minEmission = 50f;
        public float maxEmission = 50f;
        public bool useWorldSpace = true;
        public int particleCount { get { return 0; } }
        public bool enabled = true;
        public void Emit() { }
        public void Emit(int count) { }
        public void ClearParticles() { }
        public void Simulate(float deltaTime) { }
    }

    public class ParticleRenderer : Renderer
    {
        public ParticleRenderMode particleRenderMode = ParticleRenderMode.Billboard;
        public float lengthScale;
        public float velocityScale;
        public float maxParticleSize = 0.25f;
    }

    public class ParticleAnimator : Component
    {
        public bool doesAnimateColor = true;
        public bool autodestruct;
        public Color[] colorAnimation = new Color[5];
    }
}
