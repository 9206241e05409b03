/*
 * Plays a UIPlayTween forward or backward from game messages. The subscribed key comes from the
 * SubscribeMessageKey field; registration happens in Start and is removed in OnDestroy. Message
 * text is looked up in a delegator, so the text Show plays forward and Hide plays in reverse.
 */
using System;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Event;
using Drarevio.Library.Pattern;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
	public class UITweenPlayGroup : MonoBehaviour, IGameMessageListener
    {
		private UIPlayTween UIPlayer;
		
		private StateActionDelegatorString ActionDelegate;

		public GameMessageKey SubscribeMessageKey;
		
		#region IGameMessageListener
		
		string IGameMessageListener.SubscribedMessage { get { return SubscribeMessageKey.GetMessageKey(); } }
		
        bool IGameMessageListener.ProcessMessage(GameMessage message)
		{
			// The return value only reports whether the text names a GameMessageParameterKey; the
			// handlers' own results are ignored.
			bool exist = System.Enum.IsDefined(
			    typeof (GameMessageParameterKey),
			    message.Message);
			
			ActionDelegate.Execute(message.Message, null);
			return exist;
		}
		
		#endregion

		private bool OnShow( GameMessage parameter )
		{
			UIPlayer.Play( true );
			return true;
		}
		
		private bool OnHide( GameMessage parameter )
		{
			UIPlayer.Play( false );
			return true;
		}
		
		private void Start ()
		{
			UIPlayer = gameObject.GetComponent<UIPlayTween>();
			
			ActionDelegate = new StateActionDelegatorString(2);
			ActionDelegate.AddStateDelegate( GameMessageParameterKey.Show.Name(), this.OnShow);
			ActionDelegate.AddStateDelegate( GameMessageParameterKey.Hide.Name(), this.OnHide);
			
			GameMessenger.RegisterMessageClient( this );
		}
		
        private void OnDestroy()
		{
			GameMessenger.UnregisterMessageClient( this );
			ActionDelegate = null;
		}
		
	}
}
