/*
 * Contract for locally cached player data: profile, inventory, statistics, daily spin and options,
 * plus current-run and accumulated game stats. Entries are written and read by string key or by
 * CacheType, and level stats pass to and from a cache string. Revive tokens and step multipliers
 * are topped up and used through it, and world progress sync is exposed.
 */
using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;

namespace Drarevio.Game.LionRush {
	public interface ILocalPersistent {

		PlayerProfileData PlayerProfile { get; set; }
		InventoryData Inventory { get; set; }
		StatisticData Stats { get; set; }
		SpinData DailySpin { get; set; }
		GameStats CurrentStats { get; }
		GameStatsAccumulated AccumulatedStats { get; }

		OptionsData Options { get; set; }

		void InitializeLocalPersistent();
		void CacheAll();
		bool SetCache(string key, string data);
		bool SetCache(CacheType dataType, object data);
		bool SetCacheLevelStats(CacheType cacheType, LevelStats stats);

		string WriteCacheStringFromLevelStats(LevelStats stats);
		
		bool GetCache(string key, out string data);
		/// <summary>
		/// The class and new() constraints let an implementation construct a fresh DataType
		/// instance.
		/// </summary>
		bool GetCache<DataType>(CacheType cacheType, out DataType data)
			where DataType : class, new();
		bool GetCacheLevelStats(CacheType cacheType, LevelStats stats);
		void ReadLevelStatsFromString(string statsStringData, LevelStats stats);
		
		/// <summary>
		/// persistentData is passed by ref so a reset can replace the caller's instance.
		/// </summary>
		bool ResetCache<DataType>(CacheType cacheType, ref DataType persistentData)
			where DataType : class, new();
		
		int InventoryReviveToken { get; }
		int InventoryStepMultiplier { get; }
		
		int InventoryTopupReviveToken(short amount, bool reset = false);
		void UseReviveToken();
		
		int InventoryTopupStepMultiplier(short amount, bool reset = false);
		void UseStepMultiplier();

		bool SyncWorldProgress();
		bool CleanAllPersistent();
	}
}
