/*
 * Plays the end-of-run fade and returns to the menu flow. OnEnter sends fade_in to the fade-camera
 * cutscene and waits 0.2 seconds. OnUpdate restarts the game and fires Quit. OnLeave hides the
 * GUI, plays the intro music and disables the object generator. The fade event names are public so
 * other states can drive the same cutscene.
 */
namespace Drarevio.Game.LionRush
{
    using Drarevio.Library.Pattern;
    using System.Collections;
    using UnityEngine;

    public class GameStateGameOver : GameStateBehaviourBase
	{
		public const string FadeCameraEventFadeIn 	= "fade_in";
		public const string FadeCameraEventFadeOut 	= "fade_out";

		private PlayMakerFSM FadeCamera;

		public override IEnumerator OnEnter(string state, float timeStamp)
		{
			StateAccessor.StateObject.IsOnetimeUpdate = true;
			FadeCamera = CutSceneManager.Instance.GetCutscene(CutsceneType.FadeCamera);
			FadeCamera.SendEvent(FadeCameraEventFadeIn);

			// The enter coroutine waits 0.2 seconds after the fade-in event.
			yield return new WaitForSeconds(0.2f);
		}

		public override IEnumerator OnLeave(string state, float timeStamp)
		{
			GUIManager.instance.Toggle(false);
			AudioPlayerManager.BGMPlayer.Play(BGMType.Intro);
			InfiniteObjectGenerator.instance.gameObject.SetActive(false);

			yield return null;
		}

		public override IEnumerator OnUpdate( string state, float deltaTime, float elapsedTime)
		{
            // Restarts with false, then leaves through Quit in the same pass.
            GameManager.instance.restartGame(false);
            Message.GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.Quit);
			yield return null;
		}
	}
}
