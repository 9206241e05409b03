/*
 * Moves an IAudioPlayer's volume toward a target with Mathf.SmoothDamp, inside a coroutine hosted
 * by the MonoBehaviour given at construction. FadeIn and FadeOut call StopAllCoroutines on that
 * host before starting, so only one fade runs per host. A fade cut off this way never invokes its
 * callback.
 */
using GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public class AudioFader : IAudioFader {
        public float FadeVelocity = 0;
        public float FadeDuration = 0.3f;
        private MonoBehaviour monoBehaviour;
        private FadeEffect currentFader = FadeEffect.None;

        public AudioFader(MonoBehaviour mono) {
            monoBehaviour = mono;
        }
        #region Interface Methods
        IEnumerator IAudioFader.Fading(IAudioPlayer player, FadeEffect fadeType, Action<IAudioPlayer, FadeEffect> callback) {
            currentFader = fadeType;
            // Reset so a fade that replaces another does not inherit its velocity.
            FadeVelocity = 0;
            // The target volume is the enum's underlying integer, so FadeEffect values double as
            // volume levels.
            float targetValue = (int) fadeType;
            // Real time and unscaled delta keep the fade moving even when Time.timeScale is zero.
            float startTime = Time.realtimeSinceStartup;
            float elapsedTime = 0;
            while(true) {
                elapsedTime = Time.realtimeSinceStartup - startTime;
                player.Volume = Mathf.SmoothDamp(player.Volume, targetValue, ref FadeVelocity, FadeDuration, Mathf.Infinity, Time.unscaledDeltaTime);
                // SmoothDamp may stop short of the target, so once FadeDuration (0.3 s by default)
                // has passed the volume snaps to it exactly.
                if(elapsedTime >= FadeDuration) {
                    player.Volume = targetValue;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            if(callback != null)
                callback(player, fadeType);
            currentFader = FadeEffect.None;
        }
        void IAudioFader.FadeOut(IAudioPlayer player, Action<IAudioPlayer, FadeEffect> callback) {
            monoBehaviour.StopAllCoroutines();
            monoBehaviour.StartCoroutine(this.FaderInterface.Fading(player, FadeEffect.FadeOut, callback));
        }
        void IAudioFader.FadeIn(IAudioPlayer player, Action<IAudioPlayer, FadeEffect> callback) {
            monoBehaviour.StopAllCoroutines();
            monoBehaviour.StartCoroutine(this.FaderInterface.Fading(player, FadeEffect.FadeIn, callback));
        }
        #endregion
        #region Properties
        /// <summary>
        /// Casting to the interface lets the class call its own explicitly implemented Fading.
        /// </summary>
        private IAudioFader FaderInterface { get { return this; } }
        #endregion
        #region Methods
        private IEnumerator StartFading(IAudioPlayer player, Action<IAudioPlayer, FadeEffect> callback, FadeEffect fader) {
            yield return monoBehaviour.StartCoroutine(FaderInterface.Fading(player, fader, callback));
        }
        #endregion
    }
}
