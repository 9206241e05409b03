using Drarevio.Game.LionRush.Message;

namespace Drarevio.Library.Event {
	/// <summary>
	/// A game message listener interface.
	/// </summary>
	public interface IGameMessageListener {
		/// <summary>
		/// A single string names the message this listener subscribes to.
		/// </summary>
		string SubscribedMessage { get; }

		bool ProcessMessage(GameMessage message);
	}
}
