using System;
using System.Collections;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Pattern;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameStateScoreSummary : GameStateBehaviourBase, ISignInSuggestionCallback
    {
        #region Attributes, Events, Dependencies and Properties
        public DisplaySummary ScoreBoard;
        long portalCoin { get; set; }

        Func<IEnumerator> delegateScoreSummaryUpdate { get; set; }

        #endregion

        #region Framework
        void ISignInSuggestionCallback.OnAnswered(bool accept)
        {
            if (accept)
            {
                GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.AttemptLogin);
            }
            else
            {
                ShowMenuButtons();
            }
        }
        #endregion

        #region Virtual
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            StateAccessor.StateObject.IsOnetimeUpdate = true;
            // After the tutorial, or when coming back from login, the summary already exists and
            // only the menu is shown again.
            if (GameManager.instance.showTutorial || StateAccessor.StateObject.PreviousStateID.Equals(GameState.AuthenticationLogin.Name()))
            {
                delegateScoreSummaryUpdate = DelegateUpdateExistingView;
            }
            else
            {
                // The coin total before this run, kept so the portal coin count can animate from
                // old to new.
                portalCoin = GamePersistent.GetCacheInterface.PlayerProfile.TreasurePoint;
                ScoreBoard.Setup(portalCoin);

                // Waits for the summary to be set up before showing it.
                yield return new WaitForSeconds(1);

                UIPresentationDelegate.Show(GameMessageKey.ScoreSummary);
                delegateScoreSummaryUpdate = DelegateUpdateWithSuggestion;
            }

            // Called on both paths, but not again on a return from login: the run is counted once.
            if (!StateAccessor.StateObject.PreviousStateID.Equals(GameState.AuthenticationLogin.Name()))
            {
                GamePersistent.GetDataManagerInterface.GameOver();
            }
            yield return null;
        }
        public override IEnumerator OnLeave(string state, float timeStamp)
        {

            //keep the summary while going to the login state
            if (!StateAccessor.StateObject.NextStateID.Equals(GameState.AuthenticationLogin.Name()))
            {
                if (GamePersistent.GetCacheInterface.PlayerProfile.HasNewHightScore)
                {
                    ScoreBoard.DisplayHighScore(false);
                }

                UIPresentationDelegate.Hide(GameMessageKey.ScoreSummary);
                UIPresentationDelegate.Hide(GameMessageKey.PlayMenu);
                yield return new WaitForSeconds(1);

                ScoreBoard.Cleanup();
            }
            yield return null;
        }

        IEnumerator DelegateUpdateExistingView()
        {
            ShowMenuButtons();
            yield return null;
        }

        IEnumerator UpdateScore(GameStats currentStats, LevelStats currentSectionTotal)
        {
            AudioPlayerManager.SFXPlayer.Play(SFXFrontEnd.ScoreCount);

            yield return StartCoroutine(this.ScoreBoard.DisplayStepCount(currentSectionTotal.StatCount["RunStep"]));
            yield return StartCoroutine(this.ScoreBoard.DisplayOrbCollections(currentSectionTotal.StatCount["CollectOrb"]));
            yield return StartCoroutine(this.ScoreBoard.DisplayScore(currentStats.Score));
            yield return StartCoroutine(this.ScoreBoard.DisplayCoins(currentStats.Coins));

            yield return new WaitForSeconds(1);

            yield return StartCoroutine(CheckHighScore());
        }

        IEnumerator CheckHighScore()
        {
            //is this a new high score, display it
            if (GamePersistent.GetCacheInterface.PlayerProfile.HasNewHightScore)
            {
                this.ScoreBoard.DisplayHighScore(true);
                yield return new WaitForSeconds(1);
            }

            yield return null;
        }

        IEnumerator UpdateQuestAchievement(GameStats currentStats, LevelStats currentSectionTotal)
        {
            QuestAchievement achievements = QuestTracker.Instance.Achievement;
            // Runs at least once and repeats while new quests keep unlocking, since posting
            // progress can unlock more.
            do
            {
                yield return StartCoroutine(ScoreBoard.DisplayQuestSummary(achievements));
                QuestTracker.Instance.CacheQuestAchievement();

                yield return new WaitForSeconds(0.5f); //wait to cover the scrolling delay
                QuestTracker.Instance.UpdatePostProgress();

                yield return new WaitForEndOfFrame(); // the data gets updated by the end of the frame
            } while (achievements.NewlyUnlockedList.Count > 0);
        }

        IEnumerator UpdatePortalCoins(GameStats currentStats, LevelStats currentSectionTotal)
        {
            AudioPlayerManager.SFXPlayer.Play(SFXFrontEnd.ScoreCount);

            // The coin countdown is not awaited, so it runs together with the portal coin
            // animation.
            StartCoroutine(DisplayFormat.CountDown(0, ScoreBoard.Coin, 1.0f, currentStats.Coins));
            yield return StartCoroutine(ScoreBoard.DisplayPortalCoin(portalCoin + currentStats.Coins, portalCoin));
        }
        IEnumerator DelegateUpdateWithSuggestion()
        {
            GameStats currentStats = GamePersistent.GetCacheInterface.CurrentStats;
            LevelStats currentSectionTotal = currentStats.TotalStats;

            //udpate current game stats
            yield return StartCoroutine(UpdateScore(currentStats, currentSectionTotal));
            yield return StartCoroutine(UpdateQuestAchievement(currentStats, currentSectionTotal));
            yield return StartCoroutine(UpdatePortalCoins(currentStats, currentSectionTotal));

            //update the accumulative portal coins
            GamePersistent.GetCacheInterface.PlayerProfile.TreasurePoint += (int)currentStats.Coins; //update the local copy
            global::LionRush.PortalAPI.Data.StatisticData persistentStats = GamePersistent.GetCacheInterface.Stats; //retrieve local copy of remote statistics data
            long? mostCoinCollection = persistentStats.MostCoins;
            // A null best is left null, so a first record is never written here.
            if (mostCoinCollection != null && mostCoinCollection < currentStats.Coins)
            {
                //update the most coins collected only if this is larger the previous run
                persistentStats.MostCoins = currentStats.Coins;
            }

            //update the total coins collected
            persistentStats.TotalCoins = currentStats.Coins + (persistentStats.TotalCoins ?? 0);


            // save the data locally; the try catch lets the routine continue to submit the player's score
            try
            {
                QuestTracker.Instance.CacheQuestAchievement(); //update the quest achievement backup locally so it can be resend back to server later
                GamePersistent.GetCacheInterface.SetCache(CacheType.StatisticsData, GamePersistent.GetCacheInterface.Stats); //update portal coins statistic locally so it can be resend back to server later
                GamePersistent.GetCacheInterface.SetCache(CacheType.PlayerProfile, GamePersistent.GetCacheInterface.PlayerProfile); //update the player profile locally so it can be resend back to server later
                GamePersistent.GetCacheInterface.SetCache(CacheType.InventoryData, GamePersistent.GetCacheInterface.Inventory); //update the inventory locally so it can be resend back to server later
                GamePersistent.GetCacheInterface.AccumulatedStats.SaveToCache(); //update statistics and score summaries locally so it can be resend back to server later
            }
            catch (Exception ex)
            {
                Drarevio.Debug.DrarevioDebug.LogError("ScoreSummary:", ex.Message, ex.StackTrace);
            }

            //delay to display this update
            yield return new WaitForSeconds(1);

            //see if we can submit this as an official world update
            bool success = GamePersistent.GetServerCacheInterface.TrySetWorldProgress((int)currentStats.Coins, OnCallbackSetWorldProgress);

            //set up suggestion if failed
            if (success == false)
            {
                SignInSuggestionAssistant.TrySuggestion(gameObject, GameMessageKey.SuggestSignIn, GameStateID.Name());
                ShowMenuButtons();
            }
        }

        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            // The delegate is set in OnEnter, so OnUpdate must not run before it.
            yield return StartCoroutine(delegateScoreSummaryUpdate());
        }

        /// <summary>
        /// The menu shows whether or not the submission succeeded.
        /// </summary>
        void OnCallbackSetWorldProgress(bool success)
        {
            AnalyticsManager.TrackPlayerEvent(AnalyticsManager.AnalyticsEventType.SubmittedScore);
            ShowMenuButtons();
        }
        void ShowMenuButtons()
        {
            UIPresentationDelegate.Show(GameMessageKey.PlayMenu);
        }
        #endregion

        #region Library
        #endregion
    }
}
