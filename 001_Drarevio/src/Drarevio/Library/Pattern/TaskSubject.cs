/*
 * Keeps a list of task observers, created on first registration, and passes a game message to all
 * of them or to one registered observer; the ITaskSubject members are explicit, so callers reach
 * them through Subject.
 */
using Drarevio.Library.Event;
using System.Collections.Generic;

namespace Drarevio.Library.Pattern
{
	public class TaskSubject : ITaskSubject
	{
		public List<ITaskObserver> ObserverList;
		
		#region ITaskSubject

		void ITaskSubject.StartObserve(ITaskObserver observer)
		{
			if(ObserverList == null)
				ObserverList = new List<ITaskObserver>();
			
			// No duplicate check, so an observer added twice is notified twice by NotifyAll.
			ObserverList.Add(observer);
		}
		
		void ITaskSubject.StopObserve (ITaskObserver observer)
		{
			if(ObserverList != null && ObserverList.Contains(observer))
			{
				ObserverList.Remove(observer);

			}
		}
		
		void ITaskSubject.NotifyAll(GameMessage message)
		{
			if(ObserverList == null)
				return;

			foreach(ITaskObserver each in ObserverList)
			{
				each.OnTaskUpdate(this, message);
			}

		}
		
		void ITaskSubject.NotifyObserver(ITaskObserver observer, GameMessage message)
		{
			if(ObserverList != null && ObserverList.Contains(observer))
			{
				observer.OnTaskUpdate(this, message);
			}
		}
		
		#endregion
		
		public ITaskSubject Subject	{ get { return this; } }
		
	}
}
