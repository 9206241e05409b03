// Stand-in for PlayMaker 1.x's state-machine types (namespace HutongGames.PlayMaker): the FSM a
// PlayMakerFSM runs, its actions, events and int variables, and the attributes the project's
// actions carry for PlayMaker's editor.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum ActionCategory
    {
        StateMachine,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(ActionCategory category)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string text)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type objectType)
        {
        }
    }

    /// <summary>Which object an action works on; the project's actions only hold it.</summary>
    public class FsmOwnerDefault
    {
    }

    public class FsmEvent
    {
        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class FsmInt
    {
        public FsmInt(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public int Value { get; set; }
    }

    public class FsmVariables
    {
        private readonly List<FsmInt> ints = new List<FsmInt>();

        /// <summary>The int variable of that name, or null when the FSM has none.</summary>
        public FsmInt GetFsmInt(string name)
        {
            return ints.Find(each => each.Name == name);
        }

        internal FsmInt AddInt(string name, int value)
        {
            var variable = GetFsmInt(name) ?? new FsmInt(name);
            if (!ints.Contains(variable)) ints.Add(variable);
            variable.Value = value;
            return variable;
        }
    }

    /// <summary>The state machine of one PlayMakerFSM.</summary>
    public class Fsm
    {
        internal Fsm(PlayMakerFSM owner)
        {
            Owner = owner;
            Variables = new FsmVariables();
        }

        internal PlayMakerFSM Owner { get; private set; }

        public FsmVariables Variables { get; private set; }

        /// <summary>The object the FSM runs on.</summary>
        public GameObject GameObject { get { return Owner.gameObject; } }
    }

    /// <summary>
    /// A step of a state: OnEnter when the state is entered, OnUpdate each frame until the action
    /// calls Finish, OnExit when the state is left. When every action of the active state has
    /// finished, the FSM gets the FINISHED event.
    /// </summary>
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }

        public GameObject Owner { get { return Fsm.GameObject; } }

        internal bool Finished;

        public void Finish()
        {
            Finished = true;
        }

        /// <summary>PlayMaker's editor calls it to put the fields to their defaults; the run does not.</summary>
        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }
    }
}
