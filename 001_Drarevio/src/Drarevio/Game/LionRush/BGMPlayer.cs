/*
 * Plays a looping clip on one AudioSource, fading in on play and out on stop or pause through an
 * IAudioFader. Play and stop go through two delegates that Toggle swaps for a no-op, so while off,
 * Play and Pause still change the clip or position but make no sound. Pause stores the playback
 * time and resume restores it. After a fade-out, OnFadedOut records the time again and stops the
 * source.
 */
using System;
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public class BGMPlayer : IAudioPlayer {
        private readonly Action VoidDelegate;
        private AudioSource playerSource;
        private bool toggleOption = false;
        private Action playDelegate, stopDelegate;
        private IAudioFader Fader;
        private AudioClipPool audioPool;
        private float pausedPlayTime;

        public BGMPlayer(AudioSource source, AudioClipPool pool, IAudioFader fader) {
            playerSource = source;
            playerSource.loop = true;
            Fader = fader;
            audioPool = pool;
            // No-op used in place of Play and Stop while the toggle is off.
            VoidDelegate = () => { return; };
            playDelegate = Play;
            stopDelegate = Stop;
        }

        #region Interface Members

        float IAudioPlayer.Volume {
            get {
                return playerSource.volume;
            }
            set {
                // Checks the volume before the new value is assigned, restarting a stopped source
                // when the fader writes while the volume is still above zero.
                if(playerSource.volume > 0 && !playerSource.isPlaying)
                    playerSource.Play();
                playerSource.volume = value;
            }
        }

        void IAudioPlayer.Play(object audioTypeValue) {
            Type keyType = audioTypeValue.GetType();
            // The pool key is the value's runtime type name plus its int unboxing, so a boxed enum
            // with an int underlying type works, and other boxed types throw InvalidCastException.
            playerSource.clip = audioPool.GetAudioClip(keyType.Name, (int) audioTypeValue);
            pausedPlayTime = 0;
            playerSource.time = 0;
            playDelegate();
        }

        void IAudioPlayer.Stop() {
            stopDelegate();
        }

        void IAudioPlayer.Pause(bool pause) {
            if(pause) {
                // Saved right away for the resume path. OnFadedOut overwrites it with the time at
                // which the fade-out finished.
                pausedPlayTime = playerSource.time;
                stopDelegate();
            }
            else {
                playerSource.time = pausedPlayTime;
                playDelegate();
            }
        }

        void IAudioPlayer.Toggle(bool turnOn, bool removeClip) {
            if(removeClip) {
                playerSource.clip = null;
            }
            ToggleOption = turnOn;
        }

        public bool ToggleOption {
            get { return toggleOption; }
            private set {
                toggleOption = value;
                if(toggleOption) {
                    playDelegate = Play;
                    stopDelegate = Stop;
                    playDelegate();
                }
                else {
                    stopDelegate();
                    playDelegate = VoidDelegate;
                    stopDelegate = VoidDelegate;
                }
            }
        }
        #endregion

        private void Play() {
            if(!playerSource.isPlaying) {
                // A stopped source starts silent so the fade-in ramps up from zero, while a
                // playing source fades from its current volume.
                playerSource.volume = 0;
                playerSource.Play();
            }
            Fader.FadeIn(this, null);
        }

        private void Stop() {
            Fader.FadeOut(this, OnFadedOut);
        }

        private void OnFadedOut(IAudioPlayer player, FadeEffect fadeType) {
            // Ignores callbacks that name a different player.
            if(player != this)
                return;
            pausedPlayTime = playerSource.time;
            playerSource.Stop();
        }
    }
}
