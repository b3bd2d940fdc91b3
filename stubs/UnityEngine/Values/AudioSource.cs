// Stand-in for Unity's AudioSource (engine stand-in; plays nothing, records what it was asked to play).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        bool playing;

        [NonSerialized]
        List<string> playLog;

        public bool isPlaying
        {
            get { return playing; }
        }

        // What this source was asked to do, in order: "Play <clip>", "PlayOneShot <clip>", "Stop", "Pause".
        public List<string> PlayLog
        {
            get
            {
                if (playLog == null)
                {
                    playLog = new List<string>();
                }
                return playLog;
            }
        }

        public void Play()
        {
            playing = true;
            PlayLog.Add("Play " + ClipName(clip));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayLog.Add("PlayOneShot " + ClipName(oneShot));
        }

        public void Stop()
        {
            playing = false;
            PlayLog.Add("Stop");
        }

        public void Pause()
        {
            playing = false;
            PlayLog.Add("Pause");
        }

        static string ClipName(AudioClip c)
        {
            return c == null ? "(none)" : c.name;
        }
    }
}
