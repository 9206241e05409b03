/*
 * Creates three shared audio players from factories assigned in the inspector and exposes them as
 * statics, with the last instance to wake as Instance. Start subscribes to GameManager pause and
 * game-over events. Background and ambient players then pause, resume and stop with the game,
 * while the SFX player is left untouched by these events.
 */
using GameData;
using System;
using UnityEngine;

namespace Drarevio.Game.LionRush {
    public sealed class AudioPlayerManager : MonoBehaviour, IAudioPlayerManager {
        public AudioClipPool AudioPool;
        public IAudioPlayerFactory BGMPlayerFactory;
        public IAudioPlayerFactory SFXPlayerFactory;
        public IAudioPlayerFactory SFXAmbientPlayerFactory;

        #region Interface Members
        IAudioPlayer IAudioPlayerManager.CreatePlayer(IAudioPlayerFactory factory) {
            return factory.GetPlayer(AudioPool);
        }
        #endregion
        #region Properties
        private static AudioPlayerManager instanceSelf { get; set; }
        public static IAudioPlayerManager Instance { get { return instanceSelf; } }
        public static IAudioPlayer SFXPlayer { get; private set; }
        public static IAudioPlayer BGMPlayer { get; private set; }
        public static IAudioPlayer AmbientPlayer { get; private set; }
        #endregion
        #region Unity Events
        private void Awake() {
            instanceSelf = this;
            // Players are built in Awake so they exist before any Start method reads these static
            // properties.
            SFXPlayer = Instance.CreatePlayer(SFXPlayerFactory);
            BGMPlayer = Instance.CreatePlayer(BGMPlayerFactory);
            AmbientPlayer = Instance.CreatePlayer(SFXAmbientPlayerFactory);
        }

        private void Start() {
            GameManager.instance.onPauseGame += OnPause;
            GameManager.instance.onGameOver += OnGameOver;
        }
        #endregion
        #region Methods
        private void DestroyFactory(IAudioPlayerFactory factoryInstance) {
            Destroy(factoryInstance);
            factoryInstance = null;
        }

        #endregion
        #region Handlers
        private void OnPause(bool pause) {
            // A pause event raised in the ReviveOption state during the Revive transition is
            // ignored, leaving music and ambience as they are.
            if (GameRoot.GameFSM.CurrentStateID.Equals(GameState.ReviveOption.Name()) && GameRoot.GameFSM.CurrentTransitionID.Equals(GameTransitionEvent.Revive.Name()))
                return;
            AmbientPlayer.Pause(pause);
            BGMPlayer.Pause(pause);
        }

        private void OnGameOver(GameOverType gameOverType) {
            BGMPlayer.Stop();
            AmbientPlayer.Stop();
        }
        #endregion
    }
}
