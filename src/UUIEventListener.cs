/*
 * Forwards EventSystem callbacks from the object it sits on to public Action fields, one field per
 * event type, so callers can subscribe with lambdas. Each interface method invokes its field only
 * when the field is set, and passes the event data on unchanged. Get returns the object's existing
 * listener or adds one, so repeated calls on the same object share the same delegates. The
 * parameter field holds caller data that this class never reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class UUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler,
ISelectHandler, IUpdateSelectedHandler, IDeselectHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, IMoveHandler
{
	/// <summary>
	/// Each field holds a single delegate: assigning with = replaces an earlier subscriber, while
	/// += chains subscribers.
	/// </summary>
	public Action<PointerEventData> onClick;

	public Action<PointerEventData> onDown;

	public Action<PointerEventData> onEnter;

	public Action<PointerEventData> onExit;

	public Action<PointerEventData> onUp;

	public Action<BaseEventData> onSelect;

	public Action<BaseEventData> onUpdateSelect;

	public Action<BaseEventData> onDeSelect;

	public Action<PointerEventData> onDrag;

	public Action<PointerEventData> onDragEnd;

	public Action<PointerEventData> onDrop;

	public Action<PointerEventData> onScroll;

	public Action<AxisEventData> onMove;

	public object parameter;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
			onClick(eventData);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null)
			onDown(eventData);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (onEnter != null)
			onEnter(eventData);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (onExit != null)
			onExit(eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null)
			onUp(eventData);
	}

	/// <summary>
	/// Select, update-select and deselect events reach this object only while the EventSystem has
	/// it selected.
	/// </summary>
	public void OnSelect(BaseEventData eventData)
	{
		if (onSelect != null)
			onSelect(eventData);
	}

	public void OnUpdateSelected(BaseEventData eventData)
	{
		if (onUpdateSelect != null)
			onUpdateSelect(eventData);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		if (onDeSelect != null)
			onDeSelect(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (onDrag != null)
			onDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (onDragEnd != null)
			onDragEnd(eventData);
	}

	public void OnDrop(PointerEventData eventData)
	{
		if (onDrop != null)
			onDrop(eventData);
	}

	/// <summary>
	/// The scroll amount is carried in eventData.scrollDelta.
	/// </summary>
	public void OnScroll(PointerEventData eventData)
	{
		if (onScroll != null)
			onScroll(eventData);
	}

	/// <summary>
	/// Move events come from navigation input and are sent to the currently selected object.
	/// </summary>
	public void OnMove(AxisEventData eventData)
	{
		if (onMove != null)
			onMove(eventData);
	}

	/// <summary>
	/// Get the specified go.
	/// </summary>
	/// <param name="go">Go.</param>
	static public UUIEventListener Get(GameObject go)
	{
		UUIEventListener listener = go.GetComponent<UUIEventListener>();
		// AddComponent runs only when no listener exists, so a second Get on the same object
		// returns the same listener.
		if (listener == null) listener = go.AddComponent<UUIEventListener>();
		return listener;
	}
}
