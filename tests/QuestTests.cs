/*
 * Checks QuestTracker against the 13 quests that GameDataFixture loads. Actions counted in the
 * current run's stats are judged by UpdateProgress, and CacheQuestAchievement writes the results
 * into the profile as a cache string. A new QuestAchievement rebuilds the same state from that
 * string. Index gives a quest's position in the loaded list, which is the position used by the
 * achievement list and in the cache string.
 */
using System.Linq;
using Drarevio.Game.LionRush;
using GameData.LionRush;
using Drarevio.Library.Data;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class QuestTests : EngineTest
    {
        private readonly QuestTracker tracker = QuestTracker.Instance;

        public QuestTests()
        {
            GameDataFixture.PrepareGame();
        }

        private int Index(string questName)
        {
            return GameDataManager<LionRushQuest>.List.FindIndex(quest => quest.Name == questName);
        }

        private void Count(string action, int amount)
        {
            GamePersistent.GetCacheInterface.CurrentStats.UpdateStats(action, amount);
        }

        [Fact]
        public void ObjectivesCompleteOnlyWhenEveryConditionHoldsAndProgressSurvivesTheCacheString()
        {
            Assert.Equal(13, GameDataManager<LionRushQuest>.List.Count);
            Count("RunStep", 500);
            Count("Slide", 11);
            // This overload records an activated power-up by its type rather than by a count.
            GamePersistent.GetCacheInterface.CurrentStats.UpdateStats("ActivatePowerUp", PowerUpTypes.Invincibility);
            Count("Jump", 30);
            tracker.UpdateProgress();

            var achieved = tracker.Achievement.AchievementList;
            Assert.True(achieved[Index("quest_name_1")]);   // RunStep at least 500
            Assert.False(achieved[Index("quest_name_4")]);  // Slide exactly 10 in a run: 11 is not
            Assert.False(achieved[Index("quest_name_3")]);  // Jump 25 without Invincibility
            Assert.False(achieved[Index("quest_name_13")]); // 1000 steps in a run
            Assert.Contains(Index("quest_name_1"), tracker.Achievement.NewlyUnlockedList);
            // Only one quest in the whole list counts as achieved after these actions.
            Assert.Equal(1, tracker.Achievement.AchievementCount);

            tracker.CacheQuestAchievement();
            var cache = GamePersistent.GetCacheInterface.PlayerProfile.QuestAchievement;
            var reloaded = new QuestAchievement(GameDataManager<LionRushQuest>.List, cache);
            Assert.Equal(achieved.Cast<bool>(), reloaded.AchievementList.Cast<bool>());
            // The 11 slides of an unfinished quest survive the round trip through the cache
            // string.
            Assert.Equal(11, reloaded.QuestProgressList[Index("quest_name_4")].ObjectiveProgressList[0].CurrentProgress);
            // Writing the rebuilt state gives back the same string.
            Assert.Equal(cache, reloaded.ToCacheString());
        }

        [Fact]
        public void CompletingTheLastOpenQuestIsSavedToTheProfile()
        {
            int last = Index("quest_name_1");
            // The cache string lists completed quest indexes separated by commas. Every index but
            // quest_name_1's is marked done: if it is 0, the string is "1,2,…,12".
            tracker.Achievement.ReadCache(string.Join(",", Enumerable.Range(0, 13).Where(each => each != last)));
            Count("RunStep", 500);
            tracker.UpdateProgress();
            // Once the last quest completes, no quest is left in progress.
            Assert.Empty(tracker.Achievement.QuestProgressList);

            tracker.CacheQuestAchievement();
            Assert.Equal(string.Join(",", Enumerable.Range(0, 13)), GamePersistent.GetCacheInterface.PlayerProfile.QuestAchievement);
            // After caching, the list of newly unlocked quests is empty.
            Assert.Empty(tracker.Achievement.NewlyUnlockedList);
        }

        [Fact]
        public void AWaitForTheLoadedGameDataEndsAtOnce()
        {
            // The enumerator ends on its first MoveNext because the constructor already loaded the
            // data.
            Assert.False(GameDataLoader.WaitUntilCompleted().MoveNext());
        }
    }
}
