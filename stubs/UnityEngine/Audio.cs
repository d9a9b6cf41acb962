// Plain stand-in for Unity's audio: AudioSource holds its clip, volume and loop flag, and
// Play/Stop/Pause only set isPlaying. Nothing is heard.
namespace UnityEngine
{
    /// <summary>A sound asset; it has no samples here.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Holds what it would play; isPlaying follows Play, Pause, UnPause and Stop.</summary>
    public class AudioSource : Behaviour
    {
        [field: SerializeField]
        public AudioClip clip { get; set; }
        [field: SerializeField]
        public float volume { get; set; } = 1f;
        [field: SerializeField]
        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }

        /// <summary>A one-shot does not change isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
