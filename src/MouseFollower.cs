/*
 * A marker that follows the cursor in world space and destroys itself once UpdatePosition has not
 * been called for timeToDestroy seconds. StopUpdate freezes it so the countdown runs out.
 * Destruction is reported through OnDestroyCallbackFunctions.
 */
using UnityEngine;
using System;

public class MouseFollower : MonoBehaviour 
{
	private Transform thisTransform;
	private Camera targetCamera;		
	private float countdownTimer;
	private bool isUpdateStopped;

	public float timeToDestroy = 0.5f;
	public Action<MouseFollower> OnDestroyCallbackFunctions;

	private void Awake()
	{	
		thisTransform = transform;
		isUpdateStopped = false;
	}

	private void Update()
	{
		// The timer starts at 0, so if UpdatePosition has not been called before the first Update,
		// the object is destroyed that frame.
		countdownTimer -= Time.deltaTime;
		if (countdownTimer <= 0)
		{	
			Destroy(gameObject);
		}	
	}

	private void OnDestroy()
	{
		OnDestroyCallbackFunctions(this);
	}

	public void UpdatePosition( Camera targetCamera, Vector3 cursorPosition) 
	{
		if (!isUpdateStopped)
		{
			Vector3 pos = targetCamera.ScreenToWorldPoint(cursorPosition);
			// Depth is fixed at 1, whatever z the converted point had.
			pos.z = 1;

			if (thisTransform != null)
			{			
				thisTransform.position = pos;			
				// Each successful move restarts the countdown, so the marker lives 0.5 seconds
				// past its last update by default.
				countdownTimer = timeToDestroy;
			}
		}
	}

	public void StopUpdate()
	{
		isUpdateStopped = true;
	}
}
