using System;

namespace Drarevio.Library.Event
{
	// An instance of IGameMessageListener is Client as Subscribing GameMessage.
	// Looks clunky but a client can utilize the GameMessageLoop, GameMessenger with single inheritance and less calling message-registering functions.

	public interface IGameMessageListener
	{
		string SubscribedMessage { get; }
		bool ProcessMessage(GameMessage message);
	}

	public class GameMessageListener : IGameMessageListener
	{
		string subscribeMessageKeyString;
		Func<GameMessage, bool> subscriber;

		/// <summary>
		/// The constructor registers the listener immediately; call Dispose to unregister it.
		/// </summary>
		public GameMessageListener(string message, Func<GameMessage, bool> callbackFunction)
		{
			subscribeMessageKeyString = message;
			subscriber = callbackFunction;
			GameMessenger.RegisterMessageClient(this);
		}
	
		string IGameMessageListener.SubscribedMessage
		{
			get { return subscribeMessageKeyString; }
		}
	
		#region IGameMessageListener implementation
		
		/// <summary>
		/// Having no callback counts as processed, so the message still goes back to the pool.
		/// </summary>
		bool IGameMessageListener.ProcessMessage(GameMessage message)
		{
			bool messageProcessed = true;
			if (subscriber != null)
			{
				messageProcessed = subscriber(message);
			}
			return messageProcessed;
		}
		#endregion
		
		/// <summary>
		/// The callback is cleared first, so any message dispatched afterwards is treated as
		/// processed without calling it.
		/// </summary>
		public void Dispose()
		{
			subscriber = null;
			GameMessenger.UnregisterMessageClient(this);
		}
	}
}
