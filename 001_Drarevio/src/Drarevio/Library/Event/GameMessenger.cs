using System;
using UnityEngine;

using Drarevio.Debug;
using Drarevio.Library.Pattern;

namespace Drarevio.Library.Event
{
	// The class for representing various GameMessage instances and basic methods to handle them
	public static class GameMessenger
	{
		public static void Initialize(GameMessageLoop instance)
		{
		}

		// Do nothing
		public static void Deinitialize()
		{
		}

		// for sending message by string - simple one
		public static void SendMessage(string messageKey, string messageContent = null, IGameMessageListener receiver = null)
		{
			GameMessage message;
			
			// Get from pool
			if (GameMessagePool.Instance.PopMessage(messageKey, out message) == true)
			{
				message.Message = messageContent;
				// if any receiver
				if (receiver != null)
				{
					message.Receiver = receiver;
				}
				// the follow-up process will be handled by SendMessage(GameMessage message).
			}
			
			// When popping fails, message stays null and the null check in the overload logs it.
			SendMessage(message);
		}
		
		// for sending message by GameMessage class instance
		// we cannot make an instance of IGameMessageListener directly, or which will be inherited from Drarevio.Library.Event.GameMessageListener, or other Listener-like Class.
		public static void SendMessage(GameMessage message)
		{
			if (message == null)
			{
				DrarevioDebug.LogError("Trying to send null message");
				return;
			}
			GameMessageLoop.Instance.EnqueueGameMessage(message);
		}

		/// <summary>
		/// Failures are logged rather than thrown, so a listener constructor never fails on
		/// registration.
		/// </summary>
		public static void RegisterMessageClient(IGameMessageListener subscriber)
		{
			try
			{
				GameMessageLoop.Instance.AddSubscriber(subscriber);
			}
			catch (Exception e)
			{
				DrarevioDebug.LogError("Failed to add a message subscriber", e.Message);
			}
		}

		public static void UnregisterMessageClient(IGameMessageListener subscriber)
		{
			GameMessageLoop.Instance.RemoveSubscriber(subscriber);
		}
	}
}
