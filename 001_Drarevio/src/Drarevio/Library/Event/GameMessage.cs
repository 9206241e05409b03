using System;
using System.Collections.Generic;

using Drarevio.Debug;

//
// Wrapper class as a container of information (object with minimum depth)
// Unities are exchanged among UI, system and input components by messages implemented by GameMessage.
// Note : Keep the depth of information objects as small as possible.
//
namespace Drarevio.Library.Event
{
	public class GameMessage
	{
		public string ID { get; set; }
		public string Message { get; set; }
		public IGameMessageListener Receiver;			// used by only directed messages
		public object Sender;						// the sender object, sometime UI controls have to sent a message without information of it.
		public float Timestamp { get; set; }

		// Extra data for the specific purpose.
		private Dictionary<string, object> MessageExtra { get; set; }

		/// <summary>
		/// Receiver and Timestamp are not set here; pooled messages get their Timestamp in Clear.
		/// </summary>
		public GameMessage(string messageId, string messageContent = null, object sender = null)
		{
			ID = messageId;
			Message = messageContent;
			Sender = sender;
		}

		/// <summary>
		/// Each key may be added once per message; a duplicate key throws ArgumentException rather
		/// than overwriting.
		/// </summary>
		public void AddData(string key, object data)
		{
			if (MessageExtra == null)
			{
				MessageExtra = new Dictionary<string, object>();
			}
			
			if (MessageExtra.ContainsKey(key))
			{
				throw new ArgumentException(string.Format("{0} is already exists", key));
			}
				
			MessageExtra.Add(key, data);
		}
		
		/// <summary>
		/// Returns false with data null when no extra data was ever added, because MessageExtra is
		/// still null.
		/// </summary>
		public bool TryGetData(string key, out object data)
		{
			bool getSucceed = false;
			try
			{
				getSucceed = MessageExtra.TryGetValue(key, out data);
			}
			catch (KeyNotFoundException)
			{
				data = null;
			}
			catch (NullReferenceException)
			{
				data = null;
			}
			catch (Exception e)
			{
				DrarevioDebug.LogError("Unknown error", e.StackTrace);
				data = null;
			}

			return getSucceed;
		}

		/// <summary>
		/// Sender is not reset here, so a reused pooled message keeps its previous sender until
		/// overwritten.
		/// </summary>
		public void Clear()
		{
			ID = string.Empty;
			Message = null;
			Receiver = null;
			if (MessageExtra != null)
			{
				MessageExtra.Clear();
				MessageExtra = null;
			}
			
			// The timestamp records when the message was returned to the pool, not when it was
			// sent.
			Timestamp = UnityEngine.Time.realtimeSinceStartup;
		}
	}
}
