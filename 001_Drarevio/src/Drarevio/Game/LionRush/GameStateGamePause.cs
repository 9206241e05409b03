/*
 * Pauses gameplay behind the pause menu: entering hides the HUD, shows the menu, and pauses the
 * game and any shown tutorial. Only a ContinueGame exit resumes play.
 */
using System;
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using System.Collections;
    using UnityEngine;

    public class GameStateGamePause : GameStateBehaviourBase
	{
		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			UIPresentationDelegate.Hide(GameMessageKey.GameHUDDisplay);
			UIPresentationDelegate.Show(GameMessageKey.PauseGame);
			
			GameManager.instance.pauseGame(true);
			if(GameManager.instance.showTutorial)
			{
				GUIManager.instance.pauseTutorial(true);  
			}
			
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			UIPresentationDelegate.Hide(GameMessageKey.PauseGame);

			// Any other exit leaves the game and tutorial paused for the next state to handle.
			if(GameRoot.GameFSM.CurrentTransitionID.Equals(GameTransitionEvent.ContinueGame.Name()))
			{
				if(GameManager.instance.showTutorial)
				{
					GUIManager.instance.pauseTutorial(false);   
				}
				GameManager.instance.pauseGame(false);
			}

			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
			yield return null;
		}
	}
}
