/*
 * Wraps the generic string-keyed FiniteState around an owner object that implements
 * IFiniteStateObject. The constructor links the state and its owner to each other and borrows the
 * owner's MonoBehaviour. Each stage coroutine records timings in Time.realtimeSinceStartup
 * seconds, which ignore time scale, then runs the owner's matching OnEnter, OnUpdate or OnLeave
 * coroutine on that MonoBehaviour and waits for it to finish. FSMUtility lets callers pass enum
 * values instead of strings by turning them into their enum names before using the transition map
 * or looking up a state.
 */
using System.Collections;

using UnityEngine;

using Drarevio.Library.FSM.Generic;
using Drarevio.Debug;


namespace Drarevio.Library.FSM.Concrete
{
    public sealed class FiniteStateObject : FiniteState<string, string>
    {
        /// <summary>
        /// The owner supplies the state ID and gets this object back through StateObject. Its
        /// MonoInstance must already be set, because every stage coroutine starts its work on it.
        /// </summary>
        public FiniteStateObject(IFiniteStateObject owner) : base(owner.StateID)
        {
            StateOwner = owner;
            StateOwner.StateObject = this;
            
            MonoInstance = StateOwner.MonoInstance;
        }
         
       
        public float EnterTime { get; private set; }

        public float ElapsedTime { get; private set; }

        public float UpdateDeltaTime { get; private set; }

        public float LeaveTime { get; private set; }

        public override bool IsActive { get; protected set; }

        private MonoBehaviour MonoInstance { get; set; }

        public IFiniteStateObject StateOwner { get; private set; }
      
           


        /// <summary>
        /// Undoes the constructor's two-way link through the stored StateOwner; the owner argument
        /// is not read. After this the stage coroutines have no MonoBehaviour to run on.
        /// </summary>
        public void Dispose(IFiniteStateObject owner)
        {
            StateOwner.StateObject = null;
            StateOwner = null;
            
            MonoInstance = null;
        }

        public IStateAction ActionInterface { get { return this; } }
        //////////////////////////////////////////////////////////////////////
        //  override 
        //////////////////////////////////////////////////////////////////////////////////

        public override IEnumerator UpdateState()
        {
            CurrentStage = Stage.Update;

            // Delta has to be taken before ElapsedTime is overwritten. For example, entered at
            // 10.0, previous elapsed 2.0, now 12.5: delta = 12.5 - 10.0 - 2.0 = 0.5, and elapsed
            // becomes 2.5.
            UpdateDeltaTime = Time.realtimeSinceStartup - EnterTime - ElapsedTime;
            ElapsedTime = Time.realtimeSinceStartup - EnterTime;

            // Waits for the owner's update coroutine, so the machine's next update pass cannot
            // start until it completes.
            yield return MonoInstance.StartCoroutine(StateOwner.OnUpdate(StateID, UpdateDeltaTime, ElapsedTime));          
        }

        public override IEnumerator EnterState()
        {
            CurrentStage = Stage.Enter;

            // Setting UpdateDeltaTime to the absolute start time here is overwritten by the first
            // UpdateState, which computes a relative value.
            EnterTime = UpdateDeltaTime = Time.realtimeSinceStartup;
            ElapsedTime = 0;
            IsActive = true;

            yield return MonoInstance.StartCoroutine(StateOwner.OnEnter(StateID, EnterTime));            
        }

        public override IEnumerator LeaveState()
        {
            CurrentStage = Stage.Leave;

            LeaveTime = Time.realtimeSinceStartup;
            // Fixes ElapsedTime at the whole visit length; for example, entered at 10.0 and left
            // at 14.0 gives 4.0.
            ElapsedTime = LeaveTime - EnterTime;
            IsActive = false;
             
            yield return MonoInstance.StartCoroutine(StateOwner.OnLeave(StateID, LeaveTime));
        }
    }///////////////////////////////////////////////////////////////////////////////////////

    public static class FSMUtility
    {
        public static void AddTransition<TypeTransitionEvent, TypeStateID>(IFiniteStateObject stateOwner, TypeTransitionEvent eventID, TypeStateID nextStateID)
            where TypeTransitionEvent : struct
            where TypeStateID : struct
        {
            // Enum.GetName returns null for a value the enum does not define, and the transition
            // map's dictionary throws ArgumentNullException on a null key.
            string transition = System.Enum.GetName(typeof(TypeTransitionEvent), eventID);
            string nextState = System.Enum.GetName(typeof(TypeStateID), nextStateID);
            // StateObject is only set once a FiniteStateObject has been constructed for this
            // owner.
            stateOwner.StateObject.AddTransition(transition, nextState);
        }

        public static void RemoveTransition<TypeTransitionEvent>(IFiniteStateObject stateOwner, TypeTransitionEvent eventID)            
        {
            string transition = System.Enum.GetName(typeof(TypeTransitionEvent), eventID);           
            stateOwner.StateObject.RemoveTransition(transition);
        }
///////////FSM를 TypeStateID으로 받아 FiniteStateObject을 반환.
        public static FiniteStateObject GetStateObject<TypeStateID>(FiniteStateMachineObject FSM, TypeStateID stateID)
            where TypeStateID : struct
        {           
            FiniteStateObject value;
            bool bExist = FSM.GetState(System.Enum.GetName(typeof(TypeStateID), stateID), out value);

            // A name that is not a registered state yields null rather than a default object.
            return (bExist) ? value : null;
        }
        
    }///////////////////////////////////////////////////////////////////////////////////////
}
