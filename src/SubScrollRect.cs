/*
 * A ScrollRect that handles drags itself and also forwards every drag phase to an optional master
 * ScrollRect, so a nested scroll view and its parent move together. Wheel scrolling is not applied
 * locally at all and goes only to the master.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SubScrollRect : ScrollRect
{
    public ScrollRect masterScrollRect;
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (masterScrollRect != null)
        {
            masterScrollRect.OnDrag(eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (masterScrollRect != null)
        {
            masterScrollRect.OnBeginDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (masterScrollRect != null)
        {
            masterScrollRect.OnEndDrag(eventData);
        }
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);
        if (masterScrollRect != null)
        {
            masterScrollRect.OnInitializePotentialDrag(eventData);
        }
    }

    /// <summary>
    /// No base call here, so with no master assigned, scroll wheel input is dropped.
    /// </summary>
    public override void OnScroll(PointerEventData data)
    {
        if (masterScrollRect != null)
        {
            masterScrollRect.OnScroll(data);
        }
    }
}
