// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): the owning
// object, enabling with OnEnable/OnDisable, and coroutines.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { Engine.Enable(this, value); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // Unity logs an error when the object is inactive, as the IEnumerator overload does;
            // this overload returns null without logging, and by then the named method has already
            // been called.
            var routine = Engine.Invoke(this, methodName, null) as IEnumerator;
            if (routine == null || !gameObject.activeInHierarchy) return null;
            return Engine.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops only the coroutines that were started by name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(each => each.owner == this && each.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Engine.StopCoroutines(each => each == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(each => each.owner == this && each.routine == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(each => each.owner == this);
        }
    }
}
