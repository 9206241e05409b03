/*
 * Holds an inspector-set transition event and sends it through the FSM when a UI tween reports the
 * expected direction. Afterwards Transition becomes None, so later tween callbacks send nothing.
 */
using Drarevio.Game.LionRush.Message;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameStateTransitionEventParameter : MonoBehaviour
    {
        #region Inspector State
        public GameTransitionEvent Transition;
        public AnimationOrTween.Direction ExpectedDirection;

        public void OnPostActionAfterUITween(AnimationOrTween.Direction currentDirection)
        {
            if (ExpectedDirection == currentDirection && Transition != GameTransitionEvent.None)
            {
                GameMessageHelper.SendFSMTransitionEvent(Transition);

                //to ensure that the transition is only sent once

                Transition = GameTransitionEvent.None;
            }
        }
        #endregion
    }
}
