/*
 * Holds one section's counters as a name-to-count dictionary plus a completion flag. The
 * constructor creates the dictionary, and Reset seeds a fixed set of action, obstacle, power-up
 * and game-over names with 0. The UpdateStats overloads then overwrite an action's count or add
 * one to a power-up or game-over count.
 */
namespace Drarevio.Game.LionRush
{
    using System;
    using System.Collections.Generic;
    using Action = System.String;

    /// <summary>
    /// <para>Stats logic for each level data</para>
    /// </summary>
    public class LevelStats
    {
        public bool IsSectionCompleted = false;

        public Dictionary<string, long> StatCount;
        /// <summary>
        /// The section this record belongs to; total records use Sections.Count.
        /// </summary>
        public Sections Section { get; private set; }

        public LevelStats(Sections section)
        {
            this.Section = section;
            if (this.StatCount == null)
            {
                this.StatCount = new Dictionary<string, long>();
            }
            this.Reset();
        }

        public void Reset()
        {
            // Reset keeps the same dictionary and re-zeroes only the keys listed below; any other
            // key added earlier is not cleared here.
            this.IsSectionCompleted = false;

            StatCount.AddOrUpdateValue(GameStats.ActionRunStep, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionCollectOrb, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionJump, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionSlide, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionDefeatMob, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionSwitchLane, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionRevive, 0);
            StatCount.AddOrUpdateValue(GameStats.ActionCompleteQuest, 0);

            StatCount.AddOrUpdateValue(ObjectType.Obstacle.Name(), 0);

            StatCount.AddOrUpdateValue(PowerUpTypes.CoinMagnet.Name(), 0);
            StatCount.AddOrUpdateValue(PowerUpTypes.Invincibility.Name(), 0);
            StatCount.AddOrUpdateValue(PowerUpTypes.SpeedIncrease.Name(), 0);

            StatCount.AddOrUpdateValue(GameOverType.MobObstacle.Name(), 0);
            StatCount.AddOrUpdateValue(GameOverType.DuckObstacle.Name(), 0);
            StatCount.AddOrUpdateValue(GameOverType.Pit.Name(), 0);
            StatCount.AddOrUpdateValue(GameOverType.Quit.Name(), 0);
        }

        public void CompleteSection()
        {
            this.IsSectionCompleted = true;
        }

        public void UpdateStats(Action action, long count)
        {
            // Overwrites the stored count instead of adding to it; the indexer setter also creates
            // the key if it is missing.
            StatCount[action] = count;
        }

        public void UpdateStats(PowerUpTypes powerUpType)
        {
            // ++ needs the name to be present, which Reset seeds only for the three listed
            // power-ups; any other value throws KeyNotFoundException.
            StatCount[powerUpType.Name()]++;
        }

        public void UpdateStats(GameOverType gameOverType)
        {
            StatCount[gameOverType.Name()]++;
        }
    }
}
