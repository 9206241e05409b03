using Drarevio.Library.Event;

namespace Drarevio.Library.Pattern {
	/// <summary>
	/// Both notify methods default the message to null, so observers receive null when the sender
	/// gives none. Unsubscribe through StopObserve.
	/// </summary>
	public interface ITaskSubject {
		ITaskSubject Subject { get; }

		/// <summary>
		/// Subscribes an observer to this subject.
		/// </summary>
		/// <param name="observer">Observer.</param>
		void StartObserve(ITaskObserver observer);
		
		/// <summary>
		/// Unsubscribes an observer to this subject.
		/// </summary>
		/// <param name="observer">Observer.</param>
		void StopObserve(ITaskObserver observer);

		/// <summary>
		/// Broadcast a message.
		/// </summary>
		/// <param name="message">Message.</param>
		void NotifyAll(GameMessage message = null);

		/// <summary>
		/// Broadcast a message to a single observer.
		/// </summary>
		/// <param name="observer">Observer.</param>
		/// <param name="message">Message.</param>
		void NotifyObserver(ITaskObserver observer, GameMessage message = null);
	}
}
