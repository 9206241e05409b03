/*
 * Highlights a spin slot while the spinner's collider overlaps it: entering plays the scale and
 * background tweens forward and leaving reverses them. Reset rewinds any tween left in the forward
 * direction and disables both.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    [RequireComponent(typeof(Collider))]
    public class DailySpinHighlightSlot : MonoBehaviour
    {
        // animators
        public UITweener Scaler;

        public UITweener HighlightBG;

        private void OnTriggerEnter(Collider spinner)
        {
            Scaler.PlayForward();
            HighlightBG.PlayForward();
        }

        private void OnTriggerExit(Collider spinner)
        {
            Scaler.PlayReverse();
            HighlightBG.PlayReverse();
        }

        public void Reset()
        {
            if (Scaler.direction == AnimationOrTween.Direction.Forward)
            {
                Scaler.ResetToBeginning();
            }
            // Disabled whatever the direction, so neither tween keeps running after Reset.
            Scaler.enabled = false;

            if (HighlightBG.direction == AnimationOrTween.Direction.Forward)
            {
                HighlightBG.ResetToBeginning();
            }
            HighlightBG.enabled = false;
        }
    }
}
