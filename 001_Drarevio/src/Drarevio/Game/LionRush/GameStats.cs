/*
 * Tracks one run's per-action counters, both in total and for the current section, and mirrors
 * every update into the lifetime stats held by GamePersistent's cache interface. UpdateStats adds
 * to TotalStats and to the current section's LevelStats, and UpdateScore derives Score and Coins
 * from TotalStats. NextSection marks the section done, moves to the next one with wraparound,
 * reports the screen to analytics and switches the ambient sound. Reset restarts the counters at
 * MagicForest without touching the accumulated stats.
 */
#define LOG_LEVEL_DEBUG

namespace Drarevio.Game.LionRush
{
    using System;
    using System.Collections.Generic;
    using Action = System.String;
    using Value = System.Int64;

    /// <summary>
    /// <para>Stats logic for each playthrough level data</para>
    /// </summary>
    public class GameStats
    {
        /// <summary>
        /// Score multiplier for each orb, magic value fixed value.
        /// </summary>
        public const int OrbScoreMultiplier = 5;

        public const string ActionRunStep = "RunStep";
        public const string ActionCollectOrb = "CollectOrb";
        public const string ActionPowerUp = "ActivatePowerUp";
        public const string ActionJump = "Jump";
        public const string ActionSlide = "Slide";
        public const string ActionDefeatMob = "DefeatMob";
        public const string ActionSwitchLane = "SwitchLane";
        public const string ActionDie = "Die";
        public const string ActionRevive = "Revive";
        public const string ActionWinCoin = "WinCoin";
        public const string ActionCompleteQuest = "CompleteQuest";
        public const string ActionCompleteTheme = "CompleteTheme";

        /// <summary>
        /// Level key : Section
        /// Value key : Action
        /// Value data : count
        /// </summary>
        public Dictionary<Sections,LevelStats> SectionStatsRecord;
        /// <summary>
        /// Holds the whole run's counts across all sections, tagged with Sections.Count instead of
        /// a real section.
        /// </summary>
        public LevelStats TotalStats;

        public long Score;
        public long Coins;

        public Sections CurrentSection { get; set; }

        public GameStatsAccumulated AccumulatedStats { get; private set; }

        /// <summary>
        /// Keeps the given accumulated stats, builds a total record and one record for each of the
        /// four sections, then zeroes them all through Reset.
        /// </summary>
        public GameStats(ref GameStatsAccumulated accumulatedStats)
        {
            this.AccumulatedStats = accumulatedStats;
            this.TotalStats = new LevelStats(Sections.Count);
            this.SectionStatsRecord = new Dictionary<Sections, LevelStats>((int)Sections.Count);
            this.SectionStatsRecord.Add(Sections.MagicForest, new LevelStats(Sections.MagicForest));
            this.SectionStatsRecord.Add(Sections.Snakella, new LevelStats(Sections.Snakella));
            this.SectionStatsRecord.Add(Sections.TrollMines, new LevelStats(Sections.TrollMines));
            this.SectionStatsRecord.Add(Sections.SunTemple, new LevelStats(Sections.SunTemple));

            this.Reset();
        }

        /// <summary>
        /// <para>Reset current stats only</para>
        /// </summary>
        public void Reset()
        {
            // Score and Coins are left alone here; they change only when UpdateScore recomputes
            // them.
            this.CurrentSection = Sections.MagicForest;
            foreach (KeyValuePair<Sections, LevelStats> levelstats in SectionStatsRecord)
            {
                levelstats.Value.Reset();
            }
            this.TotalStats.Reset();
        }

        /// <summary>
        /// This score logic will be based on each action data
        /// </summary>
        public void UpdateScore()
        {
            // Only run steps and orbs count toward the score: with 230 steps and 14 orbs, Score is
            // 230 + 14 * 5 = 300 and Coins is floor(300 / 100) = 3.
            this.Score = TotalStats.StatCount[ActionRunStep] + TotalStats.StatCount[ActionCollectOrb] * OrbScoreMultiplier;
            this.Coins = UnityEngine.Mathf.FloorToInt((float)this.Score / 100f);
        }

        public void UpdateStats(Action action, Value delta)
        {
            // The action must already be a key seeded by LevelStats.Reset; for an unseeded action,
            // += throws KeyNotFoundException.
            TotalStats.StatCount[action] += delta;
            SectionStatsRecord[CurrentSection].StatCount[action] += delta;

            // The lifetime copy is updated through GamePersistent's cache interface, not through
            // the AccumulatedStats property.
            GamePersistent.GetCacheInterface.AccumulatedStats.UpdateStats(action, delta, CurrentSection);
        }

        public void UpdateStats(Action action, PowerUpTypes powerUpType)
        {
            // Counted under the power-up's name, one per call.
            TotalStats.StatCount[powerUpType.Name()]++;
            SectionStatsRecord[CurrentSection].StatCount[powerUpType.Name()]++;

            GamePersistent.GetCacheInterface.AccumulatedStats.UpdateStats(action, powerUpType, CurrentSection);
        }

        public void UpdateStats(Action action, GameOverType gameOverType)
        {
            // Counted under the game-over type's name, one per call.
            TotalStats.StatCount[gameOverType.Name()]++;
            SectionStatsRecord[CurrentSection].StatCount[gameOverType.Name()]++;

            GamePersistent.GetCacheInterface.AccumulatedStats.UpdateStats(action, gameOverType, CurrentSection);
        }

        public void NextSection()
        {
            // The section being left is flagged complete in both the run record and the lifetime
            // record.
            SectionStatsRecord[CurrentSection].IsSectionCompleted = true;
            GamePersistent.GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[this.CurrentSection].IsSectionCompleted = true;

            // Stepping onto Sections.Count or beyond wraps back to MagicForest, so the run loops
            // through the sections.
            this.CurrentSection++; // change section index to next
            if (this.CurrentSection >= Sections.Count)
            {
                this.CurrentSection = Sections.MagicForest;
            }

            // MagicForest is the default for any section the switch does not list.
            AnalyticsManager.AnalyticsScreenType type = AnalyticsManager.AnalyticsScreenType.MagicForest;
            switch (this.CurrentSection)
            {
            case Sections.MagicForest:
                type = AnalyticsManager.AnalyticsScreenType.MagicForest;
                break;
            case Sections.Snakella:
                type = AnalyticsManager.AnalyticsScreenType.SnakellasCave;
                break;
            case Sections.SunTemple:
                type = AnalyticsManager.AnalyticsScreenType.SunTemple;
                break;
            case Sections.TrollMines:
                type = AnalyticsManager.AnalyticsScreenType.TrollMines;
                break;
            }
            AnalyticsManager.TrackScreen(type);


            // The section's numeric value is cast straight to SFXAmbientType, so the two enums
            // must list their entries in the same order.
            AudioPlayerManager.AmbientPlayer.Play((SFXAmbientType)(this.CurrentSection));
        }
    }
}
