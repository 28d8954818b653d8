// Stand-in for the Unity engine: Animator (keeps its parameters and current state), Animation (legacy clips by
// name), AnimationClip, AnimationState and RuntimeAnimatorController. Nothing is animated; state clocks run on Time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public float speed { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateStart;
        float stateOffset;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        /// <summary>A trigger stays set until reset (no state machine consumes it here).</summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateStart = now;
            stateOffset = normalizedTime;
        }

        float now { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        AnimationClip clip
        {
            get
            {
                if (runtimeAnimatorController == null || state == null) return null;
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == state) return c;
                return null;
            }
        }

        /// <summary>
        /// layerIndex is ignored and a single current state is reported, whereas Unity's Animator
        /// keeps a separate current state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip c = clip;
            float length = c == null ? 0f : c.length;
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.stateName = state;
            info.length = length;
            info.loop = c != null && c.isLooping;
            info.speed = speed;
            info.normalizedTime = length > 0f ? stateOffset + (now - stateStart) * speed / length : 1f;
            return info;
        }
    }

    public sealed class AnimationState
    {
        internal float started;
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get { return playing; } set { playing = value; } }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float time { get { return playing ? (Time.time - started) * speed : 0f; } set { started = Time.time - value / (speed == 0f ? 1f : speed); } }
        public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
        internal bool running
        {
            get
            {
                if (!playing) return false;
                bool loops = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || (wrapMode == WrapMode.Default && clip != null && clip.isLooping);
                if (!loops && time >= length) playing = false;
                return playing;
            }
        }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; if (value != null) state(value.name, value); } }
        public WrapMode wrapMode { get; set; }

        AnimationState state(string name, AnimationClip c)
        {
            foreach (AnimationState s in states) if (s.name == name) { if (c != null) s.clip = c; return s; }
            AnimationState n = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
            states.Add(n);
            return n;
        }

        public AnimationState this[string name] { get { foreach (AnimationState s in states) if (s.name == name) return s; return null; } }

        public bool isPlaying { get { foreach (AnimationState s in states) if (s.running) return true; return false; } }

        public bool Play() { return defaultClip != null ? Play(defaultClip.name) : states.Count > 0 && Play(states[0].name); }
        /// <summary>Plays the named clip; a name the object lacks (its art is missing) gets an empty clip, as a placeholder.</summary>
        public bool Play(string animation)
        {
            foreach (AnimationState s in states) s.playing = false;
            AnimationState st = this[animation] ?? state(animation, null);
            st.playing = true;
            st.started = Time.time;
            // This stub always returns true; Unity's Animation.Play returns false when no clip of
            // that name exists.
            return true;
        }
        public void Stop() { foreach (AnimationState s in states) s.playing = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.playing = false; }
    }
}
