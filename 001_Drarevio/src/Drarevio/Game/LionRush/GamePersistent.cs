/*
 * Keeps the runner's saved data in PlayerPrefs and syncs it with the server's world progress.
 * InitializeLocalPersistent loads each cached record, or a fresh default when none can be read.
 * During a run, IDataManager calls build up steps and orbs in currentStats; GameOver adds them
 * into statsData and the high score, and CacheAll writes everything back as JSON. Toward the
 * server, TrySetWorldProgress adds to a pending treasure-point delta and UploadCache sends a
 * compressed, '&'-separated quest and stats payload. Replies come back through OnSetWorldProgress
 * and OnGetWorldProgress, which call the stored one-shot callback and then clear it. Inside the
 * class, most calls go through GetCacheInterface or GetServerCacheInterface so that explicit
 * interface members can reach one another.
 */
using System.Collections.Generic;
using Drarevio.Debug;
using Drarevio.Library.FrontEnd;
using Drarevio.Library.Pattern;
using System;
using System.Text;
using System.Reflection;
using UnityEngine;
using LionRush;
using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Response;
using LitJson;

namespace Drarevio.Game.LionRush
{
	public sealed class GamePersistent : SingletonGeneric<GamePersistent>, IDataManager, ILocalPersistent, IWorldPersistent
	{
#pragma warning disable 0414
		/// <summary>
		/// Distance per counted step in AddToScore.
		/// </summary>
		public const float StepScaler = 2.5f;

		#region IWorldPersistent
		/// <summary>
		/// Treasure points gained locally but not yet confirmed by the server. Each
		/// TrySetWorldProgress adds to it, and only a successful upload sets it back to zero.
		/// </summary>
		int TreasurePointDelta { get; set; }


		/// <summary>
		/// One-shot callback set by TryGetWorldProgress and cleared in OnGetWorldProgress. A second
		/// request made before the reply replaces it, so only the latest caller is told.
		/// </summary>
		Action<bool> GetCallback { get; set; }
		/// <summary>
		/// One-shot callback for uploads. It may be null, because SyncWorldProgress passes null, so
		/// each caller checks it before use.
		/// </summary>
		Action<bool> SetCallback { get; set; }
		
		/// <summary>
		/// Only starts the request and returns false right away. The real outcome reaches the
		/// callback through OnGetWorldProgress.
		/// </summary>
		bool IWorldPersistent.TryGetWorldProgress(Action<bool> callback)
		{
			bool worldProgressAvailable = false;

			this.GetCallback = callback;
			ConnectionController.Instance.RequestWorldProgress(GetServerCacheInterface.OnGetWorldProgress);

			return worldProgressAvailable;
		}

		ConnectionControllerAssistant ConnectionAssistant { get; set; }
		void OnCancelled()
		{
			this.SetCallback(false);
		}

		/// <summary>
		/// When the user is not signed in, nothing is added, no upload starts and the callback is
		/// never called. Otherwise the delta builds up: 5 and then 3 before a success sends 8.
		/// </summary>
		bool IWorldPersistent.TrySetWorldProgress(int treasurePointDelta, Action<bool> callback)
		{
			bool worldProgressSet = ConnectionController.Instance.IsUserSignedIn;

			if (worldProgressSet)
			{
				this.TreasurePointDelta += treasurePointDelta;
				this.SetCallback = callback;

				this.UploadCache();
			}

			return worldProgressSet;
		}

		// Response
		void IWorldPersistent.OnGetWorldProgress(GetWorldProgressResponse response, string message)
		{
			bool getSuccess = false;

			// A non-empty error shows a popup, leaves local data untouched and reports false.
			if (!string.IsNullOrEmpty(response.Error))
			{
				PopupOption popupOption = new PopupOption("Okay", null, PopupOption.Type.none);

				PopupManager.Show(response.Error, popupOption);
			}
			else
			{
				getSuccess = true;
				// Takes its data from ConnectionController.Instance.Progress through
				// SyncWorldProgress, not from this response.
				this.OverwriteLocalPersistentWithResponse(response);
			}

			if (this.GetCallback != null)
			{
				this.GetCallback(getSuccess);
			}

			// Cleared after the call so that a later reply cannot call the same callback again.
			this.GetCallback = null;
		}
		#endregion
		
		/// <summary>
		/// Clears the quest string whether the upload succeeded or failed, and the pending delta
		/// only when it succeeded, so a failed upload's delta goes with the next one.
		/// </summary>
		void IWorldPersistent.OnSetWorldProgress(string possibleError)
		{
			bool setSuccess = string.IsNullOrEmpty(possibleError);

			if (setSuccess)
				DropDownMessageController.ShowMessage("sync_success");

            this.questProgressString = string.Empty;
			if (setSuccess)
				this.TreasurePointDelta = 0;

			if (this.SetCallback != null)
			{
				this.SetCallback(setSuccess);
			}

			this.SetCallback = null;
		}

		/// <summary>
		/// All three return the same singleton typed as an interface, which is how this class
		/// reaches its own explicit interface members.
		/// </summary>
		public static IWorldPersistent GetServerCacheInterface		{ get { return GamePersistent.Instance; } }
		public static IDataManager GetDataManagerInterface			{ get { return GamePersistent.Instance; } }
		public static ILocalPersistent GetCacheInterface			{ get { return GamePersistent.Instance; } }
		#region ILocalPersistent
		/// <summary>
		/// currentStats covers only the current run. accumulatedStats holds lifetime totals and is
		/// passed by ref into currentStats.
		/// </summary>
		GameStats currentStats;
		GameStatsAccumulated accumulatedStats;

		PlayerProfileData playerProfileData;
		InventoryData inventoryData;
		StatisticData statsData;
		SpinData spinData;
		OptionsData optionData;

		/// <summary>
		/// Distance not yet turned into steps; it can go below zero after a rounding up.
		/// </summary>
		private float score;
		private int levelCoins, collisions;

		private GUIManager guiManager;
		/// <summary>
		/// Compressed payload of the latest upload; it is emptied whenever an upload reply arrives.
		/// </summary>
		private string questProgressString = string.Empty;

		GameStats ILocalPersistent.CurrentStats
		{ 
			get { return this.currentStats; }
		}

		GameStatsAccumulated ILocalPersistent.AccumulatedStats
		{
			get { return this.accumulatedStats; }
		}

		PlayerProfileData ILocalPersistent.PlayerProfile
		{
			get { return this.playerProfileData; }
			set { this.playerProfileData = value; }
		}

		InventoryData ILocalPersistent.Inventory
		{
			get { return this.inventoryData; }
			set { this.inventoryData = value; }
		}

		StatisticData ILocalPersistent.Stats
		{
			get { return this.statsData; }
			set { this.statsData = value; }
		}

		SpinData ILocalPersistent.DailySpin
		{
			get { return this.spinData; }
			set { this.spinData = value; }
		}

		OptionsData ILocalPersistent.Options
		{
			get { return this.optionData; }
			set { this.optionData = value; }
		}

		/// <summary>
		/// Each record loads on its own: a missing key, an empty string, a field that fails to
		/// parse or invalid JSON leaves a new default object. It must run before the other members,
		/// which dereference these fields.
		/// </summary>
		void ILocalPersistent.InitializeLocalPersistent()
		{
			this.guiManager = GUIManager.instance;
			
			this.score = 0f;
			this.levelCoins = 0;
			this.collisions = 0;

			bool success = false;

			try
			{
				success = GetCacheInterface.GetCache<PlayerProfileData>(CacheType.PlayerProfile, out playerProfileData);

				if (!success)
				{
					this.playerProfileData = new PlayerProfileData();
				}
			}
			catch (JsonException)
			{
				this.playerProfileData = new PlayerProfileData();
			}

			try
			{
				success = GetCacheInterface.GetCache<InventoryData>(CacheType.InventoryData, out inventoryData);

				
				if (!success)
				{
					this.inventoryData = new InventoryData();
					// A brand-new inventory starts with one revive token; a cached inventory keeps
					// its stored count.
					inventoryData.ReviveToken = (short)1;		// initial
				}
			}
			catch (JsonException)
			{
				this.inventoryData = new InventoryData();
				inventoryData.ReviveToken = (short)1;		// initial
			}

			try
			{
				success = GetCacheInterface.GetCache<StatisticData>(CacheType.StatisticsData, out statsData);

				if (!success)
				{
					this.statsData = new StatisticData();
				}
			}
			catch (JsonException)
			{
				this.statsData = new StatisticData();
			}

			try
			{
				success = GetCacheInterface.GetCache<SpinData>(CacheType.SpinData, out spinData);

				if (!success)
				{
					this.spinData = new SpinData();
				}
			}
			catch (JsonException)
			{
				this.spinData = new SpinData();
			}

			// A JsonException from ReadCache is only logged, and the object created here is kept.
			this.accumulatedStats = new GameStatsAccumulated();	
			try
			{
				accumulatedStats.ReadCache();
			}
			catch (JsonException e)
			{
				DrarevioDebug.LogError(e.Message);
			}

			try
			{
				success = GetCacheInterface.GetCache<OptionsData>(CacheType.Options, out optionData);

				if (!success)
				{
					this.optionData = new OptionsData();
				}
			}
			catch (JsonException)
			{
				this.optionData = new OptionsData();
			}

			// Built last because it takes accumulatedStats, which must already be loaded.
			this.currentStats = new GameStats(ref this.accumulatedStats);
		}

		#region IDataManager
		float IDataManager.Score
		{
			get { return this.score;}
		}

		void IDataManager.AddToScore(float distance)
		{
			// Recomputed on every call: the inventory multiplier (1 when unset) plus the
			// achievement count, never below 1. For example, a stored 0 with no achievements gives
			// Max(1, 0) = 1.
			this.StepMultiplier = Math.Max(1, GetCacheInterface.InventoryStepMultiplier + QuestTracker.Instance.Achievement.AchievementCount);
			this.score += distance;

			// Converts accumulated distance into steps in units of StepScaler. For example, score
			// 5.1 with multiplier 2 adds RoundToInt(5.1 / 2.5) * 2 = 4 steps, then leaves 0.1.
			// All the distance turned into steps is subtracted; a rounding up leaves a negative
			// rest that the next distance pays off.
			if (this.score >= StepScaler)
			{
				this.currentStats.UpdateStats("RunStep", Mathf.RoundToInt(this.score / StepScaler) * this.StepMultiplier);
				// The HUD shows the run's total RunStep count, not the leftover distance.
				this.guiManager.setInGameScore(this.currentStats.TotalStats.StatCount["RunStep"]);
				this.score -= Mathf.RoundToInt(this.score / StepScaler) * StepScaler;
			}
		}

		/// <summary>
		/// Returns this run's RunStep total.
		/// </summary>
		long IDataManager.GetScore(bool withMultiplier = false)
		{
			return this.currentStats.TotalStats.StatCount["RunStep"];
		}

		void IDataManager.ObstacleCollision()
		{
			this.collisions++;
		}
		
		int IDataManager.GetCollisionCount()
		{
			return this.collisions;
		}
		
		void IDataManager.AddToCoins(int amount)
		{
			this.currentStats.UpdateStats("CollectOrb", amount);
			this.guiManager.setInGameCoinCount(this.currentStats.TotalStats.StatCount["CollectOrb"]);
		}
		
		long IDataManager.GetLevelCoins() 
		{
			return this.currentStats.TotalStats.StatCount["CollectOrb"];
		}
		
		void IDataManager.AdjustTotalCoins(int amount) {
		}
		
		/// <summary>
		/// An unset total counts as 0.
		/// </summary>
		long IDataManager.GetTotalCoins()
		{
			return this.statsData.TotalOrbs ?? 0;
		}

		long IDataManager.GetHighScore()
		{
			return GetCacheInterface.PlayerProfile.Score;
		}

		/// <summary>
		/// Defaults to 0 when the key has never been written.
		/// </summary>
		int IDataManager.GetPlayCount()
		{
			return PlayerPrefs.GetInt("PlayCount");
		}
		
		/// <summary>
		/// Must be called once at the end of a run, before Reset clears currentStats.
		/// </summary>
		void IDataManager.GameOver() 
		{
			// Null Most* values become 0 first, because CountSteps and CountOrbs only update a
			// record that is not null.
			statsData.MostSteps = statsData.MostSteps ?? 0;
			statsData.MostOrbs = statsData.MostOrbs ?? 0;
			statsData.MostCoins = statsData.MostCoins ?? 0;
			
			// update stats
			this.currentStats.UpdateScore();
			
			this.CountSteps();
			this.CountOrbs();

			// high score
			if (GetCacheInterface.PlayerProfile.Score < this.currentStats.Score) {
				// The score is cast to int for the profile. The new-high-score flag is set here
				// and never cleared in this class.
				GetCacheInterface.PlayerProfile.Score = (int)this.currentStats.Score;
				GetCacheInterface.PlayerProfile.HasNewHightScore = true;
			}
		}
		
		/// <summary>
		/// Clears only per-run values and the HUD; lifetime statsData and accumulatedStats stay as
		/// they are.
		/// </summary>
		void IDataManager.Reset()
		{
			score = 0f;
			this.levelCoins = 0;
			this.collisions = 0;
			
			currentStats.Reset();
			
			this.guiManager.setInGameScore(Mathf.RoundToInt(score));
			this.guiManager.setInGameCoinCount(this.levelCoins);
		}
		
		void IDataManager.PurchaseCharacter(int character)
		{
			// One key per index; for example, character 3 sets "CharacterPurchased3" to 1.
			PlayerPrefs.SetInt(string.Format("CharacterPurchased{0}", character), 1);
		}

		// Selecting Character
		void IDataManager.SetActiveCharacter(int characterIndex)
		{
			// The choice is stored three times: in PlayerPrefs, in the property and in the
			// profile, whose CharacterIndex UploadCache sends.
			PlayerPrefs.SetInt("SelectedCharacter", characterIndex);
			this.ActiveCharacterIndex = characterIndex;
			GetCacheInterface.PlayerProfile.CharacterIndex = this.ActiveCharacterIndex;
		}

		int IDataManager.GetSelectedCharacter()
		{
			return PlayerPrefs.GetInt("SelectedCharacter", 0);
		}
		#endregion
		
		
		/// <summary>
		/// Each record is written as JSON under its CacheType name; accumulatedStats saves itself.
		/// </summary>
		void ILocalPersistent.CacheAll()
		{
			GetCacheInterface.SetCache(CacheType.StatisticsData, this.statsData);
			GetCacheInterface.SetCache(CacheType.InventoryData, this.inventoryData);
			GetCacheInterface.SetCache(CacheType.SpinData, this.spinData);
			GetCacheInterface.SetCache(CacheType.PlayerProfile, this.playerProfileData);

			this.accumulatedStats.SaveToCache();
			GetCacheInterface.SetCache(CacheType.Options, this.optionData);
		}
		
		/// <summary>
		/// Returns false and writes nothing when the data is null or serializes to an empty string.
		/// </summary>
		bool ILocalPersistent.SetCache(CacheType cacheType, object data)
		{
			bool success = false;

			if (data != null )
			{
				string cacheString = JsonMapper.ToJson(data);

				if (!string.IsNullOrEmpty(cacheString))
				{
					success = true;
					PlayerPrefs.SetString(cacheType.Name(), cacheString);
				}
			}

			return success;
		}
	
		bool ILocalPersistent.SetCache(string key, string data)
		{
			// Empty data is rejected, and the stored key is left as it was.
			if (string.IsNullOrEmpty(data))
			{
				return false;
			}

			PlayerPrefs.SetString(key, data);
			return true;
		}

		bool ILocalPersistent.GetCache(string key, out string data)
		{
			// The result only says whether the key exists; data is read with a null default.
			bool success =  PlayerPrefs.HasKey(key);

			data = PlayerPrefs.GetString(key, null);

			return success;
		}


		bool ILocalPersistent.SetCacheLevelStats(CacheType cacheType, LevelStats stats)
		{
			// Always reports true, whatever SetCache returns.
			GetCacheInterface.SetCache(cacheType.Name(), GetCacheInterface.WriteCacheStringFromLevelStats(stats));

			return true;
		}
	
		/// <summary>
		/// Writes the flag and then each count, comma-separated, such as "True,120,5,...".
		/// ReadLevelStatsFromString reads the values by position in its own fixed key order, so
		/// this output is only read correctly when StatCount enumerates in that order.
		/// </summary>
		string ILocalPersistent.WriteCacheStringFromLevelStats(LevelStats stats)
		{
			var writer = new StringBuilder();

			// bool
			writer.AppendFormat("{0}", stats.IsSectionCompleted);

			// long
			foreach (KeyValuePair<string, long> value in stats.StatCount)
			{
				writer.AppendFormat(",{0}", value.Value);
			}
			return writer.ToString();
		}

		void ILocalPersistent.ReadLevelStatsFromString(string statsStringData, LevelStats stats)
		{
			// Parsing is by position: fewer than 17 fields throws an index error, and a
			// non-numeric field throws FormatException.
			var values = statsStringData.Split(',');
			int index = 0;

			// bool
			stats.IsSectionCompleted = bool.Parse(values[index++]);

			// long
			stats.StatCount.AddOrUpdateValue("RunStep", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("CollectOrb", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("Jump", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("Slide", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("DefeatMob", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("SwitchLane", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("Revive", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue("CompleteQuest", long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(ObjectType.Obstacle.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(PowerUpTypes.CoinMagnet.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(PowerUpTypes.Invincibility.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(PowerUpTypes.SpeedIncrease.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(GameOverType.MobObstacle.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(GameOverType.DuckObstacle.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(GameOverType.Pit.Name(), long.Parse(values[index++]));
			stats.StatCount.AddOrUpdateValue(GameOverType.Quit.Name(), long.Parse(values[index++]));
		}

        // Called from other region of interests
        public void SyncQuestProgress(string questAchievement)
        {
            // An empty quest string clears the achievement but leaves every level stat unchanged.
            if (string.IsNullOrEmpty(questAchievement))
            {
                this.playerProfileData.QuestAchievement = string.Empty;
            }
            else
            {
                // Reverses CompressString: Base64 decoding, decompression, then UTF-8 decoding.
                questAchievement = DecompressString(questAchievement);

                // Same layout as UploadCache: [0] is the achievement string, [1] the totals, [2]
                // to [5] the sections in the order MagicForest, Snakella, TrollMines, SunTemple,
                // and [6] "EOF". An achievement string that contains '&' would shift every later
                // field.
                var achievementStringSet = questAchievement.Split('&');

                // Player Profile
                this.playerProfileData.QuestAchievement = achievementStringSet[0];

                // Stats
                GetCacheInterface.ReadLevelStatsFromString(achievementStringSet[1], GetCacheInterface.AccumulatedStats.AccumulatedTotalStats);
                GetCacheInterface.ReadLevelStatsFromString(achievementStringSet[2], GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.MagicForest]);
                GetCacheInterface.ReadLevelStatsFromString(achievementStringSet[3], GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.Snakella]);
                GetCacheInterface.ReadLevelStatsFromString(achievementStringSet[4], GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.TrollMines]);
                GetCacheInterface.ReadLevelStatsFromString(achievementStringSet[5], GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.SunTemple]);
            }

            // Runs in both branches, so the tracker always matches the profile's achievement
            // string.
            QuestTracker.Instance.Achievement.ReadCache(this.playerProfileData.QuestAchievement);
        }

        public void SyncTreasurePoint(int treasurePoint)
        {
            this.playerProfileData.TreasurePoint = treasurePoint;
        }

        public void SyncInventoryData(InventoryData inventory)
        {
            if (inventory == null)
                return;

            // Missing server values become 0.
            this.inventoryData.ReviveToken = inventory.ReviveToken ?? (short)0;
            this.inventoryData.StepMultiplier = inventory.StepMultiplier ?? (short)0;	
        }

        public void SyncStatsData(StatisticData stats)
        {
            if (stats == null)
                return;

            // Uses .Value with no fallback. SyncWorldProgress only gets here after HasSyncedBefore
            // has seen a TotalSteps value.
            statsData.TotalSteps = stats.TotalSteps.Value;
            statsData.TotalOrbs = stats.TotalOrbs ?? 0;
            statsData.TotalCoins = stats.TotalCoins ?? 0;

            statsData.MostSteps = stats.MostSteps ?? 0;
            statsData.MostOrbs = stats.MostOrbs ?? 0;
            statsData.MostCoins = stats.MostCoins ?? 0;
        }

        /// <summary>
        /// Packs the quest string and five level-stat strings into one payload, compresses it and
        /// sends it together with the whole pending delta.
        /// </summary>
        void UploadCache()
        {		
            questProgressString = string.Format("{0}&{1}&{2}&{3}&{4}&{5}&EOF",
                                                GetCacheInterface.PlayerProfile.QuestAchievement,
                                                GetCacheInterface.WriteCacheStringFromLevelStats(GetCacheInterface.AccumulatedStats.AccumulatedTotalStats),
                                                GetCacheInterface.WriteCacheStringFromLevelStats(GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.MagicForest]),
                                                GetCacheInterface.WriteCacheStringFromLevelStats(GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.Snakella]),
                                                GetCacheInterface.WriteCacheStringFromLevelStats(GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.TrollMines]),
                                                GetCacheInterface.WriteCacheStringFromLevelStats(GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord[Sections.SunTemple])
            );

            questProgressString = CompressString(questProgressString);

            // With no internet, no request is made, so OnSetWorldProgress does not run and the
            // delta is kept.
            if (ConnectionController.CheckIfAbleToReachInternet())
            {
                ConnectionController.Instance.SetWorldProgress(GetServerCacheInterface.OnSetWorldProgress, 
                                                               GetCacheInterface.PlayerProfile.CharacterIndex,
                                                               GetCacheInterface.Inventory,
                                                               this.questProgressString,
                                                               GetCacheInterface.PlayerProfile.Score,
                                                               GetCacheInterface.DailySpin,
                                                               GetCacheInterface.Stats,
                                                               this.TreasurePointDelta
                                                               );	
            }
            else if (this.SetCallback != null)
            {
                // Nothing is sent, so the delta stays for the next try and the caller hears of it once.
                Action<bool> callback = this.SetCallback;
                // Cleared before the call so that a callback which starts a new upload can set a
                // new callback.
                this.SetCallback = null;
                callback(false);
            }
        }

        /// <summary>
        /// UTF-8 bytes are compressed and then Base64-encoded, so the result can travel in a string
        /// field.
        /// </summary>
        string CompressString(string source)
        {
            byte[] input = System.Text.UTF8Encoding.UTF8.GetBytes(source);
            return System.Convert.ToBase64String(CLZF2.Compress(input));
        }

        string DecompressString(string source)
        {
            byte[] decoded = System.Convert.FromBase64String(source);
            return System.Text.UTF8Encoding.UTF8.GetString(CLZF2.Decompress(decoded));
        }

        void OverwriteLocalPersistentWithResponse(GetWorldProgressResponse worldProgress)
        {
            GetCacheInterface.SyncWorldProgress();
        }

        #endregion
        
        
        /// <summary>
        /// Adds the run's steps to the lifetime total; a null total makes the sum null, so the run
        /// count is used on its own. For example, 100 + 40 gives 140, and null with 40 gives 40.
        /// The total is then copied into the accumulated RunStep.
        /// </summary>
        private void CountSteps()
        {
            long stepCount = currentStats.TotalStats.StatCount["RunStep"];
            statsData.TotalSteps = (statsData.TotalSteps + stepCount) ?? stepCount;
            accumulatedStats.AccumulatedTotalStats.StatCount["RunStep"] = statsData.TotalSteps.Value;
            if (statsData.MostSteps != null && stepCount > statsData.MostSteps)
                statsData.MostSteps = stepCount;
        }
        
        /// <summary>
        /// Same as CountSteps, for orbs: the total goes into TotalOrbs and the accumulated
        /// CollectOrb, and MostOrbs is raised only when it is not null.
        /// </summary>
        private void CountOrbs()
        {
            long coinsCount = currentStats.TotalStats.StatCount["CollectOrb"];
            statsData.TotalOrbs = (statsData.TotalOrbs + coinsCount) ?? coinsCount;
            accumulatedStats.AccumulatedTotalStats.StatCount["CollectOrb"] = statsData.TotalOrbs.Value;
            if (statsData.MostOrbs != null && coinsCount > statsData.MostOrbs) 
                statsData.MostOrbs = coinsCount;
        }

        bool HasSyncedBefore(GetWorldProgressResponse progress)
        {
            // The server counts as synced before only when its score and its stats' total steps
            // are both present and above zero.
            bool syncedBefore = true;

            syncedBefore = syncedBefore && (progress.Score.HasValue && progress.Score.Value > 0);
            syncedBefore = syncedBefore && (progress.Stats != null && progress.Stats.TotalSteps.HasValue && progress.Stats.TotalSteps.Value > 0);

            return syncedBefore;
        }

        void SyncSpinData(SpinData spin)
        {
            if (spin == null)
                return;

            // Missing times fall back to the current UTC time.
            this.spinData.ResetAt = spin.ResetAt ?? DateTime.UtcNow;
            this.spinData.Time = spin.Time ?? DateTime.UtcNow;
        }

        ////////////////////////////
        /// Accessor
        public int StepMultiplier { get; set; }
        public int ActiveCharacterIndex { get; set; }

        /// <summary>
        /// Must run after InitializeLocalPersistent, since it reads optionData. With OptionGraphics
        /// true the quality level is 0, otherwise 1.
        /// </summary>
        public void PostInitialize()
        {
            var optionData = this.optionData;

            AudioPlayerManager.BGMPlayer.Toggle(optionData.OptionMusic, false);
            AudioPlayerManager.SFXPlayer.Toggle(optionData.OptionSFX, false);
            AudioPlayerManager.AmbientPlayer.Toggle(optionData.OptionSFX, false);
            QualitySettings.SetQualityLevel(optionData.OptionGraphics ? 0 : 1);
        }
#pragma warning restore 0414
        #region ILocalPersistent
        /// <summary>
        /// An unset revive count reads as 0; an unset step multiplier reads as 1.
        /// </summary>
        int ILocalPersistent.InventoryReviveToken								{ get { return GetCacheInterface.Inventory.ReviveToken ?? 0; } }
        int ILocalPersistent.InventoryStepMultiplier							{ get { return GetCacheInterface.Inventory.StepMultiplier ?? 1; } }

        void ILocalPersistent.UseReviveToken()
        {
            // A token is only spent, and a Revive counted, when at least one is left; the HUD is
            // refreshed either way.
            if (GetCacheInterface.InventoryReviveToken > 0)
            {
                GetCacheInterface.Inventory.ReviveToken = (short)(GetCacheInterface.Inventory.ReviveToken - 1);
                GetCacheInterface.CurrentStats.UpdateStats("Revive", 1);
            }

            GUIManager.instance.RefreshReviveToken();
        }

        int ILocalPersistent.InventoryTopupReviveToken(short amount, bool reset)
        {
            // Reset sets 0 and ignores amount. Otherwise the amount is added to a stored value (2
            // + 3 gives 5), or becomes the value when none is stored.
            if (reset)
            {
                GetCacheInterface.Inventory.ReviveToken = 0;
            }
            else if (GetCacheInterface.Inventory.ReviveToken.HasValue)
            {
                GetCacheInterface.Inventory.ReviveToken = (short?)(GetCacheInterface.Inventory.ReviveToken + amount);
            }
            else
            {
                GetCacheInterface.Inventory.ReviveToken = (short?)amount;
            }

            return GetCacheInterface.InventoryReviveToken;
        }

        int ILocalPersistent.InventoryTopupStepMultiplier(short amount, bool reset)
        {
            if (reset)
            {
                // Sets 0, not null, so InventoryStepMultiplier then reads 0 instead of its default
                // of 1; AddToScore still keeps the multiplier at 1 or more.
                GetCacheInterface.Inventory.StepMultiplier = 0;
            }
            else if (GetCacheInterface.Inventory.StepMultiplier.HasValue)
            {
                GetCacheInterface.Inventory.StepMultiplier = (short?)(GetCacheInterface.Inventory.StepMultiplier + amount);
            }
            else
            {
                GetCacheInterface.Inventory.StepMultiplier = (short?)amount;
            }

            return GetCacheInterface.InventoryStepMultiplier;
        }

        void ILocalPersistent.UseStepMultiplier()
        {
            // Sets 0 rather than null, so the inventory adds nothing to the multiplier from then
            // on.
            GetCacheInterface.Inventory.StepMultiplier = 0;

            GUIManager.instance.RefreshStepMultiplier();
        }
        #endregion

        /// <summary>
        /// The object is replaced with a new default when nothing can be read. Returns false when
        /// nothing is cached, and true after a JsonException.
        /// </summary>
        bool ILocalPersistent.ResetCache<DataType>(CacheType cacheType, ref DataType persistentData)
        {
            bool success = false;

            try
            {
                success = GetCacheInterface.GetCache<DataType>(cacheType, out persistentData);

                if (!success)
                {
                    persistentData = new DataType();
                }
            }
            catch (JsonException)
            {
                success = true;
                persistentData = new DataType();
            }

            return success;
        }

        bool ILocalPersistent.SyncWorldProgress()
        {
            // Both branches read values with .Value, so CharacterID and TreasurePoints must be
            // present in the response.
            GetWorldProgressResponse progress = ConnectionController.Instance.Progress;

            bool syncedBefore = this.HasSyncedBefore(progress);

            if (syncedBefore)
            {
                this.playerProfileData.Score = progress.Score.Value;
                this.playerProfileData.CharacterIndex = progress.CharacterID.Value;

                this.SyncTreasurePoint(progress.TreasurePoints.Value);
                this.SyncQuestProgress(progress.Quest);
                this.SyncStatsData(progress.Stats);
                this.SyncSpinData(progress.Spin);
                this.SyncInventoryData(progress.Inventory);
            }
            else
            {
                // On a first sync, local total coins are added to the server's treasure points: 50
                // coins plus 10 server points set the profile to 60, and 50 is queued for upload
                // if the user is signed in.
                int coinCoverage = (int)(statsData.TotalCoins ?? 0);
                this.SyncTreasurePoint(coinCoverage + progress.TreasurePoints.Value);
                GetServerCacheInterface.TrySetWorldProgress(coinCoverage, null);
            }

            // Runs in both branches, so the merged result is saved locally.
            GetCacheInterface.CacheAll();

            return syncedBefore;
        }

        bool ILocalPersistent.CleanAllPersistent()
        {
            // Deletes only the keys named after CacheType members; keys such as SelectedCharacter
            // and PlayCount remain. It then reloads the defaults and clears the quest tracker.
            foreach (string key in Enum.GetNames(typeof(CacheType))) 
                PlayerPrefs.DeleteKey(key);

            GetCacheInterface.InitializeLocalPersistent();
            QuestTracker.Instance.Clean();

            return true;
        }

        bool ILocalPersistent.GetCacheLevelStats(CacheType cacheType, LevelStats stats)
        {
            string dataString;

            // When the key is missing, stats stays unchanged and the method still returns true.
            if (GetCacheInterface.GetCache(cacheType.Name(), out dataString))
                GetCacheInterface.ReadLevelStatsFromString(dataString, stats);

            return true;
        }

        /// <summary>
        /// Fills DataType by reflection. Each public field takes the JSON member of the same name,
        /// converted from its string form with Convert.ChangeType to the field's underlying type. A
        /// missing member is logged and skipped, and a null member is also skipped, so the field
        /// keeps its default. A FormatException makes the result null and false. Invalid JSON
        /// throws a JsonException to the caller.
        /// </summary>
        bool ILocalPersistent.GetCache<DataType>(CacheType cacheType, out DataType data)
        {
            bool success =  PlayerPrefs.HasKey(cacheType.Name());

            data = null;

            if (success)
            {
                string cacheString = PlayerPrefs.GetString(cacheType.Name(), string.Empty);

                if (!string.IsNullOrEmpty(cacheString))
                {
                    JsonData dictionary = JsonMapper.ToObject(cacheString);

                    // initiate data
                    data = new DataType();

                    Type datum = typeof(DataType);
                    FieldInfo[] members = datum.GetFields();

                    foreach (FieldInfo member in members)
                    {
                        Type targetType = member.FieldType;

                        // if nullable
                        if (member.FieldType.IsGenericType && member.FieldType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            // Nullable fields are converted to their underlying type, so a stored
                            // "3" fills a short? field.
                            targetType = Nullable.GetUnderlyingType(targetType);
                        }

                        try
                        {
                            if (dictionary[member.Name] != null)
                            {
                                member.SetValue(data, Convert.ChangeType(dictionary[member.Name].ToString(), targetType));
                            }
                        }
                        catch (KeyNotFoundException)                      // schema change
                        {
                            DrarevioDebug.LogError(dictionary.ToString());
                        }
                        catch (FormatException e)
                        {
                            DrarevioDebug.LogError(datum.Name, targetType.Name, member.Name);
                            DrarevioDebug.LogError(e.Message);
                            data = null;
                            break;
                        }
                    }
                }

                // False when the stored string was empty or any field failed to parse.
                success = !(data == null);
            }

            return success;
        }
    }
}
