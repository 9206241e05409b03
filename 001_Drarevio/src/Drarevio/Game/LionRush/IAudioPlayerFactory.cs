using UnityEngine;

namespace Drarevio.Game.LionRush {
    /// <summary>
    /// Abstract class AudioPlayerFactory, used to register unity native AudioSource under a GameObject.
    /// </summary>
    public abstract class IAudioPlayerFactory : MonoBehaviour {

        /// <summary>
        /// Abstract method to build an audio player.
        /// </summary>
        public abstract IAudioPlayer GetPlayer(AudioClipPool audioPool);

        /// <summary>
        /// Attaches unity's AudioSource to the GameObject if it doesn't exist. Returns the AudioSource
        /// </summary>
        protected AudioSource audioSource {
            get {
                // This adds at most one AudioSource per GameObject, so every player built from
                // this factory shares the same source.
                if(gameObject.audio == null)
                    gameObject.AddComponent<AudioSource>();
                return gameObject.audio;
            }
        }
    }
}
