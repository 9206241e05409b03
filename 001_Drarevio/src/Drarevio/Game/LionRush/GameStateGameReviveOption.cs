/*
 * Pauses the run while the revive choice is shown. Only leaving through Revive resumes it; other
 * exits leave the game paused.
 */
using System;
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using System.Collections;

    public class GameStateGameReviveOption : GameStateBehaviourBase
	{
		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			GameManager.instance.pauseGame(true);

			UIPresentationDelegate.Show(GameMessageKey.ReviveOption);
			
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			UIPresentationDelegate.Hide(GameMessageKey.ReviveOption);

			if(GameRoot.GameFSM.CurrentTransitionID.Equals(GameTransitionEvent.Revive.Name()))
			{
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
