/*
 * Stand-in for the Unity engine's audio: nothing is heard. An AudioSource holds its clip, volume
 * and loop flag, and counts as playing for its clip's length (always, when it loops).
 */
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time < playEnd); }
        }

        public void Play()
        {
            playing = clip != null;
            playEnd = Time.time + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
