/*
 * Holds best values and running totals for score, coins, orbs and steps as nullable longs, so each
 * stays null until a value is assigned.
 */
using System;

namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// <para>Progress stats logic</para>
    /// </summary>
    public class ProgressStatsData
    {
        public Nullable<long> HighScore;
        public Nullable<long> MostCoins;
        public Nullable<long> MostOrbs;
        public Nullable<long> MostSteps;
        public Nullable<long> TotalCoins;
        public Nullable<long> TotalOrbs;
        public Nullable<long> TotalSteps;
    }
}
