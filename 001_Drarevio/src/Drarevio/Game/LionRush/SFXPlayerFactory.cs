/*
 * Builds one SFXPlayer lazily on this object's AudioSource and returns it for every later request
 * until the component is destroyed.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public class SFXPlayerFactory : IAudioPlayerFactory {
        private SFXPlayer player;

        public override IAudioPlayer GetPlayer(AudioClipPool audioPool) {
            if(player == null) 
                player = new SFXPlayer(audioSource, audioPool);
            return player;
        }

        private void OnDestroy() {
            player = null;
        }
    }
}
