// Stand-in for UnityEngine.GameObject (Unity engine): name, tag, activation, components and the
// scene-wide look-ups the project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            Attach(new Transform());
            all.Add(this);
        }

        internal static IEnumerable<GameObject> All()
        {
            return all.Where(each => !each.destroyed).ToList();
        }

        internal static void Forget(GameObject gameObject)
        {
            all.Remove(gameObject);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (var each = transform; each != null; each = each.parent)
                {
                    if (!each.gameObject.activeSelfValue) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            Engine.Activate(this, value);
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component after the components its RequireComponent attributes name, when missing.</summary>
        public Component AddComponent(Type componentType)
        {
            // Only the first required type of each RequireComponent attribute is checked here,
            // while Unity's attribute can name up to three types and adds each one that is
            // missing.
            foreach (RequireComponent each in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(each.requiredType) == null) AddComponent(each.requiredType);
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(each => !each.destroyed && type.IsInstanceOfType(each));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(each => !each.destroyed && each is T).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return;
            found.AddRange(gameObject.GetComponents<T>());
            foreach (var child in gameObject.transform.children.ToList()) Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>Calls the method of that name on every component of this object that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                if (!component.destroyed) Engine.Invoke(component, methodName, value);
            }
        }

        /// <summary>
        /// The name is matched whole, so a name containing '/' finds nothing unless an object
        /// carries that exact name, whereas Unity reads '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return All().FirstOrDefault(each => each.name == name && each.activeInHierarchy);
        }

        /// <summary>
        /// A tag that no object carries gives null in this stub, while Unity throws a
        /// UnityException when the tag is not defined in its tag settings.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return All().FirstOrDefault(each => each.tag == tag && each.activeInHierarchy);
        }
    }
}
