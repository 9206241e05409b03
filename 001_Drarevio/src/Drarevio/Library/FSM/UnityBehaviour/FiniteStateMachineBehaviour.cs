/*
 * A MonoBehaviour state machine over FiniteStateBehaviour components found in its hierarchy.
 * Initialize builds an ID map from StateList and picks InitialState, or else the list's first
 * entry. StartFSM runs a coroutine on this behaviour that loops Enter, then Update until
 * InputEvent accepts a transition, then Leave, and moves to the next state by ID. State stage
 * coroutines run on this machine, while each state's external tasks run on the state itself. An
 * event the current state lacks leaves the machine updating, and a next ID missing from the map
 * ends the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;

using Drarevio.Debug;


namespace Drarevio.Library.FSM.UnityBehaviour
{
    public abstract class FiniteStateMachineBehaviour<TypeState, TypeStateID, TypeTransitionEvent, TypeTransitionEventID> : MonoBehaviour
        where TypeState : FiniteStateBehaviour<TypeStateID, TypeTransitionEventID, TypeTransitionEvent>
        where TypeStateID : struct, IComparable
        where TypeTransitionEvent : FiniteStateTransitionBehaviour<TypeStateID, TypeTransitionEventID>
        where TypeTransitionEventID : struct, IComparable
    {
        public Type ComponentType { get; private set; }

        protected Dictionary<TypeStateID, TypeState> _stateMap = new Dictionary<TypeStateID, TypeState>();

        public List< TypeState > StateList;

        public TypeState InitialState;


        protected FiniteStateMachineBehaviour()
        {

        }


        #region ### State List ###
        /// <summary>
        /// Editor-only; builds depend on the serialized StateList.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void ResetStateList()
        {
            if (null == StateList) {
                StateList = new List<TypeState>();
            }

            StateList.Clear();
            StateList.AddRange(gameObject.GetComponentsInChildren<TypeState>());
        }
        #endregion // State List


        #region ### Public Interface : Methods ###
        public virtual void Initialize()
        {
            // For duplicate state IDs the first list entry is kept. The states' own Initialize is
            // not called here, and their transition maps stay empty until it is.
            foreach (var state in StateList) {
                if (!_stateMap.ContainsKey(state.StateID)) {
                    _stateMap.Add(state.StateID, state);
                }
            }

            if (InitialState != null) {
                CurrentState = InitialState;
            }
            else {
                // With no InitialState, an empty StateList throws ArgumentOutOfRangeException
                // here.
                CurrentState = StateList[0];
            }
        }

        public virtual void Deinitialize()
        {
            CurrentState = null;

            foreach (var state in _stateMap) {
                state.Value.Deinitialize();
            }

            _stateMap.Clear();
            // With the map set to null, a later Initialize or transition lookup dereferences null.
            _stateMap = null;
        }
        #endregion ### Public Interface : Methods ###

        #region ### FSM Method : CurrentStateActive ###
        public IStateAction CurrentStateAction
        {
            get {
                return CurrentState;
            }
        }

        public TypeState CurrentState { get; private set; }

        public TypeStateID CurrentStateID
        {
            get {
                return CurrentState.StateID;
            }
        }

        #endregion // FSM Method : CurrentStateActive


        #region ### FSM Feature : Start / Update / Transition ###

        protected bool HasTransitionTriggered { get; set; }

        protected TypeStateID NextStateID { get; set; }

        public int InstanceID { get; private set; }

        public virtual void StartFSM()
        {
            // Initialize must run first; otherwise CurrentState is null when RunFSM calls
            // EnterState.
            StartCoroutine(RunFSM());
        }

        protected virtual IEnumerator RunFSM()
        {
            while (true) {

                HasTransitionTriggered = false;
                yield return StartCoroutine(CurrentStateAction.EnterState());

                // Each pass waits for the state's update coroutine and then one fixed step before
                // checking the trigger again.
                while (false == HasTransitionTriggered) {
                    yield return StartCoroutine(CurrentStateAction.UpdateState());
                    yield return new WaitForFixedUpdate();
                }

                yield return StartCoroutine(CurrentStateAction.LeaveState());
                yield return new WaitForFixedUpdate();


                bool isTransitionSuccess = SetTransition();

                if (!isTransitionSuccess) {
                    yield break;
                }
            }
        }

        protected virtual bool SetTransition()
        {
            TypeState outputState;
            bool isExist = _stateMap.TryGetValue(NextStateID, out outputState);

            if (isExist) {
                // Unlike the generic machine, no previous state or ID is recorded.
                CurrentState = outputState;
                return true; // Successfully transited to the next state
            }
            else {
                return false;
            }
        }

        public virtual bool InputEvent(TypeTransitionEventID eventID)
        {
            // Inactive states refuse events. A hit in HasTransition sets IsActive to false, so
            // later events in the same visit are refused. A miss returns false without logging.
            if (null == CurrentState || false == CurrentState.IsActive || CurrentState == null) {
                return false;
            }


            TypeStateID nextState;
            HasTransitionTriggered = CurrentState.HasTransition(eventID, out nextState);

            if (HasTransitionTriggered) {
                NextStateID = nextState;
            }

            return HasTransitionTriggered;
        }
        #endregion ### FSM Feature : Start / Update / Transition ###

    }///////////////////////////////////////////////////////////////////////////////////////
}
