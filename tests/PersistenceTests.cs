/*
 * Sets one value in each cached data block and saves them all, then overwrites only the statistics
 * block in PlayerPrefs with invalid JSON and reloads. Every other block reads back, and the broken
 * one comes back empty.
 */
using Drarevio.Game.LionRush;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class PersistenceTests : EngineTest
    {
        [Fact]
        public void EachCacheBlockIsReadBackAndACorruptBlockIsResetAlone()
        {
            var cache = GamePersistent.GetCacheInterface;
            cache.InitializeLocalPersistent();
            // A fresh cache starts with one revive token, so the later 3 can only come from the
            // saved inventory.
            Assert.Equal(1, cache.InventoryReviveToken);
            cache.PlayerProfile.PlayerID = "p1";
            cache.PlayerProfile.Score = 120;
            cache.Inventory.ReviveToken = 3;
            cache.Stats.TotalCoins = 7;
            cache.DailySpin.Count = 2;
            cache.Options.OptionMusic = false;
            cache.AccumulatedStats.UpdateStats("RunStep", 40, Sections.Snakella);
            cache.CacheAll();
            // The key is the CacheType name. Writing after CacheAll means the next load meets this
            // text for the statistics block alone.
            PlayerPrefs.SetString(CacheType.StatisticsData.ToString(), "{broken");

            cache.InitializeLocalPersistent();

            Assert.Equal("p1", cache.PlayerProfile.PlayerID);
            Assert.Equal(120, cache.PlayerProfile.Score);
            Assert.Equal(3, cache.InventoryReviveToken);
            Assert.Equal((short)2, cache.DailySpin.Count);
            Assert.False(cache.Options.OptionMusic);
            Assert.Equal(40, cache.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.Snakella].StatCount["RunStep"]);
            // TotalCoins is null rather than 7. The unreadable block was reset without stopping
            // the other blocks from loading.
            Assert.Null(cache.Stats.TotalCoins);
        }
    }
}
