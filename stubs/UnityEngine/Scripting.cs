// Stand-ins for Unity's scripting attributes and small value types (Unity engine): RangeAttribute,
// RequireComponent (honoured by GameObject.AddComponent), ScriptableObject, LayerMask, RaycastHit and
// the immediate-mode GUILayout.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>Adding a component first adds the component types it requires, when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }
    }

    public struct RaycastHit
    {
        private readonly Collider hitCollider;

        /// <summary>A hit on that collider, for the stand-ins that cast rays (NGUI's camera).</summary>
        public RaycastHit(Collider collider)
        {
            hitCollider = collider;
        }

        public Collider collider { get { return hitCollider; } }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        /// <summary>No immediate-mode GUI is shown, so no button is ever clicked.</summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }
    }
}
