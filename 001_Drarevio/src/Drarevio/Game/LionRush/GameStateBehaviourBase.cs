using System;
namespace Drarevio.Game.LionRush
{
    using System.Collections;
    using Drarevio.Library.FSM.Concrete;
    using UnityEngine;

    /// <summary>
    /// Base of every game-flow state component. The state is keyed by the name of GameStateID;
    /// its transitions are the FiniteStateTransitionObjects on its own object and its children,
    /// so states must not be nested inside one another.
    /// </summary>
    public abstract class GameStateBehaviourBase : MonoBehaviour, IFiniteStateObject
    {
        public GameState GameStateID;

        /// <summary>
        /// The state's side of the FSM, e.g. StateAccessor.StateObject.IsOnetimeUpdate.
        /// </summary>
        public IFiniteStateObject StateAccessor
        {
            get { return this; }
        }

        /// <summary>
        /// Creates the state object this component owns (the FiniteStateObject links itself back
        /// through StateObject) and registers the transitions found on this object.
        /// </summary>
        public FiniteStateObject CreateStateObject()
        {
            var stateObject = new FiniteStateObject(this);

            foreach (FiniteStateTransitionObject transition in GetComponentsInChildren<FiniteStateTransitionObject>())
            {
                stateObject.AddTransition(transition.TransitionEventName, transition.NextState);
            }

            return stateObject;
        }

        #region IFiniteStateObject
        FiniteStateObject IFiniteStateObject.StateObject { get; set; }

        MonoBehaviour IFiniteStateObject.MonoInstance
        {
            get { return this; }
        }

        string IFiniteStateObject.StateID
        {
            get { return GameStateID.Name(); }
        }

        public virtual IEnumerator OnEnter(string state, float timeStamp)
        {
            yield return null;
        }

        public virtual IEnumerator OnLeave(string state, float timeStamp)
        {
            yield return null;
        }

        public virtual IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            yield return null;
        }
        #endregion
    }
}
