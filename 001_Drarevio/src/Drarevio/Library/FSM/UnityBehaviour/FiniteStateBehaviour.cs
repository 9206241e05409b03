/*
 * A MonoBehaviour form of a state, driven by FiniteStateMachineBehaviour. Its transitions are
 * authored as FiniteStateTransitionBehaviour components: ResetTransitionList gathers them from the
 * hierarchy in the editor. Initialize copies their event-to-state pairs into a private map and
 * subscribes each IStateUpdate in ExternalTaskList to a multicast delegate. EnterState and
 * LeaveState only toggle IsActive. UpdateState starts one coroutine per subscribed task, including
 * the built-in no-op, without waiting for any of them. A successful HasTransition lookup with an
 * out value also clears IsActive, which the machine relies on to accept at most one event per
 * visit.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Drarevio.Debug;


namespace Drarevio.Library.FSM.UnityBehaviour
{
    public abstract class FiniteStateBehaviour<TypeStateID, TypeTransitionEventID, TypeTransitionEvent> : MonoBehaviour, IStateAction
        where TypeStateID : struct, IComparable
        where TypeTransitionEventID : struct, IComparable
        where TypeTransitionEvent : FiniteStateTransitionBehaviour<TypeStateID, TypeTransitionEventID>
    {
        /// <summary>
        /// Serialized key the machine uses to index this state; Deinitialize resets it to its
        /// default.
        /// </summary>
        public TypeStateID StateID;

        public List< TypeTransitionEvent > TransitionList;

        protected Dictionary< TypeTransitionEventID, TypeStateID > _transitionMap = new Dictionary<TypeTransitionEventID, TypeStateID>();


        /// <summary>When set to <c>True</c> does only a single pass through the actual StateUpdate logic.  This saves a lot of performance when 
        /// dealing with managing state behaviours for hundreds of objects.  By default the value is <c>False</c>
        /// </summary>
        public bool IsOnetimeUpdate { get; set; }

        public bool IsActive { get; private set; }
        public string StateName
        {
            get
            {
                return StateID.ToString();
            }
        }

        public int InstanceID { get; private set; }


        protected FiniteStateBehaviour()
        {
        }

        #region ### Transition Map ###


        static IEnumerator Void()
        {
            yield return null; // Pointless, but Unity discriminates functions with the absence of a yield as an invalid type for coroutines :D
        }

        /// <summary>
        /// Calls to this are compiled out when UNITY_EDITOR is not defined, so builds depend on the
        /// list saved in the scene or prefab.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void ResetTransitionList()
        {
            if (null == TransitionList) {
                TransitionList = new List<TypeTransitionEvent>();
            }

            TransitionList.Clear();
            // GetComponentsInChildren includes this GameObject itself and, by default, skips
            // inactive objects.
            TransitionList.AddRange(gameObject.GetComponentsInChildren<TypeTransitionEvent>());
        }

        protected void BuildTransitionMapFromPublicList()
        {
            // If two entries share an event ID, the first one wins, because AddTransition skips
            // keys that are already present.
            foreach (var item in TransitionList) {
                AddTransition(item.TransitionEventID, item.NextStateID);
            }
        }


        protected void ClearTransitionMap()
        {
            _transitionMap.Clear();
        }

        public void AddTransition(TypeTransitionEventID eventID, TypeStateID nextStateID)
        {
            if (false == _transitionMap.ContainsKey(eventID)) {
                _transitionMap.Add(eventID, nextStateID);
            }
        }

        public void RemoveTransition(TypeTransitionEventID eventID, TypeStateID nextStateID)
        {
            if (true == _transitionMap.ContainsKey(eventID)) {
                _transitionMap.Remove(eventID);
            }
        }

        public bool HasTransition(TypeTransitionEventID eventID)
        {
            return _transitionMap.ContainsKey(eventID) ? true : false;
        }

        /// <summary>
        /// Unlike the one-argument overload, a hit also sets IsActive to false. Unlike
        /// FiniteState.TryGetTransition, a miss logs nothing.
        /// </summary>
        public bool HasTransition(TypeTransitionEventID eventID, out TypeStateID nextStateID)
        {
            bool isSucceeded = false;

            if (HasTransition(eventID)) {

                if (_transitionMap.TryGetValue(eventID, out nextStateID)) {
                    isSucceeded = true;
                    IsActive = false;

                    return isSucceeded;
                }
            }

            nextStateID = default(TypeStateID);
            return isSucceeded;
        }

        public TypeStateID GetNextStateID(TypeTransitionEventID eventID)
        {
            TypeStateID outputStateID;
            if (HasTransition(eventID)) {

                if (_transitionMap.TryGetValue(eventID, out outputStateID)) {
                    return outputStateID;
                }
            }

            outputStateID = default(TypeStateID);
            return outputStateID;
        }
        #endregion // Transition Map



        #region ### State Update Task ###
        /// <summary>
        /// Starts as a single no-op coroutine. External tasks are added to this multicast delegate;
        /// UpdateState starts a coroutine for each of them.
        /// </summary>
        protected Func<IEnumerator> _delegateExternalTasks = Void;
        /// <summary>
        /// Serialized IStateUpdate components whose DoUpdateTask is started on every UpdateState,
        /// once Initialize has subscribed them.
        /// </summary>
        public List<IStateUpdate> ExternalTaskList;
        #endregion // State Update Task




        #region ### Public Interface : Methods ###
        protected void InternalInitialize()
        {
            BuildTransitionMapFromPublicList();

            // Each call subscribes every task again, so calling Initialize twice runs each task
            // twice per update.
            if (null != ExternalTaskList && ExternalTaskList.Count > 0) {
                foreach (var task in ExternalTaskList) {
                    _delegateExternalTasks += task.DoUpdateTask;
                }
            }

        }

        public virtual void Initialize()
        {
            InternalInitialize();
        }

        public virtual void Initialize(int instanceId)
        {
            this.InstanceID = instanceId;
            InternalInitialize();
        }

        public virtual void Deinitialize()
        {
            ClearTransitionMap();
            StateID = default(TypeStateID);
            IsActive = false;


            // Removing a delegate from a multicast delegate removes its last occurrence, so this
            // undoes one Initialize per task.
            if (null != ExternalTaskList && ExternalTaskList.Count > 0) {
                foreach (var task in ExternalTaskList) {
                    _delegateExternalTasks -= task.DoUpdateTask;
                }
            }

            if (null != ExternalTaskList) {
                ExternalTaskList.Clear();
            }
            ExternalTaskList = null;
            // After this, UpdateState throws, because the delegate is null.
            _delegateExternalTasks = null;
        }
        #endregion // Public Interface : Methods





        
        #region ### IStateAction ###
        public virtual IEnumerator UpdateState()
        {
            // GetInvocationList splits the multicast delegate so each task gets its own coroutine.
            // Invoking the delegate directly would return only the last task's enumerator. The
            // coroutines run on this state and are not awaited, so a long task overlaps later
            // updates.
            foreach (Func<IEnumerator> task in _delegateExternalTasks.GetInvocationList()) {
                StartCoroutine(task());
            }
            // Waits one frame so the machine's update loop always yields at least once per pass.
            yield return null;
        }

        public virtual IEnumerator EnterState()
        {
            IsActive = true;
            yield return null;
        }

        public virtual IEnumerator LeaveState()
        {
            IsActive = false;
            yield return null;
        }
        #endregion // #### IStateAction ###
    }
}
