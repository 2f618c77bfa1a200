// Stand-in for Unity's engine: Transform and RectTransform. Written from the project's calls, not
// from Unity's source. Simplification: world position ignores rotation; no anchors or layout.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation, scale and place in the hierarchy; enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        /// <summary>The parent; setting it keeps the world pose.</summary>
        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        /// <summary>The topmost ancestor (self at the root).</summary>
        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null)
                {
                    t = t.parentT;
                }
                return t;
            }
        }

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

        public void SetParent(Transform parent) => SetParent(parent, true);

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

        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.FindIndex(c => ReferenceEquals(c, this));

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

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Enumerates a snapshot of the children, so destroying them while looping is safe.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Unscale(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
    }

    /// <summary>A Transform with a size; every GameObject here has one. No anchors: rect is centred on the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>The local rectangle: centred, sizeDelta wide and high.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        /// <summary>The local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
