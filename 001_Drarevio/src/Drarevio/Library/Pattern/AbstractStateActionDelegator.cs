using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Drarevio.Library.Pattern
{
	//update 21/03/2016:
	//use to delegate callback to change state, hence Statemachine
	//1 state = 1 game action
	public abstract class AbstractStateActionDelegator<StateType, ParameterType> 
		where StateType : IComparable, IConvertible
		where ParameterType : class
	{
		//0 -> N is the states indexes
		public List<StateType> States;		
		
		//the action delegate for every state game object
		//a state must be same index with its actions
		public List<Func<ParameterType, bool>> ActionDelegates;
		
		public AbstractStateActionDelegator() : this(0){}
		/// <summary>
		/// States and ActionDelegates are parallel lists. Index i in one matches index i in the
		/// other, and every add or remove must touch both. delegateCount only sets the initial
		/// capacity.
		/// </summary>
		public AbstractStateActionDelegator(int delegateCount)
		{
			if(States == null)
				States = new List<StateType>(delegateCount);
			
			if(ActionDelegates == null)
				ActionDelegates = new List<Func<ParameterType, bool>> (delegateCount);
			
			DelegateType = typeof(Func<ParameterType, bool>);
		}

		//instead of the designer need to use a specific function to add the delegate
		//use reflection to wrap
		public int DelegateCount { get { return ActionDelegates.Count; } }
		public Type DelegateType { get; private set; }
		/// <summary>
		/// Finds an instance method by name, public or not. It must take one ParameterType and
		/// return bool. An overloaded name makes GetMethod throw an ambiguity error.
		/// </summary>
		public void AddStateDelegate(StateType state, object target, string methodName)
		{
			Type objType = target.GetType();
			
			MethodInfo methodInfo = objType.GetMethod(methodName, 
			                                          BindingFlags.Public | 
			                                          BindingFlags.NonPublic | 
			                                          BindingFlags.Instance);
			
			Func<ParameterType, bool> delegateMethod = Delegate.CreateDelegate(DelegateType, target, methodInfo) as Func<ParameterType, bool>;
			
			AddStateDelegate(state, delegateMethod);
		}
		
		public void AddStateDelegate(StateType state, Func<ParameterType, bool> delegateMethod)
		{
			States.Add(state);
			ActionDelegates.Add(delegateMethod);
		}
		/// <summary>
		/// Without delegateAll, only the first entry for the state is removed.
		/// </summary>
		public void RemoveActionDelegate(StateType state, bool delegateAll = false)
		{
			if(delegateAll)
			{
				RemoveActionDelegatesAll(state);
			}
			else
			{
				//find the index contains the state
				int indexPositionInsideStatesList = States.FindIndex(each=>each.Equals(state));
				
				//remove it!
				if(indexPositionInsideStatesList >= 0)
				{
					States.RemoveAt(indexPositionInsideStatesList);
					ActionDelegates.RemoveAt(indexPositionInsideStatesList);
				}
			}
		}
		private void RemoveActionDelegatesAll(StateType state)
		{
			while(States.Contains(state))
			{
				int indexPositionInsideStatesList = States.FindIndex(each=>each.Equals(state));
				States.RemoveAt(indexPositionInsideStatesList);
				ActionDelegates.RemoveAt(indexPositionInsideStatesList);
			}

		}
		
		/// <summary>
		/// Empties both lists, so states and delegates can be added again.
		/// </summary>
		public void RemoveAll()
		{
			//remove all states and their action delegates
			if(ActionDelegates != null)
			{
				ActionDelegates.Clear();
				States.Clear();
			}

		}
		
		public bool Execute(int delegateIndex, ParameterType parameter)
		{
			return ActionDelegates[delegateIndex](parameter);
		}
		
		/// <summary>
		/// Runs every delegate registered for the state in insertion order. &amp;&amp; stops
		/// calling them after the first false. No match returns true.
		/// </summary>
		public bool Execute(StateType state, ParameterType parameters = null)
		{
			//bool returns default = true
			bool exeResult = true;
			
			//iterate all the matching state actions
			int index = -1;
			while(true)
			{
				index = States.FindIndex(index + 1, each => each.Equals(state));
				
				//execute until find no other matching state's action
				if(index >= 0)
					exeResult =  exeResult && ActionDelegates[index](parameters);
				else
					break;
			}
			return exeResult;
		}
		
		/// <summary>
		/// parameters[i] goes to delegate i, so the list needs at least DelegateCount entries.
		/// Unlike Execute(state), &amp;= calls every delegate even after a false.
		/// </summary>
		public bool ExecuteAll(IList parameters)
		{
			if(parameters == null)
				return ExecuteAll((ParameterType)null);
			
			//bool returns default = true
			bool exeResult = true;
			
			for(int i = 0; i < ActionDelegates.Count; i++)
				exeResult &= ActionDelegates[i](parameters[i] as ParameterType);
			
			return exeResult;
		}
		
		public bool ExecuteAll(ParameterType parameter = null)
		{
			//bool returns default = true
			bool exeResult = true;
			
			//iterate all the states actions
			foreach(Func<ParameterType, bool> actionFunc in ActionDelegates)
				exeResult &= actionFunc(parameter);

			return exeResult;
		}
		
	}
	
	/// <summary>
	/// States keyed by string, with a GameMessage as the parameter.
	/// </summary>
	public class StateActionDelegatorString : AbstractStateActionDelegator<string, Library.Event.GameMessage>
	{
		public StateActionDelegatorString(int delegateCount):base(delegateCount)
		{}
	}
	
}
