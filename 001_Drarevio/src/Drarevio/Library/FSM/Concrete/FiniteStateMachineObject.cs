/*
 * Builds a generic finite state machine over FiniteStateObject states. It can start empty, from a
 * single state, or from a list whose states are added in order before the parameterless Initialize
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Drarevio.Library.FSM.Concrete
{
	
	//Define state machine with generic components in default concrete namespace
	public sealed class FiniteStateMachineObject : Generic.FiniteStateMachine<FiniteStateObject, string, string>
	{
		public FiniteStateMachineObject()
		{
		}

		public FiniteStateMachineObject(FiniteStateObject initialState) : this()
		{
			Initialize(initialState);
		}
	
		public FiniteStateMachineObject(List<FiniteStateObject> stateList) : this()
		{
			if (stateList != null)
			{
				Initialize(stateList);
			}
			else
			{
				// A null list fails at construction rather than leaving an empty machine.
				throw new NullReferenceException("No state list available");
			}
		}
		
		void Initialize(IEnumerable<FiniteStateObject> stateList)
		{
			// Only the first state gets true as AddState's second argument, and an empty list
			// still reaches Initialize().
			bool setInitialStateOnly = true;
			foreach (FiniteStateObject state in stateList)
			{
				AddState(state, setInitialStateOnly);
				setInitialStateOnly = false;
			}
			
			Initialize();
		}

	}
}
