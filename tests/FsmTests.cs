/*
 * Tests the finite state machines: FiniteStateMachineObject built from FiniteStateObject wrappers
 * around State components that write to one shared log, and the behaviour-based machine set up
 * from components. Each machine runs its states' enter, update and leave coroutines as Engine
 * advances frames, and InputEvent moves it along a state's transitions, so the assertions read the
 * log after Engine.Run.
 */
using System.Collections;
using System.Collections.Generic;
using Drarevio.Library.FSM.Concrete;
using Drarevio.Library.FSM.UnityBehaviour;
using Drarevio.Library.Pattern;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class FsmTests : EngineTest
    {
        private class State : MonoBehaviour, IFiniteStateObject
        {
            public string Id;
            public bool OneTime;
            public List<string> Log;

            public FiniteStateObject StateObject { get; set; }
            public MonoBehaviour MonoInstance { get { return this; } }
            public string StateID { get { return Id; } }

            public IEnumerator OnEnter(string state, float timeStamp)
            {
                // IsOnetimeUpdate, set on entry, decides whether the state's update runs once or
                // every frame; a one-time Menu logs a single update in a whole second.
                StateObject.IsOnetimeUpdate = OneTime;
                Log.Add("enter " + state);
                yield return null;
            }

            public IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
            {
                Log.Add("update " + state);
                yield return null;
            }

            public IEnumerator OnLeave(string state, float timeStamp)
            {
                Log.Add("leave " + state);
                yield return null;
            }
        }

        private enum Step { Menu, Run }

        private enum Cue { Play }

        /// <summary>
        /// These three empty classes only close the generic behaviour types over Step and Cue, so
        /// they can be added as components.
        /// </summary>
        private class CueLink : FiniteStateTransitionBehaviour<Step, Cue> { }

        private class StepState : FiniteStateBehaviour<Step, Cue, CueLink> { }

        private class Steps : FiniteStateMachineBehaviour<StepState, Step, CueLink, Cue> { }

        private class Chore : IStateUpdate
        {
            public int Runs;

            /// <summary>
            /// Counts each run, so the last test can see that every task of the entered state was
            /// updated.
            /// </summary>
            public override IEnumerator DoUpdateTask()
            {
                Runs++;
                yield return null;
            }
        }

        private readonly List<string> log = new List<string>();

        private FiniteStateMachineObject Machine(params (string id, bool oneTime, string evt, string next)[] states)
        {
            // Every state is a component on this one root object, and a State component of it is
            // handed to StartFSM.
            var root = new GameObject("root");
            var machine = new FiniteStateMachineObject(States(root, states));
            machine.StartFSM(root.GetComponent<State>());
            return machine;
        }

        private List<FiniteStateObject> States(GameObject root, params (string id, bool oneTime, string evt, string next)[] states)
        {
            var objects = new List<FiniteStateObject>();
            foreach (var spec in states)
            {
                var state = root.AddComponent<State>();
                state.Id = spec.id;
                state.OneTime = spec.oneTime;
                state.Log = log;
                var stateObject = new FiniteStateObject(state);
                // A spec with a null event gets no transition.
                if (spec.evt != null) stateObject.AddTransition(spec.evt, spec.next);
                objects.Add(stateObject);
            }
            return objects;
        }

        private int Count(string entry)
        {
            return log.FindAll(each => each == entry).Count;
        }

        [Fact]
        public void MachineUpdatesOnceOrRepeatedlyAndMovesOnAnEvent()
        {
            // Menu is one-time and Play leads to Run; Run updates every frame and Stop leads back
            // to Menu.
            var machine = Machine(("Menu", true, "Play", "Run"), ("Run", false, "Stop", "Menu"));
            Engine.Run(1f);
            Assert.Equal(new[] { "enter Menu", "update Menu" }, log);

            Assert.True(machine.InputEvent("Play"));
            Engine.Run(1f);
            Assert.Equal("leave Menu", log[2]);
            Assert.Equal("enter Run", log[3]);
            // Run is not one-time, so it updates many times within one second.
            Assert.True(Count("update Run") > 3);
            Assert.Equal("Run", machine.CurrentStateID);
            Assert.Equal("Menu", machine.PreviousStateID);
            Assert.Equal("Play", machine.CurrentTransitionID);
        }

        [Fact]
        public void EventsAreRefusedOnceTheStateIsLeavingOrWhenUnknown()
        {
            var machine = Machine(("Menu", true, "Play", "Run"), ("Run", false, "Stop", "Menu"));
            Engine.Run(0.5f);
            // Stop is a transition of Run, not of Menu, so Menu refuses it.
            Assert.False(machine.InputEvent("Stop"));
            Assert.True(machine.InputEvent("Play"));
            // The first Play started leaving Menu, so a second one is refused and Run is entered
            // only once.
            Assert.False(machine.InputEvent("Play"));
            Engine.Run(1f);
            Assert.Equal(1, Count("enter Run"));
            Assert.Equal(0, Count("leave Run"));
        }

        [Fact]
        public void TransitionToAnUnknownStateStopsTheMachine()
        {
            // The only transition leads to a state the machine does not hold.
            var machine = Machine(("Menu", false, "Play", "Nowhere"));
            Engine.Run(0.5f);
            Assert.True(machine.InputEvent("Play"));
            Engine.Run(1f);
            int updates = Count("update Menu");
            Engine.Run(1f);
            // After Menu is left for the missing state nothing more is updated and the current ID
            // stays Menu.
            Assert.Equal(updates, Count("update Menu"));
            Assert.Equal("leave Menu", log[log.Count - 1]);
            Assert.Equal("Menu", machine.CurrentStateID);
        }

        [Fact]
        public void MachineStartsAgainAfterDeinitialize()
        {
            var root = new GameObject("root");
            var machine = new FiniteStateMachineObject(States(root, ("Menu", true, "Play", "Run")));
            // After Deinitialize the same machine must accept Initialize with one state and
            // AddState with another, and start again.
            machine.Deinitialize();
            var states = States(root, ("Menu", true, "Play", "Run"), ("Run", false, "Stop", "Menu"));
            machine.Initialize(states[0]);
            machine.AddState(states[1]);
            machine.StartFSM(root.GetComponent<State>());
            Engine.Run(0.5f);
            Assert.True(machine.InputEvent("Play"));
            Engine.Run(0.5f);
            Assert.Equal("Run", machine.CurrentStateID);
        }

        [Fact]
        public void StateActionsAddedAfterRemoveAllRun()
        {
            // Execute of a key with no delegate must give true here, since Menu's delegate, which
            // gave false, was removed; DelegateCount then counts only Run's.
            var actions = new StateActionDelegatorString(1);
            actions.AddStateDelegate("Menu", message => false);
            actions.RemoveAll();
            actions.AddStateDelegate("Run", message => true);
            Assert.True(actions.Execute("Menu") && actions.Execute("Run"));
            Assert.Equal(1, actions.DelegateCount);
        }

        [Fact]
        public void EventSentWhileAStateIsEnteredIsKeptAndEveryTaskOfTheNextStateRuns()
        {
            var machine = Machine(("Menu", false, "Play", "Run"), ("Run", false, "Stop", "Menu"));
            // The event is sent before any frame, while Menu is still being entered, and is still
            // acted on.
            Assert.True(machine.InputEvent("Play"));
            Engine.Run(0.5f);
            Assert.Equal("Run", machine.CurrentStateID);

            var root = new GameObject("scene machine");
            var link = root.AddComponent<CueLink>();
            // menu's StateID and the link's event are left unset; Menu and Play are the zero
            // values of Step and Cue.
            link.NextStateID = Step.Run;
            var menu = root.AddComponent<StepState>();
            menu.TransitionList = new List<CueLink> { link };
            var run = root.AddComponent<StepState>();
            run.StateID = Step.Run;
            run.TransitionList = new List<CueLink>();
            var chores = new List<IStateUpdate> { root.AddComponent<Chore>(), root.AddComponent<Chore>() };
            run.ExternalTaskList = chores;
            var steps = root.AddComponent<Steps>();
            steps.StateList = new List<StepState> { menu, run };
            // The states are initialized before the machine that lists them, and StartFSM comes
            // last.
            menu.Initialize();
            run.Initialize();
            steps.Initialize();
            steps.StartFSM();
            Assert.True(steps.InputEvent(Cue.Play));
            Engine.Run(0.5f);
            Assert.Equal(Step.Run, steps.CurrentStateID);
            // Both external tasks of Run must have run.
            Assert.All(chores, chore => Assert.True(((Chore)chore).Runs > 0));
        }
    }
}
