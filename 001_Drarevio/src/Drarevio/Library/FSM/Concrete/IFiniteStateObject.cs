using UnityEngine;
using System.Collections;

namespace Drarevio.Library.FSM.Concrete {
	/// <summary>
	/// Interface of finite state object.
	/// </summary>
	public interface IFiniteStateObject {
		/// <summary>
		/// Gets or sets the state object.
		/// </summary>
		/// <value>The state object.</value>
		FiniteStateObject StateObject { get; set; }

		/// <summary>
		/// Gets the mono instance.
		/// </summary>
		/// <value>The mono instance.</value>
		MonoBehaviour MonoInstance { get; }

		/// <summary>
		/// Gets the state ID.
		/// </summary>
		/// <value>The state ID.</value>
		string StateID { get; }

		/// <summary>
		/// Raises the enter event.
		/// </summary>
		/// <param name="stateID">State ID.</param>
		/// <param name="timeStamp">Time stamp.</param>
		IEnumerator OnEnter(string stateID, float timeStamp);

		/// <summary>
		/// Raises the leave event.
		/// </summary>
		/// <param name="stateID">State ID.</param>
		/// <param name="timeStamp">Time stamp.</param>
		IEnumerator OnLeave(string stateID, float timeStamp);
		
		/// <summary>
		/// Raises the update event.
		/// </summary>
		/// <param name="stateID">State ID.</param>
		/// <param name="deltaTime">Delta time.</param>
		/// <param name="elapsedTime">Elapsed time.</param>
		IEnumerator OnUpdate(string stateID, float deltaTime, float elapsedTime);
	}
}
