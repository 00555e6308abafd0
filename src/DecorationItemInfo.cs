/*
 * A single entry in a scrollable decoration list. It reports pointer press and release to its
 * subscribers through `buttonDown` and `buttonUp`, passing its own `index`. It also forwards drag
 * events to the parent ScrollRect, so a drag that starts on an item still scrolls the list. A
 * press finds the "Decoration" object and sets its `PressObjectBlocked` flag, and the release
 * clears that flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DecorationItemInfo : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	[HideInInspector]
	public int index;
	[HideInInspector]
	public string nameDecoration;
	public string labelDecoration;
	public int coins;
	public int gems;
	public bool itemEnabled;

	[HideInInspector]
	public Action<int> buttonDown;
    public Action<int> buttonUp;
	
    private ScrollRect scrollRectParent;
    private DecorationUI decorationUI;

    /// <summary>
    /// Drags over this item reach the scroll view only after this has been called; until then they
    /// are dropped.
    /// </summary>
    public void setScroll(ScrollRect scroll)
    {
        scrollRectParent = scroll;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onItemDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onItemUp();
    }

    public void onItemDown()
    {
        decorationUI = GameObject.Find("Decoration").GetComponent<DecorationUI>();
        decorationUI.PressObjectBlocked = true;

        if (buttonDown != null) buttonDown(index);
    }

    public void onItemUp()
    {
        // `decorationUI` is assigned only in `onItemDown`, so this depends on a press having come
        // before the release.
        decorationUI.PressObjectBlocked = false;

        if (buttonUp != null) buttonUp(index);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollRectParent != null)
            scrollRectParent.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollRectParent != null)
            scrollRectParent.OnEndDrag(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollRectParent != null)
            scrollRectParent.OnBeginDrag(eventData);
    }
}
