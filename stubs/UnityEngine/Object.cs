// Stand-in for UnityEngine.Object (Unity engine): names, Unity's null semantics for destroyed
// objects, Destroy, DontDestroyOnLoad, Instantiate and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only the short type name is used, so this gives "Player (GameObject)", while Unity
        /// writes the namespace-qualified name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        private static bool IsNull(Object value)
        {
            return ReferenceEquals(value, null) || value.destroyed;
        }

        /// <summary>Destroys the object at the end of the current frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.All())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                var found = go.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Clones the hierarchy of a GameObject or Component. Like Unity's serializer it copies the
        /// public fields (and lists, arrays and [Serializable] classes held in them); references to
        /// objects inside the cloned hierarchy point at their clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be cloned here. Any other Object ends in a
            // NullReferenceException, while Unity also clones other objects such as a
            // ScriptableObject.
            var sourceObject = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneHierarchy(sourceObject, null, map);
            clone.name = sourceObject.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            clone.transform.localPosition = sourceObject.transform.localPosition;
            clone.transform.localScale = sourceObject.transform.localScale;
            clone.transform.rotation = sourceObject.transform.rotation;
            Engine.Activate(clone, sourceObject.activeSelf);
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelfValue = false;
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent != null) clone.transform.SetParentSilently(parent);
            foreach (var component in source.components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                if (component is Behaviour) ((Behaviour)copy).enabledValue = ((Behaviour)component).enabledValue;
                map[component] = copy;
            }
            foreach (var child in source.transform.children.ToList())
            {
                var childClone = CloneHierarchy(child.gameObject, clone.transform, map);
                childClone.activeSelfValue = child.gameObject.activeSelfValue;
                childClone.transform.localPosition = child.localPosition;
                childClone.transform.localScale = child.localScale;
                childClone.transform.rotation = child.rotation;
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field)) continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType)) return false;
            return field.IsPublic || field.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsSerializable && !(value is Delegate) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A public field holding a type that is not serialized, such as a Dictionary, keeps
            // the same reference in the clone. Unity does not serialize such a field, so in Unity
            // the clone keeps whatever its constructor or field initializer gave it.
            return value;
        }
    }
}
