/*
 * Tracks a set of initializer tasks and runs a single callback when the last one reports
 * completion. StartMonitor adds a task and subscribes to its completion event.
 * TaskCompleteListener removes the finished task and unsubscribes. When the list empties, it drops
 * the list to null and invokes OnCompleted, so a later StartMonitor starts a fresh list.
 */
using System;
using System.Collections.Generic;
using Drarevio.Library.Initializer;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public class GameInitializer
    {
        #region Inspector State
        public List<IInitializerTaskComplete> TaskList;
        public Action OnCompleted;
        #endregion

        #region Constructors
        public GameInitializer()
        {
            OnCompleted = null;
        }

        public GameInitializer(Action callback)
        {
            OnCompleted = callback;
        }
        #endregion

        #region Library Methods
        //monitor a task until it reports completion
        public void StartMonitor(IInitializerTaskComplete initializer)
        {
            //to ensure that this routine's pointer is valid
            TaskList = TaskList ?? new List<IInitializerTaskComplete>();

            //listen for the completion, the listener is released when done
            TaskList.Add(initializer);
            initializer.OnCompleteCallback += TaskCompleteListener;
        }

        public void TaskCompleteListener(IInitializerTaskComplete initializer, bool success)
        {
            // Reports from unmonitored tasks, repeated reports, and reports arriving after the
            // list was released are all ignored. The success flag is never read, so a failed task
            // counts as finished.
            if (TaskList == null || TaskList.Contains(initializer) == false)
            {
                return;
            }

            TaskList.Remove(initializer);
            initializer.OnCompleteCallback -= TaskCompleteListener;
            if (TaskList.Count == 0)
            {
                TaskList.Clear();
                TaskList = null;
                if (OnCompleted != null)
                {
                    OnCompleted();
                }
            }
        }
        #endregion
    }
}
