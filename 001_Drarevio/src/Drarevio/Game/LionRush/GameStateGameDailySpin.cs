/*
 * Shows the daily-spin panel and settles the points a spin costs through the server cache. Each
 * update also offers a sign-in suggestion. A message listener bound to SpunDailySpin calls
 * OnSpunTheWheel. That method charges the points as negative world progress, and the wheel's sync
 * component is told once payment is handled.
 */
using System;
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.Event;
    using System.Collections;
    using UnityEngine;

    public class GameStateGameDailySpin : GameStateBehaviourBase, ISignInSuggestionCallback
	{
        /// <summary>
        /// Accepting the sign-in suggestion fires AttemptLogin; declining does nothing.
        /// </summary>
        void ISignInSuggestionCallback.OnAnswered(bool accept)
        {
            if (accept)
            {
                GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.AttemptLogin);
            }
        }

		private bool IsSignedIn;

		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			StateAccessor.StateObject.IsOnetimeUpdate = true;
			// The listener is created once and kept across entries, so re-entering does not
			// register a second one.
			if (SpinListener == null)
			{
				SpinListener = new GameMessageListener(GameMessageKey.SpunDailySpin.Name(), OnSpunTheWheel );
			}
			UIPresentationDelegate.Show(GameMessageKey.DailySpin);
			
			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			UIPresentationDelegate.Hide(GameMessageKey.DailySpin);
			UIPresentationDelegate.Hide(GameMessageKey.PlayMenu);

			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
            // Runs on each update pass, passing this state's id to the suggestion helper.
            SignInSuggestionAssistant.TrySuggestion(gameObject, GameMessageKey.SuggestSignIn, GameStateID.Name());

			yield return null;
		}

        GameMessageListener SpinListener;

        /// <summary>
        /// The message text holds the points and the sender is the wheel object; a non-numeric text
        /// makes int.Parse throw. For a message of "50", -50 is passed to TrySetWorldProgress with
        /// the wheel's OnPayed as the callback.
        /// </summary>
        bool OnSpunTheWheel(GameMessage message)
        {
            int points = int.Parse(message.Message);
            GameObject wheel = (GameObject) message.Sender;
            ISyncSpinData syncer = (ISyncSpinData)wheel.GetComponent(typeof(ISyncSpinData));

            bool result = GamePersistent.GetServerCacheInterface.TrySetWorldProgress(-points, syncer.OnPayed);

            // When the server cache refuses the change, the wheel is still released by calling
            // OnPayed(true) directly.
            if(!result)
            {
                syncer.OnPayed(true);
            }

            return true;
        }
	}
}
