/*
 * Drives the game-play state. On entry it clears the new-high-score flag, starts quest tracking,
 * and consumes an expired step multiplier. It then shows the HUD with camera fade and section
 * ambience, and dispatches on the transition that led here. That transition starts, restarts or
 * revives the run. On leave it disables input, pauses a shown tutorial and stops quest tracking.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Pattern;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameStatePlay : GameStateBehaviourBase
    {
        #region Music Assets

        #endregion

        #region Attributes and Properties
        /// <summary>
        /// Built once on first entry and then reused. It maps the names of the Retry, Revive and
        /// StartGame transition events to the handlers below, and its capacity of 3 matches those
        /// three entries.
        /// </summary>
        StateActionDelegatorString delegateAction;
        #endregion

        #region Framework
        bool Retry(Drarevio.Library.Event.GameMessage parameter)
        {
            GameManager.instance.restartGame(true);
            return true;
        }

        /// <summary>
        /// Revive and StartGame both call startGame and differ only in the flag: true when
        /// reviving, false for a fresh run.
        /// </summary>
        bool Revive(Drarevio.Library.Event.GameMessage parameter)
        {
            GameManager.instance.startGame(true);
            return true;
        }
        bool StartGame(Drarevio.Library.Event.GameMessage parameter)
        {
            GameManager.instance.startGame(false);
            return true;
        }
        #endregion

        #region Virtual
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            GamePersistent.GetCacheInterface.PlayerProfile.HasNewHightScore = false;
            if (delegateAction == null)
            {
                delegateAction = new StateActionDelegatorString(3);
                delegateAction.AddStateDelegate(GameTransitionEvent.Retry.Name(), Retry);
                delegateAction.AddStateDelegate(GameTransitionEvent.Revive.Name(), Revive);
                delegateAction.AddStateDelegate(GameTransitionEvent.StartGame.Name(), StartGame);
            }

            #region Analytics
            if (GameManager.instance.showTutorial)
            {
                AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.Tutorial);
            }
            #endregion

            //start tracking (recording earned quest data)
            QuestTracker.Instance.StartTracking(this);

            //see if the step multiplier has run out
            if (GamePersistent.GetCacheInterface.InventoryStepMultiplier > 0 && GamePersistent.GetCacheInterface.DailySpin.ResetAt != null)
            {
                System.DateTime now = System.DateTime.UtcNow;
                System.DateTime next = GamePersistent.GetCacheInterface.DailySpin.ResetAt.Value;
                // The tick difference is zero or positive once the reset time has passed. For
                // example, a reset five minutes ago gives a positive value, so the multiplier is
                // used up. Before the reset time the value is negative and the multiplier stays.
                long timeSinceReset = now.Ticks - next.Ticks;

                if (timeSinceReset >= 0)
                {
                    GamePersistent.GetCacheInterface.UseStepMultiplier();
                }
            }

            #region HUD and Cutscene
            CutSceneManager.Instance.GetCutscene(CutsceneType.FadeCamera).SendEvent("fade_out");
            UIPresentationDelegate.Show(GameMessageKey.GameHUDDisplay);

            AudioPlayerManager.AmbientPlayer.Play((SFXAmbientType)GamePersistent.GetCacheInterface.CurrentStats.CurrentSection);
            #endregion
            yield return new WaitForSeconds(0.1f);

            delegateAction.Execute(GameRoot.GameFSM.CurrentTransitionID);//using the transition key, invoke the delegate registered for it
            yield return null;
        }

        public override IEnumerator OnLeave(string state, float timeStamp)
        {
            InputController.instance.enabled = false;

            if (GameManager.instance.showTutorial)
            {
                GUIManager.instance.pauseTutorial(true);
            }

            QuestTracker.Instance.StopTracking();

            yield return null;
        }

        [Conditional("UNITY_EDITOR"), Conditional("UNITY_WEBPLAYER")]
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.P))
            {
                GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.PauseGame);
            }
        }

        /// <summary>
        /// Does nothing but yield once; the state's work happens in OnEnter and in the dispatched
        /// handlers.
        /// </summary>
        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            yield return null;
        }

        #endregion

        #region Library
        #endregion

        #region Helper Method
        #endregion
    }
}
