using System;
using System.Collections.Generic;
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.Event;
    using Drarevio.Library.FSM.Concrete;
    using UnityEngine;

    /// <summary>
    /// Root of a scene's game flow: the message loop, and the FSM built from the state components
    /// below this object. It must wake before any other component of its scene, because
    /// listeners register with the message loop from their own Awake, OnEnable or Start.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        public string BuildVersion;

        /// <summary>
        /// The state the machine starts in; when unset, the first state found below this object.
        /// </summary>
        public GameStateBehaviourBase InitialState;

        /// <summary>
        /// The PlayMaker cutscenes in CutsceneType order: Intro, ThemeTransition, FadeCamera,
        /// GameOver, Fog.
        /// </summary>
        public List<PlayMakerFSM> Cutscenes;

        public static FiniteStateMachineObject GameFSM { get; private set; }

        /// <summary>
        /// Receiver of every FSMTransitionEvent message; the message text is the event name.
        /// </summary>
        public static IGameMessageListener ListenerInstance { get; private set; }

        private void Awake()
        {
            GameMessagePool.Instance.CreateMessagePool();
            GameMessageLoop.Instance.Initialize(this);
            GameMessageLoop.Instance.EnableLoop();

            ListenerInstance = new GameMessageListener(GameMessageKey.FSMTransitionEvent.Name(), OnTransitionEvent);
        }

        /// <summary>
        /// Runs once every object of the scene is awake, so each state can gather its transitions.
        /// </summary>
        private void Start()
        {
            // The machine takes the first state of the list as its initial state.
            var states = new List<FiniteStateObject>();
            if (InitialState != null)
            {
                states.Add(InitialState.CreateStateObject());
            }
            foreach (GameStateBehaviourBase state in GetComponentsInChildren<GameStateBehaviourBase>())
            {
                if (state != InitialState)
                {
                    states.Add(state.CreateStateObject());
                }
            }
            GameFSM = new FiniteStateMachineObject(states);

            CutSceneManager.Instance.Initialize(Cutscenes);

            // The audio toggles are armed from the cached options; a scene without audio players
            // (the loading scene) has nothing to arm.
            if (AudioPlayerManager.Instance != null)
            {
                if (GamePersistent.GetCacheInterface.Options == null)
                {
                    GamePersistent.GetCacheInterface.InitializeLocalPersistent();
                }
                GamePersistent.Instance.PostInitialize();
            }

            GameFSM.StartFSM(this);
        }

        private bool OnTransitionEvent(GameMessage message)
        {
            GameFSM.InputEvent(message.Message);
            return true;
        }
    }
}
