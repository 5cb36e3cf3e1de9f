// Plain stand-in of Unity's audio (AudioSource, AudioClip, AudioListener) for this project's scripts,
// written from their callers. Nothing is heard: playing a clip prints its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float dopplerLevel { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            isPlaying = true;
            System.Console.WriteLine("Audio: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                System.Console.WriteLine("Audio: " + clip.name);
            }
        }
    }
}
