/*
 * Times a span against Unity's real-time clock, so the count ignores Time.timeScale. Start stores
 * a start time and duration, and ElapsedTime, Ratio and IsTimeUp are recomputed from them on every
 * read. The object also carries a WaitForSeconds and a cancel flag, both cleared by Reset.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class CoroutineRealtimeData
    {
        public CoroutineRealtimeData() { Reset(); }


        
        #region Properties
        public bool IsTimeUp
        {
            get => (ElapsedTime >= Duration) ? true : false;
        }

        public float StartTime { get; private set; }

        public float Duration { get; private set; }

        public WaitForSeconds FixedDelta { get; private set; }

        public bool IsCancelled { get; private set; }

        public float Ratio
        {
            // Fraction of Duration used so far; for example, 1 second into a 4-second span gives
            // 0.25.
            get => ElapsedTime / Duration;
        }

        public float ElapsedTime
        {
            get => Time.realtimeSinceStartup - StartTime;
        }
        #endregion






        #region Methods
        public void CalculateNewDuration()
        {
            // Shrinks Duration to the time left; for example, 10 minus 3 elapsed gives 7.
            Duration -= ElapsedTime;
        }

        public void Cancel()
        {
            IsCancelled = true;
        }

        public void Reset()
        {
            IsCancelled = false;
            StartTime = 0;
            Duration = 0;
            FixedDelta = null;
        }

        public void Start(float duration, float fixedDelta)
        {
            Start(duration, fixedDelta, 0.0f);
        }

        public void Start(float duration, float fixedDelta, float elapsedTime)
        {
            // Backdates the start so the timer resumes partway; for example, at clock 50 with
            // elapsedTime 2, StartTime is 48.
            StartTime = Time.realtimeSinceStartup - elapsedTime;
            Duration = duration;
            FixedDelta = new WaitForSeconds(fixedDelta);
        }
        #endregion
    }
}
