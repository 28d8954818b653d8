// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener. No sound device: a source keeps its
// settings and counts as playing from Play until Stop, or until its clip's length has passed when not looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// <summary>Seconds; the game's sounds are missing, so a clip here is blank (0 s).</summary>
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt, oneShotUntil;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float maxDistance { get; set; } = 500f;

        float elapsed { get { return ((paused ? pausedAt : Time.unscaledTime) - startedAt) * System.Math.Abs(pitch); } }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = elapsed;
                return loop && clip.length > 0f ? t % clip.length : System.Math.Min(t, clip.length);
            }
            set { startedAt = (paused ? pausedAt : Time.unscaledTime) - value / System.Math.Max(0.0001f, System.Math.Abs(pitch)); }
        }

        public bool isPlaying
        {
            get
            {
                if (Time.unscaledTime < oneShotUntil) return true;
                if (!playing || paused || clip == null) return false;
                if (loop) return true;
                if (elapsed < clip.length) return true;
                playing = false;
                return false;
            }
        }

        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; oneShotUntil = 0f; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            oneShotUntil = System.Math.Max(oneShotUntil, Time.unscaledTime + c.length);
        }
    }

    public class AudioListener : Behaviour { }
}
