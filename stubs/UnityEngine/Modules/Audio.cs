// Stand-in for UnityEngine's audio classes (AudioSource, AudioClip, AudioSettings, AudioReverbFilter; engine not
// available here). No sound is made: a source counts as playing from
// Play until its clip's length has passed in simulated time, or until Stop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private const int Frequency = 44100;
        private readonly float clipLength;

        public AudioClip() : this("", 0f)
        {
        }

        // Host-facing: a silent clip of the given length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length => clipLength;

        public int frequency => Frequency;

        public int samples => (int)System.Math.Round(clipLength * Frequency);
    }

    public static class AudioSettings
    {
        // The sound clock: simulated seconds, not slowed by Time.timeScale.
        public static double dspTime => Time.unscaledTime;
    }

    public class AudioSource : Behaviour
    {
        private double playEnd = double.NegativeInfinity;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool isPlaying => AudioSettings.dspTime < playEnd;

        public void Play()
        {
            PlayScheduled(AudioSettings.dspTime);
        }

        public void PlayScheduled(double time)
        {
            playEnd = clip == null ? double.NegativeInfinity : time + clip.length;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            double end = AudioSettings.dspTime + clip.length;
            if (end > playEnd) playEnd = end;
        }

        public void Stop()
        {
            playEnd = double.NegativeInfinity;
        }
    }

    public class AudioReverbFilter : Behaviour
    {
    }
}
