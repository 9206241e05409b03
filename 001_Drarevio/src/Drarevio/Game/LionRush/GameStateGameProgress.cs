/*
 * Shows the progress screen and asks it to refresh through a RefreshView message sent on the
 * Progress key. Leaving hides both the progress and play-menu panels.
 */
namespace Drarevio.Game.LionRush
{
    using System.Collections;

    public class GameStateGameProgress : GameStateBehaviourBase
	{
		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			StateAccessor.StateObject.IsOnetimeUpdate = true;
			UIPresentationDelegate.Show(Message.GameMessageKey.Progress);
			// The refresh is sent after Show, so the view is already active when it rebuilds.
			Library.Event.GameMessenger.SendMessage(Message.GameMessageHelper.GetMessageKey(Message.GameMessageKey.Progress), Message.GameMessageHelper.GetMessageContentKey(Message.GameMessageParameterKey.RefreshView));
			
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			UIPresentationDelegate.Hide(Message.GameMessageKey.Progress);
			UIPresentationDelegate.Hide(Message.GameMessageKey.PlayMenu);

			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime)
		{
			yield return null;
		}
	}
}
