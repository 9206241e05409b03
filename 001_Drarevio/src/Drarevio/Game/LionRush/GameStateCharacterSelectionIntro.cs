/*
 * Starts the intro sequence that character selection builds on. OnEnter plays the intro music,
 * activates the intro cutscene and sends it "start", and tweens the logo. It also records a
 * PlayedAsGuest analytics event when no user is signed in. Leaving and updating only yield.
 */
using System;
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.FrontEnd;
    using Drarevio.Library.Pattern;
    using System.Collections;
    using UnityEngine;
    using Analytics = AnalyticsManager.AnalyticsEventType;
    using Debug = Drarevio.Debug.DrarevioDebug;

    public class GameStateCharacterSelectionIntro : GameStateBehaviourBase
    {
        private CutsceneType CurrentCutscene                { get { return CutsceneType.Intro; }}
        private PlayMakerFSM IntroCutscene			        { get; set; }

		private readonly string CutSceneStartEventName		= "start";

		public override IEnumerator OnEnter (string state, float timeStamp)
		{
            AudioPlayerManager.BGMPlayer.Play(BGMType.Intro);

			IntroCutscene = CutSceneManager.Instance.ActivateCutscene(CurrentCutscene);
            // The cutscene is activated before the start event is sent, so the event reaches the
            // live FSM.
            CutSceneManager.Instance.SendEvent(CurrentCutscene, CutSceneStartEventName);
			
			Library.Event.GameMessenger.SendMessage(GameMessageKey.LogoDisplay.Name(), GameMessageParameterKey.Tween.Name());

		    // An analytics or connection failure is logged rather than thrown, so the enter
		    // coroutine still reaches its yield.
		    try
		    {
                bool isPlayingAsGuest = !ConnectionController.Instance.IsUserSignedIn;
                if (isPlayingAsGuest)
                {
                    AnalyticsManager.TrackPlayerEvent(Analytics.PlayedAsGuest, string.Empty, 0);
                }
		    }
		    catch (System.Exception exception)
		    {
                Debug.LogError(exception.Message);
		    }

		    yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
			yield return null;
		}
    }
}
