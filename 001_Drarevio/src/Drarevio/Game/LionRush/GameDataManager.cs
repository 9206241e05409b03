/*
 * Tracks LionRush quest completion. QuestAchievement builds one QuestProgress per quest spec,
 * keeps one bit per quest for achieved quests, and saves or restores progress through a
 * comma-separated cache string. Each QuestProgress wraps one QuestObjectiveProgress per objective.
 * On UpdateProgress it calls the private Action<Name> method that matches each objective's action;
 * that method reads a stat from the run or accumulated stats and feeds it to the objective, whose
 * IsCompleted comes from its registered condition delegates. When every objective passes in order,
 * the quest sets its bit on the shared QuestTracker achievement, recounts, and sends a
 * QuestAchievementIndicator message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Drarevio.Debug;
using Drarevio.Library.Event;
using Drarevio.Library.Initializer;
using Drarevio.Library.Pattern;
using UnityEngine;

using Drarevio.Library.Data;
using Drarevio.Library.Structure;
using GameData.LionRush;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
	/// <summary>
	/// Owns the per-quest state. QuestProgressList holds progress keyed by spec index,
	/// AchievementList holds one bit per spec index, and PostQuestProgressList collects the quests
	/// picked out at construction.
	/// </summary>
	public class QuestAchievement
	{
		#region const
		public const string Key = "QuestAchievement";
		#endregion // const

		#region private
		/// <summary>
		/// A quest whose first objective action matches one of these ConditionType names goes to
		/// PostQuestProgressList without the DeathBy scan.
		/// </summary>
		List<string> postProcessActions = new List<string>()
		{ ConditionType.WinCoin.ToString()
		, ConditionType.CompleteQuest.ToString()
		, ConditionType.Die.ToString()
		};
		#endregion // private
	
		#region interface
		public int TotalQuestCount { get; private set; }
		public int AchievementCount { get; private set; }
		public List<LionRushQuest> QuestSpecData { get; private set; }
		public List<int> NewlyUnlockedList;

		public BitArray AchievementList;
		public Dictionary<int, QuestProgress> QuestProgressList;
		public List<QuestProgress> PostQuestProgressList;

		/// <summary>
		/// The order of questSpec defines the quest index used everywhere: as dictionary key, bit
		/// position and cache-string index. A non-empty cacheString is applied only after every
		/// quest has fresh progress, so cached values overwrite the zero start.
		/// </summary>
		public QuestAchievement(List<LionRushQuest>	questSpec, string cacheString)
		{
			NewlyUnlockedList = new List<int>();
			QuestSpecData = questSpec;
			TotalQuestCount = QuestSpecData.Count;
			AchievementList = new BitArray(TotalQuestCount, false);
			QuestProgressList = new Dictionary<int, QuestProgress>(TotalQuestCount);
			PostQuestProgressList = new List<QuestProgress>();

			for (int qIndex = 0; qIndex < TotalQuestCount; qIndex++)
			{
				var quest = QuestSpecData[qIndex];
				var questProgress = new QuestProgress(qIndex, quest);

				QuestProgressList.Add(qIndex, questProgress);

				// Only the first objective's action is compared, so ObjectiveProgressList[0] needs
				// the quest to have at least one objective; the continue skips the DeathBy scan
				// below.
				if ((questProgress.ObjectiveProgressList != null) && (postProcessActions.Contains(questProgress.ObjectiveProgressList[0].ObjectiveAction)))
				{
					if (PostQuestProgressList == null) PostQuestProgressList = new List<QuestProgress>();
					PostQuestProgressList.Add(questProgress);
					continue;
				}

				// Otherwise a quest joins the list if any objective has a DeathBy condition; the
				// Contains check and the break keep it to one entry.
				foreach (var objectiveProgress in questProgress.ObjectiveProgressList)
				{
					if (objectiveProgress.Objective.DeathBy != null)
					{
						if (!PostQuestProgressList.Contains(questProgress)) 
						{ PostQuestProgressList.Add(questProgress); }
						break;
					}
				}
			}

			if(!string.IsNullOrEmpty(cacheString))
			{
				ReadCache(cacheString);
			}
		}
				
		/// <summary>
		/// Entries are "index" for an achieved quest or "index:p1:p2..." with one value per
		/// objective in objective order, as ToCacheString writes them. For "1:5:0", quest 1's first
		/// objective gets UpdateProgress(5) and its second gets UpdateProgress(0), which also
		/// re-evaluates their IsCompleted. For "0", quest 0 leaves QuestProgressList and its bit is
		/// set.
		/// </summary>
		public void ReadCache(string cacheString)
		{
			if (!string.IsNullOrEmpty(cacheString))
			{
				string[] questCacheArray = cacheString.Split(',');
				int qIndex = 0;
				int qProgress = 0;

				foreach (var each in questCacheArray)
				{
					var questObjectiveProgress = each.Split(':');

					// An empty entry, as between two adjacent commas, or a non-numeric one makes
					// int.Parse throw FormatException.
					qIndex = int.Parse(questObjectiveProgress[0]);

					// A quest already achieved here has no progress left to update and stays achieved.
					if(questObjectiveProgress.Length > 1 && QuestProgressList.ContainsKey(qIndex))
					{
						for (int i = 1; i < questObjectiveProgress.Length; i++)
						{
							qProgress = int.Parse(questObjectiveProgress[i]);
							// Split position i maps to objective i-1 because position 0 holds the
							// quest index; more values than objectives throw
							// ArgumentOutOfRangeException.
							QuestProgressList[qIndex].ObjectiveProgressList[i - 1].UpdateProgress(qProgress);
						}
					} 
					else
					{
						if (QuestProgressList.ContainsKey(qIndex)) 
						{ QuestProgressList.Remove(qIndex); }

						// An entry with progress values whose index is no longer in
						// QuestProgressList also lands here and is marked achieved; an index
						// outside 0..TotalQuestCount-1 makes BitArray.Set throw
						// ArgumentOutOfRangeException.
						AchievementList.Set(qIndex, true);
					}
				}
			}
			else
			{
				// An empty or null cache string resets everything and rebuilds fresh progress for
				// every quest, post-processed ones included.
				NewlyUnlockedList.Clear();
				QuestProgressList.Clear();
				AchievementList.SetAll(false);
				ResetAchievementCount();

				for (int qIndex = 0; qIndex < TotalQuestCount; qIndex++)
				{
					var questSpec = QuestSpecData[qIndex];
					var questProgress = new QuestProgress(qIndex, questSpec);
					QuestProgressList.AddOrUpdateValue(qIndex, questProgress);
					PostQuestProgressList.UpdateValue(questProgress, each => each.QuestIndex == qIndex);
				}
			}

			// Recounts AchievementCount from the bits just changed by either branch.
			ResetAchievementCount();
		}

		/// <summary>
		/// Counts the set bits, so bits [true, false, true] give 2. It must be rerun after any
		/// change to AchievementList, because AchievementCount does not follow the BitArray by
		/// itself.
		/// </summary>
		public void ResetAchievementCount()
		{
			int total = 0 ;

			foreach (bool each in AchievementList)
			{
				if (each) total += 1;
			}

			AchievementCount = total;
		}
		#endregion // interface

		#region implementation
		/// <summary>
		/// The target comes from GetQuestTargetObjectiveValue. A one-objective quest with Amount 50
		/// needs progress 50, and a multi-objective quest needs 1. The bit is written either way,
		/// so a lower value clears an earlier achievement.
		/// </summary>
		private bool IsQuestAchieved(int questIndex, int progressValue)
		{
			var questSpec = QuestSpecData[questIndex];
			// determine if complete based on the quest quest spec: target objective value
			bool isAchieved = (progressValue >= questSpec.GetQuestTargetObjectiveValue());

			AchievementList.Set(questIndex, isAchieved);
			return isAchieved;
		}

		/// <summary>
		/// Writes one entry per quest index in order: an achieved quest as just its index, an
		/// in-progress one as its index plus each objective's CurrentProgress. For example, quest 0
		/// achieved and quest 1 at 5 and 0 gives "0,1:5:0". Only trailing commas are trimmed, so a
		/// quest in neither state leaves an empty entry between commas.
		/// </summary>
		public string ToCacheString()
		{
			StringBuilder questCacheBuilder = new StringBuilder();

			for (int qIndex = 0; qIndex < TotalQuestCount; qIndex++)
			{
				if(AchievementList.Get(qIndex))
				{
					questCacheBuilder.AppendFormat("{0}", qIndex);
				}
				else if(QuestProgressList.ContainsKey(qIndex))
				{
					questCacheBuilder.AppendFormat("{0}", qIndex);

					foreach(var objective in QuestProgressList[qIndex].ObjectiveProgressList)
					{
						questCacheBuilder.AppendFormat(":{0}", objective.CurrentProgress);
					}
				}

				questCacheBuilder.Append(",");
			}

			return questCacheBuilder.ToString().TrimEnd(new char[] { ',' }).Trim();
		}
		#endregion // implementation
	}

	/// <summary>
	/// Evaluates one objective. The constructor registers a named condition delegate for each
	/// optional field set on the objective, and UpdateProgress stores a value and then runs them
	/// all. Its own stats are always the accumulated totals, or the accumulated section record of
	/// its theme.
	/// </summary>
	public class QuestObjectiveProgress
	{
		#region const
		public const int ConditionTypeCount = 6;
		#endregion // const

		#region implementation
		private LevelStats totalStats;
		private Dictionary<Sections, LevelStats> sectionStats;
		private GameOverType expectedGameOverType;
		/// <summary>
		/// Set by OnGameOver when the game-over event fires, and false until then.
		/// </summary>
		private bool hasDeathAsExpected;
		private PowerUp notUsingPowerUpCondition;
		private PowerUp usingPowerUpCondition;
		private PowerUpTypes notUsingPowerUpType;
		private PowerUpTypes usingPowerUpType;

		#endregion // implementation

		#region interface
		public string ObjectiveAction { get; private set; }
		public LevelStats CurrentStats { get; private set; }
		public long CurrentProgress { get; private set; }
		/// <summary>
		/// Indicates how many objectives will be tested against Progress operation
		/// </summary>
		public int ObjectivesToComplete { get; private set; }
		/// <summary>
		/// Test the the specified theme type exclusively. Indicates no specific section to be used for any objective
		/// </summary>
		public Theme ThemeCondition { get; private set; }
		public Sections ThemeConditionType { get; private set; }

		public LionRushObjective Objective { get; private set; }
		public StateActionDelegatorString ActionDelegates { get; private set; }
		public int ProgressAmount { get; private set; }
		public bool IsCompleted { get; private set; }

		public QuestObjectiveProgress(ref LionRushObjective objective, int initialProgress = 0)
		{
			// ObjectiveAction is the action spec's Name; QuestProgress uses it to find its
			// matching Action method.
			LionRushAction actionSpec = objective.Action.As<LionRushAction>();
			ObjectiveAction = actionSpec.Name;

			Objective = objective;
			ActionDelegates = new StateActionDelegatorString(ConditionTypeCount);

			if (Objective.Theme != null)
			{
				ThemeCondition = Objective.Theme.As<Theme>();
				// The theme name is parsed as a LionRushThemeType and cast to Sections, so both
				// enums must share numeric values; an unknown name makes Enum.Parse throw
				// ArgumentException.
				ThemeConditionType = (Sections)Enum.Parse(typeof(LionRushThemeType), ThemeCondition.Name);
			}

			if(Objective.AmountIs != null)
			{
				var amountCondition = Objective.AmountIs.As<AmountCondition>();
				AmountIs amountIs = (AmountIs)Enum.Parse(typeof(AmountIs), amountCondition.Name);

				// Amount conditions other than AtLeast, Exactly and NoMoreThan register no
				// delegate.
				switch(amountIs)
				{
					case Drarevio.Library.Structure.AmountIs.AtLeast:
						ActionDelegates.AddStateDelegate(amountCondition.Name, AmountIsAtLeast);
						break;
					case Drarevio.Library.Structure.AmountIs.Exactly:
						ActionDelegates.AddStateDelegate(amountCondition.Name, AmountIsExactly);
						break;
					case Drarevio.Library.Structure.AmountIs.NoMoreThan:
						ActionDelegates.AddStateDelegate(amountCondition.Name, AmountIsNoMoreThan);
						break;
				}
			}

			if(Objective.NotUsingPowerUp != null)
			{
				notUsingPowerUpCondition = Objective.NotUsingPowerUp.As<PowerUp>();
				// As with themes, the parsed LionRushPowerUpType is cast, so its values must match
				// PowerUpTypes.
				notUsingPowerUpType = (PowerUpTypes)Enum.Parse(typeof(LionRushPowerUpType), notUsingPowerUpCondition.Name);
				ActionDelegates.AddStateDelegate(notUsingPowerUpCondition.Name, NotUsingPowerUp);
			}

			if(Objective.UsingPowerUp != null)
			{
				usingPowerUpCondition = Objective.UsingPowerUp.As<PowerUp>();
				usingPowerUpType = (PowerUpTypes)Enum.Parse(typeof(LionRushPowerUpType), usingPowerUpCondition.Name);
				ActionDelegates.AddStateDelegate(usingPowerUpCondition.Name, UsingPowerUp);
			}

			if(Objective.Theme != null)
			{
				var themeCondition = Objective.Theme.As<Theme>();
				ActionDelegates.AddStateDelegate(themeCondition.Name, CheckThemeCondition);
			}

			if(Objective.DeathBy != null)
			{
				var deathCondition = Objective.DeathBy.As<DeathMethod>();

				// 0 maps to Pit, 1 to MobObstacle, 2 and 3 to DuckObstacle, and any other value to
				// Quit. ActionDie in QuestProgress repeats this mapping, so the two must stay
				// aligned.
				switch (deathCondition.Value)
				{
					case 0 : expectedGameOverType = GameOverType.Pit; break;
					case 1 : expectedGameOverType = GameOverType.MobObstacle; break;
					case 2 : case 3 : expectedGameOverType = GameOverType.DuckObstacle; break;
					default : expectedGameOverType = GameOverType.Quit; break;
				}

				// The subscription lets CheckDeathType answer from the last game over seen rather
				// than from the progress value.
				GameManager.instance.onGameOver += OnGameOver;
				ActionDelegates.AddStateDelegate(deathCondition.Name, CheckDeathType);
			}

			totalStats = GamePersistent.GetCacheInterface.AccumulatedStats.AccumulatedTotalStats;
			sectionStats = GamePersistent.GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord;

			if (ThemeCondition == null)
			{
				CurrentStats = totalStats;
			}
			else
			{
				// The indexer throws KeyNotFoundException if the accumulated section record has no
				// entry for the theme.
				CurrentStats = sectionStats[ThemeConditionType];
			}

			// Read after all registrations, so it counts the conditions this objective registered.
			ObjectivesToComplete = ActionDelegates.DelegateCount;
		}

		/// <summary>
		/// Progress is stored before the delegates run, because the amount checks compare
		/// CurrentProgress with Objective.Amount.
		/// </summary>
		public bool UpdateProgress(long progress)
		{
			CurrentProgress = progress;
			IsCompleted = ActionDelegates.ExecuteAll();
			return IsCompleted;
		}

		/// <summary>
		/// With Amount 10, AtLeast passes from 10 upward, Exactly only at 10, and NoMoreThan from 0
		/// through 10. The parameters argument is not read.
		/// </summary>
		private bool AmountIsAtLeast(GameMessage parameters)
		{
			if (CurrentProgress >= Objective.Amount) return true;
			return false;
		}

		private bool AmountIsExactly(GameMessage parameters)
		{
			if (CurrentProgress == Objective.Amount) return true;
			return false;
		}

		private bool AmountIsNoMoreThan(GameMessage parameters)
		{
			if (CurrentProgress > Objective.Amount) return false;
			return true;
		}

		/// <summary>
		/// Passes while the stat count for the power-up, keyed by the type's Name(), is 0 in
		/// CurrentStats; UsingPowerUp is its inverse.
		/// </summary>
		private bool NotUsingPowerUp(GameMessage parameters)
		{
			var count = CurrentStats.StatCount[notUsingPowerUpType.Name()];
			if (count > 0) return false;
			return true;
		}
		
		private bool UsingPowerUp(GameMessage parameters)
		{
			var count = CurrentStats.StatCount[usingPowerUpType.Name()];
			if (count > 0) return true;
			return false;
		}

		private void OnGameOver(GameOverType gameOverType)
		{
			hasDeathAsExpected = gameOverType.Equals(expectedGameOverType);
		}

		private bool CheckDeathType(GameMessage parameters)
		{
			return hasDeathAsExpected;
		}
		
		/// <summary>
		/// It is registered only when the objective has a theme, so it passes whenever it runs; the
		/// theme restriction itself comes from CurrentStats pointing at that section.
		/// </summary>
		private bool CheckThemeCondition(GameMessage parameters)
		{
			return (ThemeCondition == null) ? false : true;
		}
		#endregion //interface
	}

	/// <summary>
	/// Tracks one quest. Each QuestObjectiveProgress is paired in ActionDelegates with the private
	/// method named "Action" plus its action name, and UpdateProgress runs them in objective order
	/// until one fails.
	/// </summary>
	public class QuestProgress
	{
		#region implemenation

		private int delegateIndex;
		
		/// <summary>
		/// Starts as MakeProgress and is swapped to VoidProgress once the quest completes, so later
		/// calls return true without rechecking or resending the achievement message.
		/// </summary>
		private Func<bool> DelegateUpdateProgress { get; set; }
		#endregion // implemenation

		#region interface
		public bool IsCompleted { get; private set; }
		public int QuestIndex { get; set; }
		public StateActionDelegatorQuestObjective ActionDelegates { get; private set; }
		public List<QuestObjectiveProgress> ObjectiveProgressList { get; private set; }
		public LionRushQuest QuestSpec { get; private set; }

		private GameStatsAccumulated AccumulatedStats { get; set; }
		private GameStats CurrentStats { get; set; }

		private LevelStats TotalStats { get; set; }
		private Dictionary<Sections, LevelStats> SectionStats { get; set; }

		public QuestProgress(int index, LionRushQuest quest)
		{
			QuestSpec = quest;
			QuestIndex = index;
			DelegateUpdateProgress = MakeProgress;
			ObjectiveProgressList = new List<QuestObjectiveProgress>(QuestSpec.Objectives.Count);
			ActionDelegates = new StateActionDelegatorQuestObjective(ObjectiveProgressList.Count);

			LionRushObjective objective = null;
			QuestObjectiveProgress qObjectiveProgress = null;
			bool isSingleRun = false;

			foreach (var each in QuestSpec.Objectives)
			{
				objective = each.As<LionRushObjective>();
				isSingleRun = objective.InSingleRun;
				// The delegate and its objective are added in the same pass, so delegate i pairs
				// with ObjectiveProgressList[i] in MakeProgress. The method name is "Action" plus
				// the action name: "Jump" resolves to ActionJump, so renaming an Action method
				// breaks that lookup.
				qObjectiveProgress = new QuestObjectiveProgress(ref objective, 0);
				ObjectiveProgressList.Add(qObjectiveProgress);
				
				// required method check to be performed after delegate is executed
				// string name refers to target method member defined in quest progress
				ActionDelegates.AddStateDelegate(qObjectiveProgress.ObjectiveAction, this, string.Format("Action{0}", qObjectiveProgress.ObjectiveAction));
			}

			// isSingleRun keeps the value from the last objective in the loop, so that objective
			// alone picks run stats or accumulated stats for the whole quest; with no objectives
			// it stays false.
			if(isSingleRun)
			{
				TotalStats = GamePersistent.GetCacheInterface.CurrentStats.TotalStats;
				SectionStats = GamePersistent.GetCacheInterface.CurrentStats.SectionStatsRecord;
			}
			else
			{
				TotalStats = GamePersistent.GetCacheInterface.AccumulatedStats.AccumulatedTotalStats;
				SectionStats = GamePersistent.GetCacheInterface.AccumulatedStats.AccumulatedSectionStatsRecord;
			}

			CurrentStats = GamePersistent.GetCacheInterface.CurrentStats;
			AccumulatedStats = GamePersistent.GetCacheInterface.AccumulatedStats;
		}

		public void Reset()
		{

		}

		public bool UpdateProgress()
		{
			return DelegateUpdateProgress();
		}

		private bool VoidProgress()
		{
			return true;
		}
		#endregion // interface

		#region implementation
		private bool MakeProgress()
		{
			// A quest with no delegates starts false and never completes. Otherwise each
			// objective's result is ANDed in and the loop stops at the first failure: with
			// objectives Jump then CollectOrb, a failing Jump means CollectOrb never runs.
			IsCompleted = (ActionDelegates.DelegateCount  > 0) ? true : false;
			delegateIndex = 0;

			// a single boolean could determine if more than one flags are being checked for completion
			// using and condition

			while (delegateIndex < ActionDelegates.DelegateCount)
			{
				IsCompleted &= ActionDelegates.Execute(delegateIndex, ObjectiveProgressList[delegateIndex]);

				if(!IsCompleted)
				{
					break;
				}

				delegateIndex++;
			}

			if (IsCompleted)
			{
				// The bit is set and the count redone before the message is sent, so
				// ActionCompleteQuest's count includes this quest.
				QuestTracker.Instance.Achievement.AchievementList.Set(QuestIndex, IsCompleted);
				QuestTracker.Instance.Achievement.ResetAchievementCount();

				DelegateUpdateProgress = VoidProgress;
				GameMessage gameMessage = GameMessageHelper.GetMessage(GameMessageKey.QuestAchievementIndicator, null);
				// The quest spec travels under its type's name as the key.
				gameMessage.AddData(typeof(LionRushQuest).Name, QuestSpec);
				GameMessenger.SendMessage(gameMessage);
			}

			return IsCompleted;
		}

		/// <summary>
		/// Runs only the delegate registered under actionName, with no objective argument, and
		/// discards its result; none of MakeProgress's completion steps run.
		/// </summary>
		public void UpdateProgress(string actionName)
		{
			ActionDelegates.Execute(actionName, null);
		}

		/// <summary>
		/// With a theme it reads that section's record in SectionStats, otherwise TotalStats; the
		/// constructor's isSingleRun chose both sources.
		/// </summary>
		private long GetStats(QuestObjectiveProgress progress, PowerUpTypes powerUp)
		{
			long value = 0;

			if (progress.ThemeCondition != null)
			{
				value = SectionStats[progress.ThemeConditionType].StatCount[powerUp.Name()];
			}
			else
			{
				value = TotalStats.StatCount[powerUp.Name()];
			}

			return value;
		}

		private long GetStats(QuestObjectiveProgress progress, string action)
		{
			long value = 0;

			if (progress.ThemeCondition != null)
			{
				value = SectionStats[progress.ThemeConditionType].StatCount[action];
			}
			else
			{
				value = TotalStats.StatCount[action];
			}

			return value;
		}

		private bool ActionRunStep(QuestObjectiveProgress progress)
		{
			return progress.UpdateProgress(GetStats(progress, "RunStep"));
		}

		private bool ActionCollectOrb(QuestObjectiveProgress progress)
		{
			return progress.UpdateProgress(GetStats(progress, "CollectOrb"));
		}

		private bool ActionJump(QuestObjectiveProgress progress)
		{
			return progress.UpdateProgress(GetStats(progress, "Jump"));
		}

		private bool ActionSlide(QuestObjectiveProgress progress)
		{
			return progress.UpdateProgress(GetStats(progress, "Slide"));
		}

		private bool ActionSwitchLane(QuestObjectiveProgress progress)
		{
			long stats = GetStats(progress, "SwitchLane");
			return progress.UpdateProgress(stats);
		}

		private bool ActionDefeatMob(QuestObjectiveProgress progress)
		{
			long stats = GetStats(progress, "DefeatMob");
			return progress.UpdateProgress(stats);
		}

		/// <summary>
		/// Values other than 0 to 3 keep the Quit default, matching QuestObjectiveProgress. The
		/// stat key is the game-over type's Name().
		/// </summary>
		private bool ActionDie(QuestObjectiveProgress progress)
		{
			var deathType = progress.Objective.DeathBy.As<DeathMethod>();
			GameOverType gameOverType = GameOverType.Quit;

			switch (deathType.Value)
			{
				case 0: gameOverType = GameOverType.Pit; break;
				case 1: gameOverType = GameOverType.MobObstacle; break;
				case 2: case 3 : gameOverType = GameOverType.DuckObstacle; break;
			}

			long stats = GetStats(progress, gameOverType.Name());
			return progress.UpdateProgress(stats);
		}

		private bool ActionRevive(QuestObjectiveProgress progress)
		{
			long stats = GetStats(progress, "Revive");
			return progress.UpdateProgress(stats);
		}

		/// <summary>
		/// Parses the power-up name as LionRushPowerUpType and casts it to PowerUpTypes, so both
		/// enums must share numeric values.
		/// </summary>
		private bool ActionActivatePowerUp(QuestObjectiveProgress progress)
		{
			var usingPower = progress.Objective.UsingPowerUp.As<PowerUp>();
			LionRushPowerUpType target = (LionRushPowerUpType)Enum.Parse(typeof(LionRushPowerUpType), usingPower.Name);
			PowerUpTypes powerUpType = (PowerUpTypes)target;
			
			long stats = GetStats(progress, powerUpType);

			return progress.UpdateProgress(stats);
		}

		/// <summary>
		/// Single-run objectives use this run's coins; others add the stored TotalCoins, with null
		/// counted as 0. For example, 120 this run plus 3000 stored gives 3120.
		/// </summary>
		private bool ActionWinCoin(QuestObjectiveProgress progress)
		{
			long stats = 0L;

			if(progress.Objective.InSingleRun)
			{
				stats = CurrentStats.Coins;
			}
			else
			{
				stats = CurrentStats.Coins + (GamePersistent.GetCacheInterface.Stats.TotalCoins ?? 0L);
			}

			return progress.UpdateProgress(stats);
		}
		
		/// <summary>
		/// Progress is the number of achieved quests, so an objective with AtLeast 5 passes once
		/// five bits are set.
		/// </summary>
		private bool ActionCompleteQuest(QuestObjectiveProgress progress)
		{
			return progress.UpdateProgress(QuestTracker.Instance.Achievement.AchievementCount);
		}
		
		/// <summary>
		/// Does not call UpdateProgress, so the objective's CurrentProgress and IsCompleted stay
		/// unchanged; returns the section's completion flag, or false when there is no theme.
		/// </summary>
		private bool ActionCompleteTheme(QuestObjectiveProgress progress)
		{
			if(progress.ThemeCondition == null)
			{
				return false;
			}
			else
			{
				return SectionStats[progress.ThemeConditionType].IsSectionCompleted;
			}	
		}
		#endregion // implementation
	}
}
