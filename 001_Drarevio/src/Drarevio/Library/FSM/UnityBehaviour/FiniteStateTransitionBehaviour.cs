/*
 * A serialized event-and-target pair that FiniteStateBehaviour reads when it builds its transition
 * map. When TransitionEventID arrives in the state that lists this component, the machine moves to
 * NextStateID.
 */
using UnityEngine;


namespace Drarevio.Library.FSM.UnityBehaviour
{
    public abstract class FiniteStateTransitionBehaviour<TypeStateID, TypeTransitionEventID> : MonoBehaviour
        where TypeStateID : struct, System.IComparable
        where TypeTransitionEventID : struct, System.IComparable
    {
        public TypeStateID NextStateID;
        public TypeTransitionEventID TransitionEventID;


        protected FiniteStateTransitionBehaviour()
        {

        }
    }///////////////////////////////////////////////////////////////////////////////////////
}
