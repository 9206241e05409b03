/*
 * Recycles GameMessage objects by their position in MessagePool. CreateMessagePool builds
 * DEFAULT_POOL_SIZE empty messages and puts their indices in the IDLE queue. PopMessage moves an
 * index from IDLE to INUSE and grows the pool by one when IDLE is empty. PushbackIdle moves the
 * index back and clears the message. The list is only appended to, so indices stay valid.
 */
using System;
using System.Collections.Generic;

using Drarevio.Debug;

namespace Drarevio.Library.Event
{
	public class GameMessagePool : Drarevio.Library.Pattern.SingletonGeneric<GameMessagePool>
	{
		protected enum PoolStatus { IDLE, INUSE }

		/// <summary>
		/// This is both the starting message count and the initial capacity of each queue.
		/// </summary>
		protected readonly int DEFAULT_POOL_SIZE = 30;
	    protected List<GameMessage> MessagePool { get; set; }
		protected Dictionary<PoolStatus, Queue<int>> MessageStatus { get; set; }

		public void CreateMessagePool()
		{
			MessageStatus = new Dictionary<PoolStatus, Queue<int>>();
			MessageStatus.Add(PoolStatus.IDLE, new Queue<int>(DEFAULT_POOL_SIZE));
			MessageStatus.Add(PoolStatus.INUSE, new Queue<int>(DEFAULT_POOL_SIZE));

			MessagePool = new List<GameMessage>(DEFAULT_POOL_SIZE);
			for (int i = 0; i < DEFAULT_POOL_SIZE; i++)
			{
				MessagePool.Add(GetNewIdleMessage(string.Empty));
				MessageStatus[PoolStatus.IDLE].Enqueue(i);
			}			
		}

		private GameMessage GetNewIdleMessage(string messageId)
		{
			return new GameMessage(messageId);
		}

		public void DestroyMessagePool()
		{
			foreach (PoolStatus poolStatus in Enum.GetValues(typeof(PoolStatus)))
			{
				MessageStatus[poolStatus].Clear();
				MessageStatus[poolStatus] = null;
			}

			MessageStatus.Clear();
			MessageStatus = null;

			MessagePool.Clear();
			MessagePool = null;
		}

		public bool PopMessage (string messageId, out GameMessage message)
		{
			bool messagePopCompleted = false;

			try
			{
				// Peek on an empty IDLE queue throws InvalidOperationException, which leads to
				// IncreasePool.
				int idx = MessageStatus [PoolStatus.IDLE].Peek ();
				message = MessagePool [idx];
				// Only ID is set here; the other fields keep whatever Clear left.
				message.ID = messageId;
				
				// The index leaves IDLE only after the message has been fetched and labelled.
				MessageStatus[PoolStatus.IDLE].Dequeue();
				MessageStatus[PoolStatus.INUSE].Enqueue(idx);	
				
				messagePopCompleted = true;
			}
			catch (ArgumentOutOfRangeException)
			{
				// pop failed -> so increase the pool size
				messagePopCompleted = IncreasePool (messageId, out message);
			}
			catch (InvalidOperationException)
			{
				messagePopCompleted = IncreasePool (messageId, out message);
			}
						
			return messagePopCompleted;
		}

		private bool IncreasePool(string messageId, out GameMessage message)
		{
			// The new message is appended at index Count. With 30 messages all in use, index 30 is
			// added, and the recursive PopMessage then takes it from IDLE.
			int additionalMessageIndex = MessagePool.Count;
			MessagePool.Insert(additionalMessageIndex, GetNewIdleMessage(messageId));
			MessageStatus[PoolStatus.IDLE].Enqueue(additionalMessageIndex);
			
			return PopMessage (messageId, out message);
		}
		
		/// <summary>
		/// Frees the index of usedMessage, so a message that a listener kept stays in use.
		/// </summary>
		public bool PushbackIdle(GameMessage usedMessage)
		{
			bool messagePushBackCompleted = false;
			
			try
			{
				// IndexOf matches by reference because GameMessage does not override Equals. A
				// message not from the pool gives -1, so Remove fails and the method returns
				// false.
				int idx = MessagePool.IndexOf(usedMessage);
				// A Queue cannot drop an item from the middle, so INUSE is copied to a list, the
				// index is removed, and the queue is rebuilt in the same order.
				List<int> inUse = new List<int>(MessageStatus[PoolStatus.INUSE]);
				if (!inUse.Remove(idx)) return false;
				MessageStatus[PoolStatus.INUSE] = new Queue<int>(inUse);
				MessageStatus[PoolStatus.IDLE].Enqueue(idx);
				// Clear resets the message's fields and stamps Timestamp with the current real
				// time.
				usedMessage.Clear();
				usedMessage = null;
				
				messagePushBackCompleted = true;
			}
			catch (Exception)
			{
			}

			return messagePushBackCompleted;
		}

		/// <summary>
		/// Calls to this method are compiled only when UNITY_EDITOR or DEBUG is defined.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		[System.Diagnostics.Conditional("DEBUG")]
		public void ShowMessagePoolSpec()
		{
			int count = 0;

			for (count = 0; count < MessagePool.Count; count++)
			{
				GameMessage msg = MessagePool[count];
			}

			for (count = 0; count < MessageStatus[PoolStatus.IDLE].Count ; count++)
			{
			}

			for (count = 0; count < MessageStatus[PoolStatus.INUSE].Count ; count++)
			{
			}
		}

	}
}
