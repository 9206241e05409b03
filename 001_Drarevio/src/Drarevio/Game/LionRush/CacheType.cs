namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Blocks of the local cache; each name is the PlayerPrefs key of its block.
	/// </summary>
	public enum CacheType {
		PlayerProfile,
		InventoryData,
		StatisticsData,
		SpinData,
		Options,
		AccumulatedStatsTotal,
		AccumulatedStatsMagicForest,
		AccumulatedStatsSnakella,
		AccumulatedStatsTrollmines,
		AccumulatedStatsSunTemple
	}
}
