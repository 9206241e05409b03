// Stand-in for UnityEngine.Transform (Unity engine): the parent/child hierarchy and the local
// position, scale and rotation that callers keep.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentValue; }
            set { Engine.Reparent(gameObject, value); }
        }

        internal void SetParentSilently(Transform newParent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform root
        {
            get
            {
                var each = this;
                while (each.parentValue != null) each = each.parentValue;
                return each;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// In this stub Find looks only at direct children and needs an exact name match, unlike
        /// Unity, which also takes a path of child names separated by slashes.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (var child in children)
            {
                if (child.name == name) return child;
            }
            return null;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
