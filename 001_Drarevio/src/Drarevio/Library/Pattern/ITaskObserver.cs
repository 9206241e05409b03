using Drarevio.Library.Event;

namespace Drarevio.Library.Pattern {
	/// <summary>
	/// The message defaults to null, so handlers must cope with receiving no message.
	/// </summary>
	public interface ITaskObserver {
		ITaskObserver Observer { get; }

		/// <summary>
		/// Callback triggers when a message is boradcast.
		/// </summary>
		/// <param name="subject">Subject.</param>
		/// <param name="message">Message.</param>
		void OnTaskUpdate(ITaskSubject subject, GameMessage message = null);
	}
}
