/*
 * Turns a UI option change into a GameMessenger message built from the names of the configured key
 * and parameter. It passes the GameStateGameOptions component found once in Awake, on the object
 * tagged GameStateOptions.
 */
using System;
using Drarevio.Library.Event;
using UnityEngine;
using Drarevio.Game.LionRush.Message;


namespace Drarevio.Game.LionRush
{
    public sealed class OptionView : MonoBehaviour
    {
        public IGameMessageListener OptionHandler;
        public GameMessageKey MessageID;
        public GameMessageParameterKey MessageContent;

        #region MonoBehavior Event
        void Awake()
        {
            var gameState = GameObject.FindGameObjectWithTag("GameStateOptions");
            this.OptionHandler = gameState.GetComponent<GameStateGameOptions>();
        }
        #endregion

        #region UI Event
        public void OnOptionChanged()
        {
            GameMessenger.SendMessage(this.MessageID.Name(), this.MessageContent.Name(), this.OptionHandler);
        }
        #endregion
    }
}
