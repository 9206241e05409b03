/*
 * Sends the transition event of a stored parameter component, or of one passed in directly.
 */
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Event;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameStateTransitionTrigger : MonoBehaviour
    {
        public GameStateTransitionEventParameter Parameter;

        /// <summary>
        /// Fires at most once per SetParameter. The stored parameter is cleared after sending, so a
        /// second call does nothing until a new one is set.
        /// </summary>
        public void Trigger()
        {
            if (Parameter != null)
            {
                //build the message
                GameMessageHelper.SendFSMTransitionEvent(Parameter.Transition);

                //clear it for next use;
                Parameter = null;
            }
        }
        public void SetParameter(GameStateTransitionEventParameter parameter)
        {
            Parameter = parameter;
        }

        public void TriggerImmediately(GameStateTransitionEventParameter parameter)
        {
            GameMessageHelper.SendFSMTransitionEvent(parameter.Transition);
        }
    }

}
