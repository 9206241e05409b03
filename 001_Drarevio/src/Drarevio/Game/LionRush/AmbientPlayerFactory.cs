/*
 * Builds a single BGMPlayer on this object's AudioSource, with an AudioFader whose coroutines run
 * on this component, and returns the cached instance until destroyed.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public class AmbientPlayerFactory : IAudioPlayerFactory {
        private BGMPlayer player;

        public override IAudioPlayer GetPlayer(AudioClipPool audioPool) {
            if(player == null) 
                player = new BGMPlayer(audioSource, audioPool, new AudioFader(this));
            return player;
        }

        private void OnDestroy() {
            player = null;
        }
    }
}
