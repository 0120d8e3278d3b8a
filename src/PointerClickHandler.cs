/*
 * Tells a tap from a swipe using pointer down and up events. Down records the mouse position and
 * up measures the straight-line distance moved. Beyond 50 pixels the release counts as a drag: the
 * drag-end callback fires plus a left or right callback by horizontal direction. Otherwise only
 * the pointer-up callback fires. While IsEnable is false, both events return before touching state
 * or callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class PointerClickHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Action OnPointerClickCallback;
	public Action OnPointerDownCallback;
	public Action OnPointerUpCallback;
	public Action OnEndDragEventCallback;
	public Action OnDragtoRight;
	public Action OnDragtoLeft;

	private Vector3 beginPos;
	private Vector3 currPos;
	private Vector3 endPos;
	private bool isScrolling;
	private bool isEnable = true;
	private float dragOffset = 50f;

	#region IPointerDownHandler and IPointerUpHandler implementation
	
	public void OnPointerDown (PointerEventData eventData)
	{
		if(!isEnable) { return; }
		
		// Input.mousePosition gives the pointer in screen pixels, and the same source is read on
		// release so both points are comparable.
		beginPos	= Input.mousePosition;
		
		if(OnPointerDownCallback != null){
			OnPointerDownCallback();
		}
	}
	
	public void OnPointerUp (PointerEventData eventData){
		
		if(!isEnable) { return; }
		
		endPos		= Input.mousePosition;
		// Example: down at (100,200) and up at (180,210) is about 80.6 pixels apart, over 50, so
		// it counts as a drag to the right; up at (130,200) is 30 pixels away and counts as a tap.
		if(Vector3.Distance(endPos, beginPos) > dragOffset){
			isScrolling	= true;
		}
		
		if(!isScrolling){
			if(OnPointerUpCallback != null){
				OnPointerUpCallback();
			}
		}
		else{
			if(OnEndDragEventCallback != null){
				OnEndDragEventCallback();
			}
			
			if(endPos.x > beginPos.x){
				if(OnDragtoRight != null){
					OnDragtoRight();
				}
			}
			
			// A long purely vertical move has equal x values, so only OnEndDragEventCallback
			// fires, with no direction.
			if(endPos.x < beginPos.x){
				if(OnDragtoLeft != null){
					OnDragtoLeft();
				}
			}
			
			// Reset so the next release is judged afresh as a tap unless it again exceeds the
			// offset.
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
