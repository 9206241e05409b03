/*
 * Exposes a game-play transition's target state and triggering event as name strings, both
 * produced by Name() on the stored enum IDs.
 */
using System;
using Drarevio.Library.FSM.UnityBehaviour;

namespace Drarevio.Game.LionRush
{
    /*
     * A transition between game-play FSM states
     */
    public sealed class FiniteStateTransitionObject : FiniteStateTransitionBehaviour<GameState, GameTransitionEvent>
    {
        public string NextState
        {
            get { return NextStateID.Name(); }
        }
        public string TransitionEventName { get { return TransitionEventID.Name(); } }
    }
}
