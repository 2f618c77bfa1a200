// Stand-in for Unity's engine: GameObject, its components and its activation. Written from the
// project's calls, not from Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named node of the scene holding components; its transform is always a RectTransform.</summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal readonly RectTransform rect;
        [NonSerialized] private bool active;
        [NonSerialized] private bool dying;

        public GameObject(string name) : this(true, name)
        {
        }

        private GameObject(bool active, string name)
        {
            this.name = name;
            this.active = active;
            rect = new RectTransform();
            Attach(rect);
            FrameLoop.objects.Add(this);
        }

        /// <summary>A GameObject whose lifecycle has not run, for Instantiate.</summary>
        internal static GameObject CreateRaw(string name, bool active) => new GameObject(active, name);

        public Transform transform => rect;
        public bool activeSelf => active;

        /// <summary>Active itself and every ancestor active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = rect; t != null; t = t.parentT)
                {
                    if (!t.go.active || t.go.destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Sets the active flag, sending Awake/OnEnable or OnDisable down the hierarchy as it changes.</summary>
        public void SetActive(bool value)
        {
            if (!destroyed && active != value)
            {
                bool was = activeInHierarchy;
                active = value;
                HierarchyChanged(was);
            }
        }

        /// <summary>Runs activation or deactivation if activeInHierarchy changed from was.</summary>
        internal void HierarchyChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (!was && now)
            {
                ActivateTree();
            }
            else if (was && !now)
            {
                DeactivateTree();
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component (first the ones its RequireComponent attributes name), with its serialized
        /// fields filled as Unity does, awaking it if the GameObject is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (destroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return rect;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.types)
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Cloner.Fill(c, componentType, 0);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => First<T>(Collect<T>(true, true, false));
        public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));

        /// <summary>Depth first, self first; skips GameObjects not active in hierarchy unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) => First<T>(Collect<T>(includeInactive, true, true));

        /// <summary>Depth first, self first; skips GameObjects not active in hierarchy unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, false, true).ToArray();

        private static T First<T>(List<T> found) => found.Count > 0 ? found[0] : default;

        private List<T> Collect<T>(bool includeInactive, bool firstOnly, bool children, List<T> found = null)
        {
            found = found ?? new List<T>();
            if (destroyed || (!includeInactive && !activeInHierarchy))
            {
                return found;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    found.Add(t);
                    if (firstOnly)
                    {
                        return found;
                    }
                }
            }
            for (int i = 0; children && i < rect.children.Count && !(firstOnly && found.Count > 0); i++)
            {
                rect.children[i].go.Collect(includeInactive, firstOnly, true, found);
            }
            return found;
        }

        /// <summary>Parent before children, components in the order added: Awake once, then OnEnable.</summary>
        internal void ActivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && activeInHierarchy)
                {
                    b.Activate();
                }
            }
            foreach (Transform child in rect.children.ToArray())
            {
                if (child.go.activeInHierarchy)
                {
                    child.go.ActivateTree();
                }
            }
        }

        /// <summary>For a hierarchy that left activity: OnDisable for each live behaviour, and its coroutines stop.</summary>
        internal void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    b.Deactivate();
                    FrameLoop.StopAll(b);
                }
            }
            foreach (Transform child in rect.children.ToArray())
            {
                if (child.go.active)
                {
                    child.go.DeactivateTree();
                }
            }
        }

        /// <summary>OnDisable, then OnDestroy down the hierarchy; then all of it counts as destroyed.</summary>
        internal void DestroyTree()
        {
            if (dying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Gather(tree);
            tree.ForEach(g => g.dying = true);
            if (activeInHierarchy)
            {
                DeactivateTree();
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && !b.destroyed)
                    {
                        FrameLoop.StopAll(b);
                        if (b.awoken)
                        {
                            b.Send(Behaviour.OnDestroy);
                        }
                    }
                }
            }
            rect.SetParentRaw(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                FrameLoop.objects.RemoveAll(o => ReferenceEquals(o, g));
            }
        }

        private void Gather(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in rect.children)
            {
                child.go.Gather(tree);
            }
        }
    }
}
