/*
 * Runs a single message loop. Initialize must be called before any other member because it creates
 * the queue and the subscriber table, and it stores the MonoBehaviour that runs the coroutine.
 * EnableLoop starts ProcessMessage, which takes one queued message per frame and passes it to
 * DispatchMessage. DispatchMessage sends the message to its Receiver, or else to the delegate
 * stored under its ID, and a true result returns the message to GameMessagePool. DisableLoop only
 * asks the loop to stop, and the loop ends once the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Drarevio.Debug;
using Drarevio.Library.Pattern;

// Simple coroutine to dequeue a message which is enqueued to the queue and to distribute the message to the subscribed registered receivers. 
// Singleton
namespace Drarevio.Library.Event
{
	public class GameMessageLoop : SingletonGeneric<GameMessageLoop>
	{
		/// <summary>
		/// Subscribers for one ID are combined into a multicast delegate, and invoking it returns
		/// only the last subscriber's result.
		/// </summary>
		private delegate bool DelegateProcessMessage(GameMessage msg);

		Queue<GameMessage> _messageQ = null;
		bool ReservedStop { get; set; }
		Dictionary<string, GameMessageLoop.DelegateProcessMessage> MessageSubscriber { get; set; }
		MonoBehaviour CoroutineRunner { get; set; }

		public bool IsEnabled { get; private set; }

		public void AddSubscriber(string messageId, IGameMessageListener subscriber)
		{
			// A null or empty ID registers nothing.
			if (string.IsNullOrEmpty(messageId)) { return; }

			string key = messageId;

			try
			{
				// The += reads the indexer first, so a new ID throws KeyNotFoundException, and the
				// catch block creates the entry.
				MessageSubscriber[key] += subscriber.ProcessMessage;


			}
			catch (KeyNotFoundException)
			{
				// A null entry combined with += yields a delegate holding just this subscriber.
				MessageSubscriber.Add(key, null);
				
				MessageSubscriber[key] += subscriber.ProcessMessage;
				
			}
		}

		public void AddSubscriber(IGameMessageListener subscriber)
		{
			AddSubscriber(subscriber.SubscribedMessage, subscriber);
		}

		public bool RemoveSubscriber(string messageId, IGameMessageListener subscriber)
		{
			bool subscribeRemoved = false;

			string messageKey = messageId;
			GameMessageLoop.DelegateProcessMessage subscriberCallback;
			
			if (MessageSubscriber.TryGetValue(messageKey, out subscriberCallback) == true)
			{
				// An ID whose subscribers have all been removed holds null, and the method returns
				// false for it.
				if (subscriberCallback == null)
					return subscribeRemoved;

				try
				{
					// This returns true whenever the ID holds a non-null delegate, whether or not
					// this subscriber was part of it.
					subscriberCallback -= subscriber.ProcessMessage;
					MessageSubscriber[messageKey] = subscriberCallback;
					subscribeRemoved = true;
				}
				catch (System.Exception e)
				{
					DrarevioDebug.LogError (e.Message);
					subscribeRemoved = false;
				}
			}

			return subscribeRemoved;
		}

		public bool RemoveSubscriber(IGameMessageListener subscriber)
		{
			return RemoveSubscriber(subscriber.SubscribedMessage, subscriber);
		}

		IEnumerator ProcessMessage()
		{
			while (true)
			{
				if(!IsEnabled)
				{
					yield return new WaitForFixedUpdate();
					continue;
				}

				// A stop request is honoured only after the queue has been drained, so messages
				// already enqueued are still dispatched.
				if (_messageQ.Count == 0)
				{
					if (ReservedStop)
					{
						break;
					}
					
					yield return new WaitForFixedUpdate();
					continue;
				}
			
				DispatchMessage(_messageQ.Dequeue());
				
				// Yielding after each dispatch limits the loop to one message per frame.
				yield return null;

			}

			IsEnabled = false;
		}

		public void EnqueueGameMessage(GameMessage message)
		{
			if (message == null) { return; }

			_messageQ.Enqueue(message);
		}
				
		public void DispatchMessage(GameMessage message)
		{
			bool processCompleted = false;
			
			if (message.Receiver != null)
			{
				processCompleted = message.Receiver.ProcessMessage(message);
			}
			else
			{
				DelegateProcessMessage subscribers;
				// A message with no Receiver and no subscribers for its ID is not returned to the
				// pool.
				if (MessageSubscriber.TryGetValue(message.ID, out subscribers) == true)
				{
					if (subscribers != null)
					{
						processCompleted = subscribers(message);
					}
				}
			}
			
			// Once the message process is done, just push the message back to the pool
			if (processCompleted)
			{
				SingletonGeneric<GameMessagePool>.Instance.PushbackIdle(message);
			}

		}

		public void EnableLoop()
		{
			ReservedStop = false;
			IsEnabled = true;
			// Each call starts another coroutine on CoroutineRunner.
			CoroutineRunner.StartCoroutine (ProcessMessage());
		}

		public void DisableLoop()
		{
			ReservedStop = true;
		}

		public void Initialize (MonoBehaviour coroutineRunner)
		{
			_messageQ = new Queue<GameMessage>();
			MessageSubscriber = new Dictionary<string, DelegateProcessMessage>();
			CoroutineRunner = coroutineRunner;

		}

		public void Deinitialize()
		{
			CoroutineRunner = null;
			
			if (MessageSubscriber != null)
			{
				MessageSubscriber.Clear();
				MessageSubscriber = null;
			}
		}

		public void StopMessageLoop()
		{
			DisableLoop();
		}
	}
}
