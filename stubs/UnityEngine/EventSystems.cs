// Stand-in for Unity's EventSystems handler interfaces and event data, written from the project's
// calls, not from Unity's source. Pointer at the bottom is the host's part, NOT a Unity API: it stands
// in for the EventSystem's dispatch for the example and the tests.
using System;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>Data of an event sent by the event system.</summary>
    public class BaseEventData
    {
    }

    /// <summary>Data of a pointer event (the host makes it; Unity's constructor takes an EventSystem).</summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 delta { get; set; }
    }

    /// <summary>The host's input (not Unity API): sends pointer events to a target as the EventSystem would.</summary>
    public static class Pointer
    {
        private static GameObject dragged;
        private static PointerEventData dragData;

        /// <summary>True when target is alive, its GameObject active in hierarchy, it is enabled if a
        /// Behaviour, and the Graphic on its GameObject, if any, has raycastTarget on.</summary>
        public static bool Hits(Component target)
        {
            if (Object.IsDead(target) || !target.gameObject.activeInHierarchy || (target is Behaviour b && !b.enabled))
            {
                return false;
            }
            UI.Graphic graphic = target.GetComponent<UI.Graphic>();
            return graphic == null || graphic.raycastTarget;
        }

        /// <summary>If Hits, calls OnPointerDown on every enabled handler of target's GameObject; whether any got it.</summary>
        public static bool Down(Component target)
        {
            PointerEventData data = new PointerEventData();
            return Hits(target) && Deliver<IPointerDownHandler>(target.gameObject, h => h.OnPointerDown(data));
        }

        /// <summary>If Hits, starts a drag on target's GameObject and calls OnBeginDrag; whether any handler got it.</summary>
        public static bool BeginDrag(Component target)
        {
            if (!Hits(target))
            {
                return false;
            }
            dragged = target.gameObject;
            PointerEventData data = dragData = new PointerEventData();
            return Deliver<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
        }

        /// <summary>Moves the current drag by delta and calls OnDrag on the object it began on, if still alive.</summary>
        public static void Drag(Component target, Vector2 delta)
        {
            PointerEventData data = dragData;
            if (!Object.IsDead(dragged))
            {
                data.delta = delta;
                Deliver<IDragHandler>(dragged, h => h.OnDrag(data));
            }
        }

        /// <summary>Calls OnEndDrag on the object the drag began on (even if no longer hit) and ends the drag.</summary>
        public static void EndDrag(Component target)
        {
            GameObject end = dragged;
            PointerEventData data = dragData;
            Reset();
            if (!Object.IsDead(end))
            {
                data.delta = Vector2.zero;
                Deliver<IEndDragHandler>(end, h => h.OnEndDrag(data));
            }
        }

        internal static void Reset() => (dragged, dragData) = (null, null);

        /// <summary>Calls each live, enabled handler on the GameObject, logging what they throw.</summary>
        private static bool Deliver<T>(GameObject target, Action<T> send) where T : class
        {
            bool delivered = false;
            foreach (Component c in target.components.ToArray())
            {
                if (c.destroyed || !(c is T handler) || (c is Behaviour b && !b.isActiveAndEnabled))
                {
                    continue;
                }
                delivered = true;
                try
                {
                    send(handler);
                }
                catch (Exception e)
                {
                    FrameLoop.LogException(e, c.GetType().Name + " pointer handler");
                }
            }
            return delivered;
        }
    }
}
