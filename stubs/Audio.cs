// Stand-in for the Unity engine (not the real thing): sound clips and sources. No sound is made;
// a source only knows whether it would be playing, on the game clock (Time.time).

namespace UnityEngine
{
    /// <summary>A sound asset; only its length in seconds is known (default 1).</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>
    /// Plays a clip. Its settings are public fields so that copies made by Instantiate keep them; a
    /// copy is not playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;

        private bool playing;
        private float startTime;

        /// <summary>Starts the clip from its beginning; without a clip nothing plays.</summary>
        public void Play()
        {
            playing = clip != null;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// True from Play until Stop; a clip that does not loop also ends once its length has passed.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (!loop && Time.time - startTime >= clip.length)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }
    }
}
