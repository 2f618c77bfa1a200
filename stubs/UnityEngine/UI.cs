// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events). Written from the
// project's calls, not from Unity's source. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas; raycastTarget decides whether it takes pointer input.</summary>
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    /// <summary>Shows a sprite.</summary>
    public class Image : Graphic
    {
        private float fill = 1;

        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }

        /// <summary>How much is shown, clamped to [0, 1].</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    /// <summary>Shows a string.</summary>
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>A control that can be made non-interactable.</summary>
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>A clickable control.</summary>
    public class Button : Selectable
    {
        /// <summary>The event a click raises.</summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Base of UnityEvent; Instantiate gives each copy an empty one.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
    }

    /// <summary>A list of listeners called in the order they were added.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}
