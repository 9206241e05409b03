/*
 * Shows the time left until the cached daily-spin reset as hh:mm:ss text and a draining bar.
 * ShowTimer turns the cached spin time and reset time into whole seconds and starts Countdown,
 * which updates once per SpinCounter.FixedDelta until it reaches zero. StopTimer stops the
 * coroutine and resets SpinCounter.
 */
using UnityEngine;
using System;
using System.Collections;

using Drarevio.Library.Localization;

namespace Drarevio.Game.LionRush
{
    public class DailySpinTimer : MonoBehaviour
    {
        // timer
        public CoroutineRealtimeData SpinCounter;

        public UISlider TimerBar;
        public Localizable TimerText;

        private void Start()
        {
            SpinCounter = new CoroutineRealtimeData();
        }

        public void ShowTimer()
        {
            var resetAt = GamePersistent.GetCacheInterface.DailySpin.ResetAt ?? DateTime.UtcNow;
            var time =  GamePersistent.GetCacheInterface.DailySpin.Time ?? DateTime.UtcNow;

            // Example: spin at 10:00, reset at 14:00 and now 13:00 give 14400 total seconds and
            // 3600 left, so SpinCounter starts 10800 seconds in. If both values are null, both
            // spans are about zero and the text shows 00:00:00 once.
            var totalDuration = resetAt.Subtract(time);
            var timeLeft = resetAt.Subtract(DateTime.UtcNow);

            var seconds = totalDuration.Ticks / TimeSpan.TicksPerSecond;
            var left = timeLeft.Ticks / TimeSpan.TicksPerSecond;

            StartCoroutine(Countdown(seconds, left));
        }

        private IEnumerator Countdown(float totalDuration, float secondsLeft)
        {
            TimerText.Label.enabled = true;

            SpinCounter.Start(totalDuration, 1.0f, totalDuration - secondsLeft);
            while (true)
            {
                // Only the hour, minute and second parts are used, so whole days drop out of
                // longer spans; Max clamps the negative parts that a past reset gives.
                int hrs = Math.Max(0, TimeSpan.FromSeconds(secondsLeft).Hours);
                int mins = Math.Max(0, TimeSpan.FromSeconds(secondsLeft).Minutes);
                int secs = Math.Max(0, TimeSpan.FromSeconds(secondsLeft).Seconds);
                TimerText.Label.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hrs, mins, secs);

                if (secondsLeft <= 0.0f)
                {
                    break;
                }

                TimerBar.value = 1 - SpinCounter.Ratio;
                --secondsLeft;
                yield return SpinCounter.FixedDelta;
            }
        }

        public void StopTimer()
        {
            // Countdown is started from an IEnumerator, which a string-based StopCoroutine cannot
            // stop; it is this component's only coroutine.
            StopAllCoroutines();
            SpinCounter.Reset();
            return;
        }
    }
}
