/*
 * Plays non-looping one-shot clips on a given AudioSource, looked up in the AudioClipPool by the
 * value's type name and int cast. Toggle mutes or restores by setting volume to 0 or 1, and it
 * never blocks Play.
 */
using System;
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public class SFXPlayer : IAudioPlayer {
        private AudioSource playerSource;
        private AudioClipPool audioPool;

        public SFXPlayer(AudioSource source, AudioClipPool audioPool) {
            playerSource = source;
            playerSource.loop = false;
            this.audioPool = audioPool;
        }

        float IAudioPlayer.Volume {
            get {
                return playerSource.volume;
            }
            set {
                playerSource.volume = value;
            }
        }

        void IAudioPlayer.Play(object audioTypeValue) {
            Type keyType = audioTypeValue.GetType();
            AudioClip clip = audioPool.GetAudioClip(keyType.Name, (int) audioTypeValue);
            // A null clip from the pool plays nothing.
            if(clip != null) 
                playerSource.PlayOneShot(clip);
        }

        void IAudioPlayer.Stop() {
            playerSource.Stop();
            playerSource.clip = null;
        }

        void IAudioPlayer.Pause(bool pause) {
            // AudioSource.Stop also cuts one-shots, while Play resumes only the source's assigned
            // clip from its start, not earlier one-shots.
            if(pause)
                playerSource.Stop();
            else
                playerSource.Play();
        }

        void IAudioPlayer.Toggle(bool turnOn, bool removeClip) {
            if(turnOn)
                playerSource.volume = 1;
            else
                playerSource.volume = 0;
            if(removeClip) {
                playerSource.clip = null;
            }
        }
    }
}
