using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a drag over the machine into a swipe down or a swipe left. A disabled listener gets no
/// events, which is how a tutorial of another slot blocks the swipes.
/// </summary>
public class SwipeListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UnityEvent OnSwipeDown;
    public UnityEvent OnSwipeLeft;
    /// <summary>
    /// Shorter drags are not swipes.
    /// </summary>
    public float minSwipeDistance = 50f;

    private Vector2 swipeDistance;

    public void OnBeginDrag(PointerEventData eventData)
    {
        swipeDistance = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        swipeDistance += eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Mathf.Abs(swipeDistance.y) >= Mathf.Abs(swipeDistance.x))
        {
            if (swipeDistance.y <= -minSwipeDistance)
                OnSwipeDown.Invoke();
        }
        else if (swipeDistance.x <= -minSwipeDistance)
        {
            OnSwipeLeft.Invoke();
        }
    }
}
