// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): there is no sound device; the
// source keeps the clip, volume, position and playing state its callers read back.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip clipValue;
        private bool playing;
        private float volumeValue = 1f;

        public float time;
        public bool loop;

        /// <summary>Kept between 0 and 1, as in Unity.</summary>
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = value < 0f ? 0f : value > 1f ? 1f : value; }
        }

        /// <summary>Changing the clip stops the one playing, as in Unity.</summary>
        public AudioClip clip
        {
            get { return clipValue; }
            set
            {
                if (value != clipValue) playing = false;
                clipValue = value;
            }
        }

        /// <summary>True from Play (with a clip) until Stop.</summary>
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clipValue != null;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        /// <summary>Plays a clip once over the current one; nothing to keep without a sound device.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
