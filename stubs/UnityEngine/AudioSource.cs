// Stand-in for UnityEngine.AudioSource (engine not available here): no sound; plays are recorded in Engine.SoundsPlayed.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        // Unity turns this on by default; here a layout turns it on for a source that starts by itself.
        public bool playOnAwake;

        bool playing, paused;
        float endTime;

        // Playing until the clip's length has passed (for ever when looping); a paused source is not playing.
        public bool isPlaying => playing && !paused && (loop || Time.time < endTime);

        public void Play()
        {
            Begin(clip);
            playing = true;
        }

        public void Stop() { playing = paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            endTime -= Time.time;   // keeps the time left
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            endTime += Time.time;
        }

        void Begin(AudioClip c)
        {
            paused = false;
            endTime = Time.time + (c != null ? c.length : 1f) / (pitch > 0f ? pitch : 1f);
            Engine.SoundsPlayed.Add(c != null ? c.name : gameObject.name);
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }
    }
}
