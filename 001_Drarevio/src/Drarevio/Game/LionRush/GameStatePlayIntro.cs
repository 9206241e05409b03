/*
 * Drives the intro state. On entry it marks the state for a single update and activates the
 * infinite object generator. It then waits for the intro cutscene to reach its "Set Max" or "Set
 * Leena" state before sending it "start". On leave it sets the current section to MagicForest,
 * tracks that screen and deactivates the intro cutscene. Characters are then spawned between
 * end-of-frame waits.
 */
using System.Collections;
using UnityEngine;
using Drarevio.Library.Pattern;

namespace Drarevio.Game.LionRush
{

    public class GameStatePlayIntro : GameStateBehaviourBase
    {
        #region Attributes and Properties

        #endregion

        #region Framework
        #endregion

        #region Virtual
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            StateAccessor.StateObject.IsOnetimeUpdate = true;
            InfiniteObjectGenerator.instance.gameObject.SetActive(true);

            yield return StartCoroutine(StartIntro());
        }
        public override IEnumerator OnLeave(string state, float timeStamp)
        {
            GamePersistent.GetCacheInterface.CurrentStats.CurrentSection = Sections.MagicForest;
            AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.MagicForest);

            DeactivateCutscene();

            yield return new WaitForEndOfFrame();
            yield return StartCoroutine(ActivateInfiniteRunnerObjects());
            
            yield return null;
        }

        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            yield return null;
        }

        #endregion

        #region Library

        IEnumerator StartIntro()
        {
            PlayMakerFSM intro = CutSceneManager.Instance.GetCutscene(CutsceneType.Intro);
            while (true)
            {
                // The loop ends only when the cutscene's active state is one of these two names,
                // checked once per fixed step.
                if (intro.ActiveStateName.Equals("Set Max") || intro.ActiveStateName.Equals("Set Leena"))
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
            intro.SendEvent("start");
        }

        IEnumerator ActivateInfiniteRunnerObjects()
        {
            // Character spawning happens a frame end after the cutscene was deactivated in
            // OnLeave, and another frame end follows before OnLeave completes.
            yield return new WaitForEndOfFrame();
            GameManager.instance.SpawnCharacters();
            yield return new WaitForEndOfFrame();
        }

        void DeactivateCutscene()
        {
            CutSceneManager.Instance.DeactivateCutscene(CutsceneType.Intro);
        }
        #endregion
    }
}
