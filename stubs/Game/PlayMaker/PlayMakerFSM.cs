// Stand-in for PlayMaker 1.x's PlayMakerFSM component: a state machine of named states holding
// actions, moved by events. Where PlayMaker's editor designs the states, the start defines them in
// code with AddState, AddTransition, AddGlobalTransition and AddInt; the first state added is the
// start state. The FSM (re)starts there when the component is enabled and stops when disabled.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    /// <summary>The event an FSM gets when every action of its active state has finished.</summary>
    private const string FinishedEvent = "FINISHED";

    private class State
    {
        public string Name;
        public FsmStateAction[] Actions;
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
    }

    private readonly List<State> states = new List<State>();
    private readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
    private readonly List<FsmEvent> events = new List<FsmEvent>();
    private Fsm fsm;
    private State active;

    public Fsm Fsm { get { return fsm ?? (fsm = new Fsm(this)); } }

    public FsmVariables FsmVariables { get { return Fsm.Variables; } }

    /// <summary>Every event the FSM's transitions answer to.</summary>
    public FsmEvent[] FsmEvents { get { return events.ToArray(); } }

    /// <summary>The name of the active state; empty while the FSM is stopped.</summary>
    public string ActiveStateName { get { return active == null ? string.Empty : active.Name; } }

    public void AddState(string name, params FsmStateAction[] actions)
    {
        states.Add(new State { Name = name, Actions = actions });
    }

    public void AddTransition(string fromState, string eventName, string toState)
    {
        Find(fromState).Transitions[eventName] = toState;
        AddEvent(eventName);
    }

    /// <summary>A transition taken from whichever state is active.</summary>
    public void AddGlobalTransition(string eventName, string toState)
    {
        globalTransitions[eventName] = toState;
        AddEvent(eventName);
    }

    public FsmInt AddInt(string name, int value)
    {
        return FsmVariables.AddInt(name, value);
    }

    /// <summary>Moves along the transition of that event from the active state (its own first, then the global ones); other events are ignored.</summary>
    public void SendEvent(string eventName)
    {
        if (active == null) return;
        string next;
        if (!active.Transitions.TryGetValue(eventName, out next) && !globalTransitions.TryGetValue(eventName, out next)) return;
        foreach (var action in active.Actions) action.OnExit();
        Enter(Find(next));
    }

    private void AddEvent(string eventName)
    {
        if (!events.Exists(each => each.Name == eventName)) events.Add(new FsmEvent(eventName));
    }

    private State Find(string name)
    {
        var state = states.Find(each => each.Name == name);
        if (state == null) throw new KeyNotFoundException("FSM '" + this.name + "' has no state '" + name + "'");
        return state;
    }

    private void Enter(State state)
    {
        active = state;
        foreach (var action in state.Actions)
        {
            action.Fsm = Fsm;
            action.Finished = false;
        }
        foreach (var action in state.Actions)
        {
            if (active != state) return;
            action.OnEnter();
        }
        CheckFinished(state);
    }

    private void CheckFinished(State state)
    {
        if (active != state) return;
        foreach (var action in state.Actions)
        {
            if (!action.Finished) return;
        }
        SendEvent(FinishedEvent);
    }

    private void OnEnable()
    {
        if (states.Count > 0) Enter(states[0]);
    }

    private void Start()
    {
        if (active == null && states.Count > 0) Enter(states[0]);
    }

    private void OnDisable()
    {
        active = null;
    }

    private void Update()
    {
        var state = active;
        if (state == null) return;
        foreach (var action in state.Actions)
        {
            if (active != state) return;
            if (!action.Finished) action.OnUpdate();
        }
        CheckFinished(state);
    }
}
