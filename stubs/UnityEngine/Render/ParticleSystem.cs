// Stand-in for the Unity engine: ParticleSystem. No particles are made or drawn:
// the system keeps its settings and its play state and clock (Play, Stop, Pause, Simulate, IsAlive, isPaused).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing, paused, emitting;
        float clock, lastTick;
        readonly MainModule mainModule;
        readonly EmissionModule emissionModule;

        public ParticleSystem() { mainModule = new MainModule(this); emissionModule = new EmissionModule(this); }

        internal float durationValue = 5f, lifetimeValue = 5f, speedValue = 1f;
        internal bool loopValue = true, unscaled, emissionOn = true;

        public MainModule main { get { return mainModule; } }

        public bool isPlaying { get { tick(); return playing && !paused; } }
        public bool isPaused { get { return playing && paused; } }
        public float time { get { tick(); return clock; } set { tick(); clock = value; } }
        public float duration { get { return durationValue; } }

        // Advances the clock by the frames passed since it was last read, while playing.
        void tick()
        {
            float now = unscaled ? Time.unscaledTime : Time.time;
            if (playing && !paused) clock += (now - lastTick) * speedValue;
            lastTick = now;
            if (playing && !loopValue && clock >= durationValue) emitting = false;
            // With no particles to count, a stopped system stays alive until one lifetime after
            // its clock reaches duration, unlike Unity, which goes by the particles still alive.
            // For example, with duration 5 and lifetime 5, Stop at clock 2 raises the clock to 5,
            // so IsAlive stays true for 5 more seconds at speed 1.
            if (playing && !emitting && clock >= durationValue + lifetimeValue) playing = false;
        }

        ParticleSystem[] family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in family(withChildren))
            {
                p.tick();
                if (!p.playing || !p.emitting) p.clock = 0f;
                p.playing = true; p.paused = false; p.emitting = p.emissionOn;
            }
        }
        public void Stop() { Stop(true); }
        /// <summary>Stops emitting; the live particles run out their lifetime.</summary>
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in family(withChildren))
            {
                p.tick();
                p.emitting = false;
                if (p.playing) p.clock = System.Math.Max(p.clock, p.durationValue);
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in family(withChildren)) { p.tick(); if (p.playing) p.paused = true; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem p in family(withChildren)) { p.tick(); if (!p.emitting) p.playing = false; } }

        /// <summary>Runs the clock forward by t seconds (from zero when restart), then leaves the system paused.</summary>
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in family(withChildren))
            {
                p.tick();
                if (restart || !p.playing) { p.clock = 0f; p.emitting = p.emissionOn; }
                p.playing = true; p.paused = false;
                p.clock += t;
                p.lastTick = p.unscaled ? Time.unscaledTime : Time.time;
                p.tick();
                if (p.playing) p.paused = true;
            }
        }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in family(withChildren))
            {
                p.tick();
                if (p.playing) return true;
            }
            return false;
        }

        public sealed class MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.durationValue; } set { ps.durationValue = value; } }
            public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
        }

        public sealed class EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionOn; } set { ps.emissionOn = value; } }
        }

        public struct MinMaxCurve
        {
            /// <summary>
            /// Only a constant is kept, unlike Unity's MinMaxCurve, which also has min, max and
            /// curve modes.
            /// </summary>
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
