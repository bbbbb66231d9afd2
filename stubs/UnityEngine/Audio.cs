// Plain stand-in of the Unity engine (stubs/UnityEngine): AudioSource, AudioClip and AudioListener.
// No sound is made; a source counts as playing until its clip's length has passed in real time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float endsAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup <= endsAt); } }

        public void Play()
        {
            playing = clip != null;
            endsAt = Time.realtimeSinceStartup + (clip != null ? clip.length / Mathf.Abs(pitch) : 0f);
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
