/*
 * Runs the character picker on top of the intro cutscene. OnEnter activates the cutscene and binds
 * the scroll buttons to the cutscene's next and previous events, but only for events the cutscene
 * has. It then fades the camera out, shows the selection UI and adds a swipe component. The
 * cutscene's ActiveCharacterIndex FSM variable is the source of truth for which character is
 * shown. OnLeave removes the swipe component, the button handlers and the UI.
 */
using System;
namespace Drarevio.Game.LionRush
{
    using HutongGames.PlayMaker;
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.Pattern;
    using System.Collections;
    using UnityEngine;
    using Debug = Drarevio.Debug.DrarevioDebug;

    public class GameStateCharacterSelection : GameStateBehaviourBase
	{
		/// <summary>
		/// Event names looked up in the cutscene FSM; a button is wired only if its event exists.
		/// </summary>
		private const string SwitchEventNameNext		= "nextCharacter";
		private const string SwitchEventNamePrevious	= "previousCharacter";
		/// <summary>
		/// Name of the cutscene FSM int that holds the selected character.
		/// </summary>
		private const string FsmVariableCharacterIndex	= "ActiveCharacterIndex";

		public UIButton ScrollRight;
		public UIButton ScrollLeft;

		private int ActiveCharacterIndex;

		public PlayMakerFSM CutsceneInstance { get; private set; }
		private FsmEvent NextCharacter { get; set; }
		private FsmEvent PreviousCharacter { get; set; }

		/// <summary>
		/// Always the intro cutscene, so selection shares the FSM the intro state starts.
		/// </summary>
		public CutsceneType CurrentCutscene { get { return CutsceneType.Intro; } }

        SwipeController swipeController;

        public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			// Waits half a second before the camera and generator are turned off and the cutscene
			// is activated.
			yield return new WaitForSeconds(0.5f);
			CameraController.instance.SetActive(false);
			InfiniteObjectGenerator.instance.gameObject.SetActive(false);

			CutsceneInstance = CutSceneManager.Instance.ActivateCutscene(CurrentCutscene);

			FsmEvent switchNextEvent;
			if (CutSceneManager.Instance.HasEvent(CurrentCutscene, SwitchEventNameNext, out switchNextEvent))
			{
				NextCharacter = switchNextEvent;
				ScrollRight.onClick.Add(new EventDelegate(OnRightScroll));
			}

			FsmEvent switchPreviousEvent;
			if (CutSceneManager.Instance.HasEvent(CurrentCutscene, SwitchEventNamePrevious, out switchPreviousEvent))
			{
				PreviousCharacter = switchPreviousEvent;
				ScrollLeft.onClick.Add(new EventDelegate(OnLeftScroll));
			}

			// Sends the fade-out event to the separate fade-camera cutscene, using the constant
			// that the game-over state defines.
			CutSceneManager.Instance.GetCutscene(CutsceneType.FadeCamera).SendEvent(GameStateGameOver.FadeCameraEventFadeOut);
			UIPresentationDelegate.Show(GameMessageKey.CharacterSelection);

			// Caches the FSM's current index; RefreshScrollButton re-reads it each time.
			ActiveCharacterIndex = CutsceneInstance.FsmVariables.GetFsmInt(FsmVariableCharacterIndex).Value;
			Library.Event.GameMessenger.SendMessage(GameMessageKey.LogoDisplay.Name(), GameMessageParameterKey.Show.Name());

            // A new SwipeController is added on each entry and destroyed in OnLeave, so entries do
            // not stack components.
            swipeController = gameObject.AddComponent<SwipeController>();
            
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
            if(swipeController != null)
            {
                Destroy(swipeController);
            }

			Library.Event.GameMessenger.SendMessage(GameMessageKey.LogoDisplay.Name(), GameMessageParameterKey.Hide.Name());

			ScrollLeft.onClick.Remove(new EventDelegate(OnLeftScroll));
			ScrollRight.onClick.Remove(new EventDelegate(OnRightScroll));

			UIPresentationDelegate.Hide(GameMessageKey.CharacterSelection);

			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
			yield return null;
		}

		/// <summary>
		/// Sets the buttons from the FSM index and the character count. With 3 characters, index 0
		/// disables the right button and enables the left one, and index 2 disables the left button
		/// and enables the right one.
		/// </summary>
		public void RefreshScrollButton()
		{
			ActiveCharacterIndex = CutsceneInstance.FsmVariables.GetFsmInt(FsmVariableCharacterIndex).Value;

			if(ActiveCharacterIndex <= 0)
			{
				ToggleScrollButton(false, ScrollRight);
			}
			else
			{
				ToggleScrollButton(true, ScrollRight);
			}
			
            if(ActiveCharacterIndex >= DataManager.instance.getCharacterCount() - 1)
			{
				ToggleScrollButton(false, ScrollLeft);
			}
			else
			{
				ToggleScrollButton(true, ScrollLeft);
			}
		}

        /// <summary>
        /// Drives the cutscene FSM with the stored previous-character event; the FSM itself changes
        /// the index.
        /// </summary>
        public void OnLeftScroll()
        { 
            // PreviousCharacter is set in OnEnter only when the cutscene has the event, and only
            // then is this handler added to the button.
            CutsceneInstance.SendEvent(PreviousCharacter.Name);
        }

        public void OnRightScroll()
        {
            CutsceneInstance.SendEvent(NextCharacter.Name);
        }

        void ToggleScrollButton(bool toggleOn, UIButton scrollButton)
		{
			scrollButton.state = toggleOn ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
		}
	}
}
