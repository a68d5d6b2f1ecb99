using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of its object (down, up, drag) to the onTouch* callbacks. Get adds it
/// to an object once.
/// </summary>
public class EventTriggerListener : MonoBehaviour
{
    public Action<GameObject, PointerEventData> onTouchDown;
    public Action<GameObject, PointerEventData> onTouchUp;
    public Action<GameObject, PointerEventData> onTouchMove;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onTouchDown != null) onTouchDown(gameObject, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onTouchUp != null) onTouchUp(gameObject, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onTouchMove != null) onTouchMove(gameObject, eventData);
    }
}
