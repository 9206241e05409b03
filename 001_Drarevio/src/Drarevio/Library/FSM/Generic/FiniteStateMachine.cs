/*
 * A generic state machine that keeps its states in a map keyed by ID and drives them from one
 * Unity coroutine. AddState registers states and can mark one as initial. StartFSM runs RunFSM on
 * a caller-supplied MonoBehaviour, which loops Enter, repeated Update, then Leave for the current
 * state. The update loop ends when InputEvent finds the event in that state's transition map and
 * raises HasTransitionTriggered. After Leave, SetTransition switches to the stored NextStateID and
 * passes on the previous ID; an unregistered ID ends the coroutine. InputEvent and the coroutine
 * share HasTransitionTriggered and NextStateID, so an accepted event takes effect at the loop's
 * next check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace Drarevio.Library.FSM.Generic
{
    public abstract class FiniteStateMachine<TypeState, TypeStateID, TypeTransitionEventID>
        where TypeState : FiniteState<TypeStateID, TypeTransitionEventID>
        where TypeStateID : IComparable
        where TypeTransitionEventID : IComparable
    {
        public FiniteStateMachine()
        {
            IsInitialized = false;
        }

        public FiniteStateMachine(TypeState initialState) : this()
        {
            Initialize(initialState);
        }
        

        public Type ComponentType { get; protected set; }

        /// <summary>
        /// Becomes true only when a state is added with isInitialState; Initialize uses it to
        /// ignore repeated calls.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public int StateCount
        {
            get { return StateMap.Count; }
        }
        protected Dictionary<TypeStateID, TypeState> StateMap { get; set; }

        public TypeState InitialState { get; protected set; }

        public IStateAction CurrentStateAction
        {
            get
            {
                return CurrentState;
            }
        }

        public TypeTransitionEventID CurrentTransitionID { get; protected set; }

        public TypeState PreviousState { get; protected set; }

        public TypeStateID PreviousStateID
        {
            get
            {
                // PreviousState is assigned only in SetTransition, so reading this before the
                // first transition dereferences null.
                return PreviousState.StateID;
            }
        }

        public TypeState CurrentState { get; protected set; }

        public TypeStateID CurrentStateID
        {
            get
            {
                return CurrentState.StateID;
            }
        }


        protected bool HasTransitionTriggered { get; set; }

        protected TypeStateID NextStateID { get; set; }

        #region ### Public methods : Initialize Deinitialize ###
        public virtual void Initialize()
        {
            // Uses whichever state the dictionary enumerates first, and Dictionary does not
            // guarantee that this is the first one added.
            Initialize(GetFirstState());
        }

        public virtual void Initialize(TypeState initialState)
        {
            if (IsInitialized) {
                return;
            }

            // Adds the state and marks it initial, which also sets IsInitialized.
            AddState(initialState, true);                     
        }

        public virtual void Deinitialize()
        {
            // Each state's Deinitialize clears its own transition map and ID before the machine
            // drops its map; a later AddState creates a new map.
            CurrentState = null;
            InitialState = null;
            IsInitialized = false;

            if (null != StateMap) {
                foreach(var state in StateMap) {
                    state.Value.Deinitialize();
                }

                StateMap.Clear();
                StateMap = null;
            }
        }
        #endregion ### Public methods : Initialize Deinitialize ###

        private TypeState GetFirstState()
        {
            TypeState firstState = null;

            if (null != StateMap && StateMap.Count > 0) {
                IEnumerator itrStates = StateMap.Values.GetEnumerator();

                if (null != itrStates) {
                    if (itrStates.MoveNext()) {
                        firstState = (TypeState)itrStates.Current;
                    }
                }
            }

            return firstState;
        }


        #region ### Add States ###
        public void AddState(TypeState stateInstance, bool isInitialState)
        {
            if (null == StateMap) {
                StateMap = new Dictionary<TypeStateID, TypeState>();
            }


            // For a duplicate ID, Add throws ArgumentException and the catch overwrites the entry,
            // so the last state added with an ID wins. The finally block still marks it initial
            // when asked.
            try {
                StateMap.Add(stateInstance.StateID, stateInstance);
            }
            catch (ArgumentException) {
                // catch Duplicated state 
                StateMap[stateInstance.StateID] = stateInstance;
            }
            finally {

                if (isInitialState) {
                    InitialState = stateInstance;
                    IsInitialized = true;
                }
            }
        }

        public void AddState(TypeState stateInstance)
        {
            AddState(stateInstance, false);
        }
        #endregion ### Add States ###




        #region ### Remove States ###
        public void RemoveState(TypeState stateInstance)
        {
            try {
                StateMap.Remove(stateInstance.StateID);
            }
            catch (NullReferenceException) {
                // StateMap is null, pass
            }
            catch (ArgumentNullException) {
                Drarevio.Debug.DrarevioDebug.LogError(string.Format("{0} is null", stateInstance.StateID));
            }
        }
        #endregion ### Remove States ###




        #region ### Get State : Return bool exist ###
        /// <summary>
        /// StateMap must already exist. On a miss the out value is explicitly null and the result
        /// is false.
        /// </summary>
        public bool GetState(TypeStateID stateID, out TypeState state)
        {
            bool exist = false;
            if (StateMap.TryGetValue(stateID, out state)) {
                exist = true;
            }
            else {
                state = null;
            }

            return exist;
        }
        #endregion ### Get State : Return bool exist ###






        #region ### FSM Feature : Start / Update / Transition ###
        /// <summary>
        /// If no state was marked initial, the first enumerated state is used without setting
        /// IsInitialized. With no states it returns without starting anything. The coroutine
        /// belongs to coroutineInstantiator, so destroying it or deactivating its GameObject stops
        /// the machine.
        /// </summary>
        public virtual void StartFSM(MonoBehaviour coroutineInstantiator)
        {
            if (false == IsInitialized || null == InitialState) {
                InitialState = GetFirstState();

                if (null == InitialState) {
                    return;
                }                
            }

            CoroutineInstantiator = coroutineInstantiator;
            CoroutineInstantiator.StartCoroutine(RunFSM());
        }

        // Update 
        protected MonoBehaviour CoroutineInstantiator;

        protected virtual IEnumerator RunFSM()
        {
            // Each run starts from InitialState, not from wherever CurrentState was left.
            CurrentState = InitialState;

            while (true) {

                // Reset before Enter so a trigger left over from the previous state cannot end the
                // new one; a trigger raised during Enter still counts.
                HasTransitionTriggered = false;

                // Enter
                yield return CoroutineInstantiator.StartCoroutine(CurrentStateAction.EnterState());

                // One-time mode runs a single update, then only polls the trigger once per fixed
                // step until an event is accepted.
                if (CurrentStateAction.IsOnetimeUpdate) { // Update only once
                    yield return CoroutineInstantiator.StartCoroutine(CurrentStateAction.UpdateState());

                    while (true) {
                        if (HasTransitionTriggered) {
                            break;
                        }
                        else {
                            yield return new WaitForFixedUpdate();
                        }
                    }
                }
                else {
                    // escape by "HasTransitionTriggered"
                    while (true) {
                        if (HasTransitionTriggered) {
                            break;
                        }
                        else {
                            // Each pass waits for the state's update coroutine and then one fixed
                            // step, so updates run at most once per physics step and the trigger
                            // is checked between them.
                            yield return CoroutineInstantiator.StartCoroutine(CurrentStateAction.UpdateState());
                            yield return new WaitForFixedUpdate();
                        }
                    }
                }

                // Leave
                yield return CoroutineInstantiator.StartCoroutine(CurrentStateAction.LeaveState());
                // Leaves one fixed step between a state's Leave and the next state's Enter.
                yield return new WaitForFixedUpdate();


                //Transition
                bool isTransitionSuccess = SetTransition();
                // When NextStateID is not in StateMap the coroutine ends, and CurrentState remains
                // the state that was just left.
                if (!isTransitionSuccess) {
                    yield break;
                }
            }
        }

        protected virtual bool SetTransition()
        {
            TypeState outputState;
            bool isExist = StateMap.TryGetValue(NextStateID, out outputState);
            if (isExist) {
                PreviousState = CurrentState;
                CurrentState = outputState;

                // Pass a PreviousStateID
                // The new state receives the ID of the state it came from.
                CurrentState.PreviousStateID = PreviousStateID;

                return true; // Successfully transited to the next state
            }
            else {
                return false;
            }
        }

        public virtual bool InputEvent(TypeTransitionEventID eventID)
        {
            // Events are refused while the current state is inactive. On success TryGetTransition
            // sets IsActive to false, so only the first accepted event in each visit sets
            // NextStateID.
            if (null == CurrentState || false == CurrentState.IsActive || CurrentState == null) {
                return false;
            }


            TypeStateID nextState;
            // An event the state has no transition for logs an error inside TryGetTransition and
            // leaves the trigger false.
            HasTransitionTriggered = CurrentState.TryGetTransition(eventID, out nextState);

            if (HasTransitionTriggered) {
                NextStateID = nextState;
                CurrentTransitionID = eventID;
            }

            return HasTransitionTriggered;
        }
        #endregion ### FSM Feature : Start / Update / Transition ###

    }///////////////////////////////////////////////////////////////////////////////////////
}
