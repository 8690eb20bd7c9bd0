// Stand-in for Unity's audio (UnityEngine): AudioClip with a length, AudioSource that "plays" for the clip's length in game time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.objectName = name;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private double startedAt;

        public void Play()
        {
            if (clip == null || go == null || !go.LiveAndActive || !enabledFlag) return;
            playing = true;
            startedAt = Time.timeExact;
        }

        public void Stop() { playing = false; }

        // Playing until the clip's length has passed (for ever when looping); silent while inactive.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || go == null || !go.LiveAndActive || !enabledFlag) return false;
                if (!loop && Time.timeExact - startedAt >= clip.length) playing = false;
                return playing;
            }
        }
    }
}
