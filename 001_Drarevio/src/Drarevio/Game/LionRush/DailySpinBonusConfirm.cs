/*
 * Presents the daily-spin bonus award. Show fills the icon, amount and description from a
 * DailySpinBonusSlot, plays the tween forward, raises the shared backdrop and stores the caller's
 * callback. Hide, also reached through Confirm, reverses both and runs that callback at once,
 * without waiting for the reverse tween. The tween's finish then calls OnHideCompleted, which
 * detaches itself and calls Reset.
 */
using UnityEngine;
using System;

using Drarevio.Library.Localization;

namespace Drarevio.Game.LionRush
{
    public class DailySpinBonusConfirm : MonoBehaviour
    {
        // references
        public UISprite BonusIcon;

        public UILabel BonusAmount;

        // animators
        public UITweener Animator;

        private Action Callback { get; set; }

        public Localizable Description;

        // delegates
        private EventDelegate HideCompleteCallback { get; set; }

        private void Awake()
        {
            // Created once and reused, so the SetOnFinished in Hide and the RemoveOnFinished in
            // OnHideCompleted refer to the same delegate.
            if (HideCompleteCallback == null)
            {
                HideCompleteCallback = new EventDelegate(OnHideCompleted);
            }
        }

        public void Show(DailySpinBonusSlot bonus, Action callback)
        {
            AudioPlayerManager.SFXPlayer.Play(SFXFrontEnd.WinBonus);

            this.BonusAmount.text = string.Format("{0}", bonus.Amount);
            this.Description.SetKey(bonus.Bonus.GetDescriptor().Description);

            var descriptor = bonus.Bonus.GetDescriptor();
            switch(bonus.Bonus)
            {
                // step multiplier
                case SpinBonusType.StepMultiplier:
                {
                    // For a step multiplier the icon name is SecondaryKey used as a format string
                    // with the amount, so the sprite carries the amount and its label is hidden.
                    this.BonusIcon.spriteName = string.Format(descriptor.SecondaryKey, bonus.Amount);
                    this.BonusAmount.enabled = false;
                    break;
                }
                default:
                {
                    this.BonusAmount.enabled = true;
                    this.BonusIcon.spriteName = descriptor.SecondaryKey;
                    break;
                }
            }

            // Resizes the sprite to match the newly chosen sprite name.
            BonusIcon.MakePixelPerfect();
            Animator.PlayForward();
            UIPresentationDelegate.Show(Message.GameMessageKey.UIBackDrop);
            Callback = callback;
        }

        public void Hide()
        {
            Animator.PlayReverse();
            UIPresentationDelegate.Hide(Message.GameMessageKey.UIBackDrop);
            Animator.SetOnFinished(HideCompleteCallback);
            if (Callback != null) { Callback(); }
        }

        private void OnHideCompleted()
        {
            Animator.RemoveOnFinished(HideCompleteCallback);
            Reset();
        }

        public void Reset()
        {
            if (Animator.direction == AnimationOrTween.Direction.Forward)
            {
                Animator.ResetToBeginning();
                Animator.enabled = false;
                Callback = null;
            }
        }

        public void Confirm()
        {
            Hide();
        }
    }
}
