// Stand-in for UnityEngine.Video (VideoPlayer, VideoClip; engine not available here). No picture is shown:
// a player plays its clip for the clip's length in simulated time (not slowed by Time.timeScale), then stops
// with `time` at the clip's end.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        private readonly double clipLength;

        public VideoClip() : this("", 0)
        {
        }

        // Host-facing: a clip of the given length in seconds.
        public VideoClip(string name, double length)
        {
            this.name = name;
            clipLength = length;
        }

        public double length => clipLength;
    }

    public class VideoPlayer : Behaviour
    {
        private VideoClip playerClip;
        private double startTime;     // position in the clip at startClock
        private double startClock;    // clock reading when play started or time was set
        private bool playing;

        private static double Clock => Time.unscaledTime;

        public VideoClip clip
        {
            get => playerClip;
            set
            {
                playerClip = value;
                playing = false;
                startTime = 0;
            }
        }

        public double time
        {
            get
            {
                if (!playing) return startTime;
                double length = playerClip == null ? 0 : playerClip.length;
                double now = startTime + (Clock - startClock);
                if (now >= length)
                {
                    playing = false;
                    startTime = length;
                    return length;
                }
                return now;
            }
            set
            {
                startTime = value;
                startClock = Clock;
            }
        }

        public void Play()
        {
            if (playerClip == null) return;
            startTime = time;
            if (startTime >= playerClip.length) startTime = 0;
            startClock = Clock;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            startTime = 0;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
        }
    }
}
