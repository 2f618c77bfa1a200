// Stand-in for Unity's engine: Transform and RectTransform. Written from the project's calls, not
// from Unity's source. Simplification: world position ignores rotation; no anchors or layout.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation, scale and place in the hierarchy.</summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentT;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>World position: parent position plus the parent-scaled local position (rotation ignored).</summary>
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Unscale(value - parentT.position, parentT.lossyScale);
        }

        /// <summary>World rotation: parent rotation times local rotation.</summary>
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>World scale: the product of the local scales up the hierarchy.</summary>
        public Vector3 lossyScale => parentT == null ? localScale : Scale(parentT.lossyScale, localScale);

        public int childCount => children.Count;

        /// <summary>Moves under parent (last sibling); worldPositionStays keeps the world pose, else the local one.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            parent = IsDead(parent) ? null : parent;
            if (destroyed || ReferenceEquals(parent, parentT))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentT)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own hierarchy.");
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                localScale = parentT == null ? worldScale : Unscale(worldScale, parentT.lossyScale);
            }
            go.HierarchyChanged(was);
        }

        internal void SetParentRaw(Transform parent)
        {
            parentT?.children.RemoveAll(c => ReferenceEquals(c, this));
            parentT = parent;
            parent?.children.Add(this);
        }

        /// <summary>The descendant at a '/'-separated path of child names (inactive ones included), or null.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.go.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
            {
                return;
            }
            List<Transform> siblings = parentT.children;
            siblings.RemoveAll(c => ReferenceEquals(c, this));
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Unscale(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
    }

    /// <summary>A Transform with a size; every GameObject here has one. No anchors: rect is centred on the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>The local rectangle: sizeDelta wide and high.</summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}
