/*
 * Offers a revive while the dialog is enabled. Enabling shows the token count and starts a
 * five-second countdown ticking every 0.05 s that updates TimerBar. Time running out calls
 * GameOver, which sends EndGame; Revive spends a token and sends Revive. Both first go through
 * HideDialog, which stops the coroutines and cancels and resets the timer data, so only one
 * outcome is sent per showing.
 */
using GameData.LionRush;
using Drarevio.Game.LionRush.Message;
using System.Collections;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// A dialog which display offers to the player to use revive token to resume the game
    /// This dialog time out after 5 seconds
    /// </summary>
    public sealed class ReviveDialog : MonoBehaviour
    {
        #region const
        private const float FixedUpdateDelta = .05f;
        private const float TimerDuration = 5f;
        #endregion

        public UISlider TimerBar;
        public UITweener Animator;
        public UILabel ReviveTokenCount;

        #region Monobehavior Event
        public CoroutineRealtimeData ReviveOptionTimerData;

        private void OnEnable()
        {
            this.ShowDialog();
        }

        private void OnDisable()
        {
            this.StopTimer();
        }
        #endregion

        #region Method
        private void ShowDialog()
        {
            this.ReviveTokenCount.text = string.Format("{0}", GamePersistent.GetCacheInterface.InventoryReviveToken);

            this.ResetTimer();
            this.StartTimer();
        }

        private void HideDialog()
        {
            this.StopAllCoroutines();

            this.StopTimer();
            this.ResetTimer();
        }

        private void ResetTimer()
        {
            // Created on demand because the public field may be unset; Reset then clears any state
            // from an earlier showing.
            if(ReviveOptionTimerData == null)
            {
                this.ReviveOptionTimerData = new CoroutineRealtimeData();
            }
            this.ReviveOptionTimerData.Reset();
        }

        private void StartTimer()
        {
            this.ReviveOptionTimerData.Start(TimerDuration, FixedUpdateDelta);
            this.StartCoroutine(this.Countdown());
        }

        private IEnumerator Countdown()
        {
            while (true)
            {
                // A cancelled timer leaves the loop quietly; no game-over is sent.
                if(this.ReviveOptionTimerData.IsCancelled)
                {
                    break;
                }

                if(this.ReviveOptionTimerData.IsTimeUp)
                {
                    this.GameOver();
                    break;
                }

                // TimerBar shows the complement of the timer's Ratio.
                TimerBar.value = 1 - ReviveOptionTimerData.Ratio;
                yield return ReviveOptionTimerData.FixedDelta;
            }
            this.HideDialog();
        }

        private void StopTimer()
        {
            this.ReviveOptionTimerData.Cancel();
        }
        #endregion

        #region UI Events
        public void Revive()
        {
            this.HideDialog();
            // Hiding first stops the countdown, so it cannot send EndGame after the revive is
            // chosen.
            GamePersistent.GetCacheInterface.UseReviveToken();
            GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.Revive);
        }

        public void GameOver()
        {
            this.HideDialog();
            GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.EndGame);
        }
        #endregion
    }
}
