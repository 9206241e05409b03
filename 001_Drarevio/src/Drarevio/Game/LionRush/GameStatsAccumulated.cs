/*
 * Keeps lifetime counters across runs in the same layout as one run's stats: a total LevelStats
 * tagged Sections.Count and one record per section, each keyed by an action or type name. The
 * UpdateStats overloads add to the total and to the given section's record. SaveToCache and
 * ReadCache move all five records to and from GamePersistent's cache, each under its own fixed
 * CacheType.
 */
namespace Drarevio.Game.LionRush
{
    using System;
    using System.Collections.Generic;
    using Action = System.String;
    using Value = System.Int64;

    /// <summary>
    /// <para>Stats logic for lifetime playthrough data that collecting from all level data</para>
    /// </summary>
    public class GameStatsAccumulated
    {
        /// <summary>
        /// Level key : Section
        /// Value key : Action
        /// Value data : count
        /// </summary>
        public Dictionary<Sections, LevelStats> AccumulatedSectionStatsRecord;
        public LevelStats AccumulatedTotalStats;

        /// <summary>
        /// Methods below index these records by section, so a section without a record here makes
        /// the dictionary throw KeyNotFoundException.
        /// </summary>
        public GameStatsAccumulated() 
        {
            this.AccumulatedTotalStats = new LevelStats(Sections.Count);
            this.AccumulatedSectionStatsRecord = new Dictionary<Sections, LevelStats>((int)Sections.Count);
            this.AccumulatedSectionStatsRecord.Add(Sections.MagicForest, new LevelStats(Sections.MagicForest));
            this.AccumulatedSectionStatsRecord.Add(Sections.Snakella, new LevelStats(Sections.Snakella));
            this.AccumulatedSectionStatsRecord.Add(Sections.TrollMines, new LevelStats(Sections.TrollMines));
            this.AccumulatedSectionStatsRecord.Add(Sections.SunTemple, new LevelStats(Sections.SunTemple));
        }

        /// <summary>
        /// Adds delta, whereas LevelStats.UpdateStats(action, count) overwrites the count; the
        /// action must be a key seeded by LevelStats.Reset.
        /// </summary>
        public void UpdateStats(Action action, Value delta, Sections section)
        {
            AccumulatedTotalStats.StatCount[action] += delta;
            AccumulatedSectionStatsRecord[section].StatCount[action] += delta;
        }

        /// <summary>
        /// Adds one under the power-up's name in both the total and the section record.
        /// </summary>
        public void UpdateStats(Action action, PowerUpTypes powerUpType, Sections section)
        {
            AccumulatedTotalStats.StatCount[powerUpType.Name()]++;
            AccumulatedSectionStatsRecord[section].StatCount[powerUpType.Name()]++;
        }

        /// <summary>
        /// Adds one under the game-over type's name in both the total and the section record.
        /// </summary>
        public void UpdateStats(Action action, GameOverType gameOverType, Sections section)
        {
            AccumulatedTotalStats.StatCount[gameOverType.Name()]++;
            AccumulatedSectionStatsRecord[section].StatCount[gameOverType.Name()]++;
        }

        /// <summary>
        /// Marks only the section record; the total record's completion flag stays as it is.
        /// </summary>
        public void NextSection(Sections section)
        {
            AccumulatedSectionStatsRecord[section].IsSectionCompleted = true;
        }

        /// <summary>
        /// Each record is stored under its own CacheType, and ReadCache must use the same pairing,
        /// or a record would load into the wrong section.
        /// </summary>
        public void SaveToCache()
        {
            GamePersistent.GetCacheInterface.SetCacheLevelStats(CacheType.AccumulatedStatsTotal, this.AccumulatedTotalStats);
            GamePersistent.GetCacheInterface.SetCacheLevelStats(CacheType.AccumulatedStatsMagicForest, this.AccumulatedSectionStatsRecord[Sections.MagicForest]);
            GamePersistent.GetCacheInterface.SetCacheLevelStats(CacheType.AccumulatedStatsSnakella, this.AccumulatedSectionStatsRecord[Sections.Snakella]);
            GamePersistent.GetCacheInterface.SetCacheLevelStats(CacheType.AccumulatedStatsTrollmines, this.AccumulatedSectionStatsRecord[Sections.TrollMines]);
            GamePersistent.GetCacheInterface.SetCacheLevelStats(CacheType.AccumulatedStatsSunTemple, this.AccumulatedSectionStatsRecord[Sections.SunTemple]);
        }

        /// <summary>
        /// The records are never reassigned here, so whatever GetCacheLevelStats does is applied to
        /// the instances already in place.
        /// </summary>
        public void ReadCache()
        {
            GamePersistent.GetCacheInterface.GetCacheLevelStats(CacheType.AccumulatedStatsTotal, this.AccumulatedTotalStats);
            GamePersistent.GetCacheInterface.GetCacheLevelStats(CacheType.AccumulatedStatsMagicForest, this.AccumulatedSectionStatsRecord[Sections.MagicForest]);
            GamePersistent.GetCacheInterface.GetCacheLevelStats(CacheType.AccumulatedStatsSnakella, this.AccumulatedSectionStatsRecord[Sections.Snakella]);
            GamePersistent.GetCacheInterface.GetCacheLevelStats(CacheType.AccumulatedStatsTrollmines, this.AccumulatedSectionStatsRecord[Sections.TrollMines]);
            GamePersistent.GetCacheInterface.GetCacheLevelStats(CacheType.AccumulatedStatsSunTemple, this.AccumulatedSectionStatsRecord[Sections.SunTemple]);
        }
    }
}
