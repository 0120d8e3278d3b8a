/*
 * Tells a tap from a swipe using Unity's drag events. Begin records the press position, every
 * OnDrag marks the gesture as scrolling, and end decides between a pointer-up callback and a
 * drag-end callback followed by a left or right callback. There is no distance threshold here: any
 * OnDrag between begin and end makes it a swipe, and the direction comes only from comparing the
 * end x with the begin x. IsEnable false makes all three handlers return early.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class ScrollRectHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	
	public Action OnBeginDragEventCallback;
	public Action OnDragEventCallback;
	public Action OnEndDragEventCallback;
	public Action OnDragtoRight;
	public Action OnDragtoLeft;
	public Action OnPointerUpCallback;
	
	private bool isScrolling;
	
	private Vector2 beginPos;
	private Vector2 endPos;
	
	private AxisEventData axisEvent;
	private bool isEnable = true;
	
	#region IBeginDragHandler implementation
	public void OnBeginDrag (PointerEventData data)
	{
		if(!isEnable) { return; }
		
		beginPos	= data.position;
		
		if(OnBeginDragEventCallback != null){
			OnBeginDragEventCallback();
		}
	}
	#endregion
	
	#region IDragHandler implementation
	public void OnDrag (PointerEventData data)
	{
		if(!isEnable) { return; }
		
		// Set on every drag frame; only OnEndDrag clears it, after a swipe has been reported.
		isScrolling = true;
		
		if(OnDragEventCallback != null){
			OnDragEventCallback();
		}
	}
	#endregion
	
	#region IEndDragHandler implementation
	
	public void OnEndDrag (PointerEventData data)
	{
		
		if(!isEnable) { return; }
		
		// If no OnDrag arrived between begin and end, the gesture is reported as a plain release.
		if(!isScrolling){
			if(OnPointerUpCallback != null){
				OnPointerUpCallback();
			}
		}
		else{
			// The end position is captured only in the swipe branch, since the tap branch does not
			// need it.
			endPos		= data.position;
			
			if(OnEndDragEventCallback != null){
				OnEndDragEventCallback();
			}
			
			if(endPos.x > beginPos.x){
				if(OnDragtoRight != null){
					OnDragtoRight();
				}
			}
			
			// When the x values are equal, neither direction callback fires, only the drag-end
			// one.
			if(endPos.x < beginPos.x){
				if(OnDragtoLeft != null){
					OnDragtoLeft();
				}
			}
			
			isScrolling = false;
		}
	}
	
	#endregion
	
	
	public bool IsEnable {
		get {
			return isEnable;
		}
		
		set {
			this.isEnable = value;
		}
	}
}
