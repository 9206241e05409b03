/*
 * Tracks quest progress as a singleton. Initialize loads quest and action definitions from game
 * data, builds or refreshes the QuestAchievement from the profile's cached string, and sends a
 * quest-list message carrying it so views can build. StartTracking snapshots the current stats and
 * runs a coroutine on a caller-supplied MonoBehaviour that calls UpdateProgress about every 0.1
 * seconds until StopTracking raises a flag. Each pass advances the in-progress quests, then moves
 * each index whose AchievementList flag is true out of QuestProgressList into NewlyUnlockedList.
 * CacheQuestAchievement writes the achievement back to the profile.
 */
#define LOG_LEVEL_DEBUG
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Drarevio.Library;
using Drarevio.Library.Pattern;
using Drarevio.Library.Event;
using Drarevio.Library.Data;

using Drarevio.Game.LionRush.Message;
using GameData.LionRush;
using Drarevio.Debug;

namespace Drarevio.Game.LionRush
{
    public class QuestTracker : SingletonGeneric<QuestTracker>
    {
        public QuestAchievement Achievement;
        public List<LionRushQuest> QuestSpecData;
        public List<LionRushAction> ActionList;
        public WaitForSeconds UpdateInterval = new WaitForSeconds(0.05f);
        
        /// <summary>
        /// Shared loop counter for UpdateProgress and UpdatePostProgress; each resets it to 0
        /// before its sweep.
        /// </summary>
        private int achievementIndex = 0;

        /// <summary>
        /// Set by StopTracking and read by the coroutine only after its end-of-frame yield, so one
        /// more UpdateProgress can run after StopTracking before the loop exits.
        /// </summary>
        private bool ReserveToStopTracking
        {
            get;
            set;
        }
        public GameStats Stats
        {
            get;
            set;
        }

        public void Initialize()
        {
            QuestSpecData = GameDataManager<LionRushQuest>.List;            
            ActionList = GameDataManager<LionRushAction>.List;
            ActionList.Sort((LionRushAction each) =>
            {
                return each.Value;
            });

            // The data lists are already assigned here, so a failure while reading the cache or
            // sending the view message is only logged and Initialize still returns normally.
            try
            {
                UpdateAchievement(GamePersistent.GetCacheInterface.PlayerProfile.QuestAchievement);
                UpdateQuestView(GameMessageParameterKey.CreateQuestObjectiveView);
            }
            catch (System.Exception error)
            {
                DrarevioDebug.LogError(error.Message);
            }
        }
        /// <summary>
        /// Keeps any existing Achievement object and hands it a null cache string; if none exists
        /// yet, one is built from QuestSpecData with a null cache.
        /// </summary>
        public void Clean()
        {
            UpdateAchievement(null);
        }

        public void UpdateQuestView(GameMessageParameterKey messageContent)
        {
            // Receivers find the achievement under the "QuestAchievement" data key, and the
            // parameter's Name() is the message content.
            GameMessage message = GameMessageHelper.GetMessage(GameMessageKey.IntializeQuestList, messageContent.Name(), null);
            message.AddData("QuestAchievement", Achievement);
            GameMessenger.SendMessage(message);
        }
        public void UpdateAchievement(string cacheString)
        {
            // The first call builds the object from QuestSpecData, so QuestSpecData must be
            // assigned before it. Later calls reuse the same object and only reload its state.
            if (Achievement == null)
            {
                Achievement = new QuestAchievement(QuestSpecData, cacheString);
            }
            else
            {
                Achievement.ReadCache(cacheString);
            }			
		}
        /// <summary>
        /// The profile is written even when no quest is still in progress, and NewlyUnlockedList
        /// is only cleared after a successful write to the profile.
        /// </summary>
        public void CacheQuestAchievement()
        {
            if (Achievement == null)
            {
                return;
            }
			
			// The profile is written only when QuestProgressList is non-null. NewlyUnlockedList is
			// emptied right after the write, so each write starts a fresh set of unlocked indices.
			if (Achievement.QuestProgressList != null)
            {                
                GamePersistent.GetCacheInterface.PlayerProfile.QuestAchievement = Achievement.ToCacheString();
                Achievement.NewlyUnlockedList.Clear();
            }
        }

        /// <summary>
        /// Clearing the flag first keeps an earlier StopTracking from ending the new loop at once.
        /// Each call starts another coroutine, and all of them share that one flag.
        /// </summary>
        public void StartTracking(MonoBehaviour coroutineRunner)
		{
			ReserveToStopTracking = false;
			Stats = GamePersistent.GetCacheInterface.CurrentStats;
            coroutineRunner.StartCoroutine(UpdateQuestAchievement());
		}
		
		public void StopTracking()
		{
			ReserveToStopTracking = true;
		}

        private float elapsedTime
        {
            get;
            set;
        }
        private float startTime
        {
            get;
            set;
        }
        private float intervalTime
        {
            get;
            set;
        }

        IEnumerator UpdateQuestAchievement()
        {
            while (true)
            {
                // Timing runs from before UpdateProgress to after the end-of-frame yield, then
                // waits out the rest of 0.1s. For example, a 0.03s pass waits 0.07s, and a 0.12s
                // pass gives a negative interval, so the next pass starts with no wait.
                startTime = Time.realtimeSinceStartup;

                UpdateProgress();
                yield return new WaitForEndOfFrame();
                                
                if (ReserveToStopTracking)
                {
                    break;
                }

                elapsedTime = Time.realtimeSinceStartup - startTime;
                intervalTime = 0.1f - elapsedTime;
                if (intervalTime > 0)
                {
                    yield return new WaitForSeconds(intervalTime);
                }
            }
        }

        public int UpdateProgress()
        {
            QuestProgress progress = null;
            
            // Achievement must already be set by Initialize or UpdateAchievement, because it is
            // used here without a check.
            foreach (KeyValuePair<int, QuestProgress> pair in Achievement.QuestProgressList)
            {
                progress = pair.Value;
                progress.UpdateProgress();
            }
            
            // Removals happen in this separate index sweep, not inside the foreach over the
            // dictionary. Because a removed key is gone, an index is added to NewlyUnlockedList at
            // most once. Example: with flags [true,false,true] and keys {0,1,2}, indices 0 and 2
            // move and key 1 stays.
            achievementIndex = 0;
            while (achievementIndex < Achievement.AchievementList.Count)
            {
                if (Achievement.AchievementList[achievementIndex])
                {
                    if (Achievement.QuestProgressList.ContainsKey(achievementIndex))
                    {
                        Achievement.QuestProgressList.Remove(achievementIndex);
                        Achievement.NewlyUnlockedList.Add(achievementIndex);
                    }
                }

                achievementIndex++;
            }

            // The return value is always 0.
            return 0;
        }

        /// <summary>
        /// Advances PostQuestProgressList instead of QuestProgressList, then runs the same unlock
        /// sweep against QuestProgressList.
        /// </summary>
        public int UpdatePostProgress()
        {
            foreach (QuestProgress progress in Achievement.PostQuestProgressList)
            {
                progress.UpdateProgress();
            }

            achievementIndex = 0;
            while (achievementIndex < Achievement.AchievementList.Count)
            {
                if (Achievement.AchievementList[achievementIndex])
                {
                    if (Achievement.QuestProgressList.ContainsKey(achievementIndex))
                    {
                        Achievement.QuestProgressList.Remove(achievementIndex);
                        Achievement.NewlyUnlockedList.Add(achievementIndex);
                    }
                }

                achievementIndex++;
            }

            return 0;
        }
    }
}
