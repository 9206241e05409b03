using System;
using System.Collections;
using System.Collections.Generic;

using Drarevio.Debug;

namespace Drarevio.Library.FSM.Generic
{
    /// <summary>
    /// Base state holding a transition map from event to next state. Subclasses supply the enter,
    /// update and leave coroutines.
    /// </summary>
    public abstract class FiniteState<TypeStateID, TypeTransitionEventID> : IStateAction
        where TypeStateID : IComparable
        where TypeTransitionEventID : IComparable
    {
        #region Public Interface

        /// <summary>When set to <c>True</c> does only a single pass through the actual StateUpdate logic.  This saves a lot of performance when 
        /// dealing with managing state behaviours for hundreds of objects.  By default the value is <c>False</c>
        /// </summary>
        public bool IsOnetimeUpdate { get; set; }

        /// <summary>Returns the current stage of the state
        /// </summary>
        public FiniteState<TypeStateID, TypeTransitionEventID>.Stage CurrentStage { get; protected set; }

        /// <summary>Returns true if a state is active otherwise returns false
        /// </summary>
        public abstract bool IsActive { get; protected set; }


        /// <summary>Returns the Previous State ID
        /// </summary>
        public TypeStateID PreviousStateID { get; set; }

        /// <summary>Returns the current State ID
        /// </summary>
        public TypeStateID StateID { get; protected set; }

        /// <summary>Returns the Next state ID
        /// </summary>
        public TypeStateID NextStateID { get; protected set; }


        /// <summary>Returns the Name of the state as a string
        /// </summary>
        public string StateName
        {
            get
            {
                return StateID.ToString();
            }
        }


        /// <summary>Returns the Transition map of the state
        /// </summary>
        protected Dictionary<TypeTransitionEventID, TypeStateID> TransitionMap { get; set; }

        #endregion Public Interface




        #region ### Public Method : Transition Map ###

        /// <summary>
        /// A no-op coroutine that yields once.
        /// </summary>
        private static IEnumerator Void() {
            yield return null; // Pointless, but Unity discriminates functions with the absence of a yield as an invalid type for coroutines :D
        }


        /// <summary>
        /// Nulls the map as well as clearing it, so AddTransition and HasTransition throw until
        /// InternalInitialize runs again.
        /// </summary>
        protected void ClearTransitionMap()
        {
            if (null != TransitionMap) {
                TransitionMap.Clear();
                TransitionMap = null;
            }
        }

        /// <summary>
        /// The first mapping for an event wins; a later add for the same event is ignored silently.
        /// </summary>
        public void AddTransition(TypeTransitionEventID eventID, TypeStateID nextStateID)
        {
            if (false == TransitionMap.ContainsKey(eventID)) {
                TransitionMap.Add(eventID, nextStateID);
            }
        }

        public void RemoveTransition(TypeTransitionEventID eventID)
        {
            if (true == TransitionMap.ContainsKey(eventID)) {
                TransitionMap.Remove(eventID);
            }
        }

        public bool HasTransition(TypeTransitionEventID eventID)
        {
            return TransitionMap.ContainsKey(eventID) ? true : false;
        }

        /// <summary>
        /// On success this records NextStateID and marks the state inactive. The state machine
        /// relies on this: later events are refused until the state is entered again.
        /// </summary>
        public bool TryGetTransition(TypeTransitionEventID eventID, out TypeStateID nextStateID)
        {
            bool isSucceeded = false;

            if (HasTransition(eventID)) {

                if (TransitionMap.TryGetValue(eventID, out nextStateID)) {   
                    isSucceeded = true;

                    NextStateID = nextStateID;
                    IsActive = false;

                    return isSucceeded; // return the transition
                }
            }

            if (isSucceeded == false) {
                // Failure is logged, and nextStateID falls back to the default value.
                DrarevioDebug.LogError(string.Format("No transition exist {0} in {1}", eventID.ToString(), StateID));
            }

            // otherwise return the default state ID
            nextStateID = default(TypeStateID);
            return isSucceeded;
        }

        /// <summary>
        /// Has no side effects, unlike TryGetTransition. An unknown event yields
        /// default(TypeStateID), which cannot be told apart from a real mapping to the default
        /// value.
        /// </summary>
        public TypeStateID GetNextStateID(TypeTransitionEventID eventID)
        {
            TypeStateID outputStateID;
            if (HasTransition(eventID)) {

                if (TransitionMap.TryGetValue(eventID, out outputStateID)) {
                    return outputStateID; // return the transition
                }
            }

            outputStateID = default(TypeStateID);
            return outputStateID;
        }


        #endregion Public Method : Transition Map





        #region ### Constructors ###
        /// <summary>
        /// The parameterless constructor leaves StateID at its default value.
        /// </summary>
        public FiniteState()
        {
            InternalInitialize();
        }

        public FiniteState(TypeStateID stateID)
        {
            Initialize(stateID);
        }
        #endregion // Constructors





        #region ### Public Interface : Methods ###
        protected void InternalInitialize()
        {
            IsActive = false;

            if (null == TransitionMap) {
                TransitionMap = new Dictionary<TypeTransitionEventID, TypeStateID>();
            }
        }

        public virtual void Initialize(TypeStateID stateID)
        {
            StateID = stateID;
            InternalInitialize();
        }

        /// <summary>
        /// After this the state has no transition map; it needs Initialize before it can be used
        /// again.
        /// </summary>
        public virtual void Deinitialize()
        {
            ClearTransitionMap();
            StateID = default(TypeStateID);
            IsActive = false;
        }
        #endregion // ### Public Interface : Methods ###

        //////////////////////////////////////////////////////////////////////
        //  abstract methods
        //////////////////////////////////////////////////////////////////////////////
        public abstract IEnumerator UpdateState();
        public abstract IEnumerator EnterState();
        public abstract IEnumerator LeaveState();

        public enum Stage
        {
            Enter,
            Update,
            Leave,
        }

    }///////////////////////////////////////////////////////////////////////////////////////    
}
