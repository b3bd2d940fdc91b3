// Stand-in for Unity's AudioSource (engine stand-in; plays nothing, keeps whether it is playing).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }
    }
}
