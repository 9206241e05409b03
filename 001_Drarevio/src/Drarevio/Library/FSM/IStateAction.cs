using UnityEngine;
using System.Collections;

namespace Drarevio.Library.FSM {
	/// <summary>
	/// Interfaces state behavior.
	/// </summary>
	public interface IStateAction {
		/// <summary>
		/// True when only update once is needed such as when there's no loop needs.
		/// </summary>
		bool IsOnetimeUpdate { get; }

		/// <summary>
		/// Update this state.
		/// </summary>
		IEnumerator UpdateState();

		/// <summary>
		/// Triggers when this state is entered.
		/// </summary>
		IEnumerator EnterState();

		/// <summary>
		/// Triggers when this state is leaved.
		/// </summary>
		IEnumerator LeaveState();
	}
}
