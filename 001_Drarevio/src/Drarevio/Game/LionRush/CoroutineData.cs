using UnityEngine;

namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// Timing of a running coroutine, set by its owner: when it started, how long it lasts and the
    /// wait reused between its ticks.
    /// </summary>
    public class CoroutineData
    {
        public float startTime;
        public float duration;
        public WaitForSeconds fixedDelta;
    }
}
