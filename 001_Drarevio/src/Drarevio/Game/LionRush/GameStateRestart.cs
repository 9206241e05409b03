/*
 * Drives the restart state reached after a run ends. On entry it records the previous state and
 * sends the fade cutscene "fade_in". Its single update dispatches on the previous state's name.
 * Coming from the score summary, it sends Retry. Coming from the revive option, it first rewinds
 * the platforms, resets the player and then sends Revive.
 */
using System;
using System.Collections;

using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Pattern;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameStateRestart : GameStateBehaviourBase
    {
        #region Attributes and Properties
        PlatformAssistant bottomPlatformAssistant;
        GameState previousStateId;
        StateActionDelegatorString delegateAction;
        #endregion

        #region Framework
        bool Retry(Drarevio.Library.Event.GameMessage parameter)
        {
            GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.Retry);
            return true;
        }
        bool Revive(Drarevio.Library.Event.GameMessage parameter)
        {
            PrepareRevive();
            Drarevio.Game.LionRush.PlayerController.instance.reset();
            GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.Revive);
            return true;
        }
        #endregion

        #region Virtual
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            if (delegateAction == null)
            {
                delegateAction = new StateActionDelegatorString(2);
                delegateAction.AddStateDelegate(GameState.ScoreSummary.Name(), Retry);
                delegateAction.AddStateDelegate(GameState.ReviveOption.Name(), Revive);
            }

            // ScoreSummary is the default passed to ToEnumValue for the stored enum copy.
            previousStateId = StateAccessor.StateObject.PreviousStateID.ToEnumValue(GameState.ScoreSummary);
            bottomPlatformAssistant = null;

            StateAccessor.StateObject.IsOnetimeUpdate = true;

            CutSceneManager.Instance.GetCutscene(CutsceneType.FadeCamera).SendEvent("fade_in");
            yield return new WaitForSeconds(0.2f);
        }

        public override IEnumerator OnLeave(string state, float timeStamp)
        {
            yield return null;
        }
        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            // Dispatch uses the raw previous-state name string, not previousStateId.
            delegateAction.Execute(StateAccessor.StateObject.PreviousStateID);
            yield return null;
        }
        #endregion

        #region Library
        void PrepareRevive()
        {
            // Walks from the bottom center platform up through Parent links until it reaches the
            // current platform. Every non-jump platform, and the current one, adds its
            // DeltaDistance to z before Reset zeroes it, and also has its obstacles disabled. The
            // total is then passed to moveObjects. For example, deltas of -2 and -3 give z = -5.
            // Jump platforms other than the current one are passed over unchanged.
            InfiniteObject infObject = InfiniteObjectHistory.instance.getBottomInfiniteObject(ObjectLocation.Center);
            PlatformObject platform = infObject.gameObject.GetComponent<PlatformObject>();

            float z = 0;
            while (true)
            {
                bottomPlatformAssistant = platform.getGameObject().GetComponent<PlatformAssistant>();
                if (bottomPlatformAssistant.PlatformAssistantType != PlatformType.PlatformJump || platform == PlatformObject.CurrentPlatform)
                {
                    z += bottomPlatformAssistant.DeltaDistance;

                    bottomPlatformAssistant.DisableObstacles();
                    bottomPlatformAssistant.Reset();

                    if (platform == PlatformObject.CurrentPlatform)
                    {
                        break;
                    }
                }

                platform = platform.Parent.getGameObject().GetComponent<PlatformObject>();
            }

            InfiniteObjectGenerator.instance.moveObjects(z);
        }
        #endregion
    }
}
