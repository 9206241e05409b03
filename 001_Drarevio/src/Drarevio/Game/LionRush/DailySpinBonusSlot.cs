using UnityEngine;

namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// One slot of the daily spin wheel: the bonus it gives and how much.
    /// </summary>
    public class DailySpinBonusSlot : MonoBehaviour
    {
        public SpinBonusType Bonus;
        public int Amount;
    }
}
