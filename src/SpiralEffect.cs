/*
 * Spins several trail renderers around the object to form a spiral. On Start it spawns
 * NumberOfArms copies of TrailObject as children, sizes them from a SphereCollider two levels up
 * the hierarchy, and spaces them evenly on a circle around the object. Update then rotates the
 * object about its local Y axis, carrying the children with it. The trails start hidden, and
 * EnableTrail and DisableTrail switch them by setting trail time.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiralEffect : MonoBehaviour {		
	
	public GameObject TrailObject;
	public int NumberOfArms;
	public float rotateSpeed;
	public float offsetFromCenterMultiplier;
	
	private float offsetFromCenter;
	private float trailStartWidth;
	private float trailEndWidth;
	private List<GameObject> trails;
	private SphereCollider ballCollider;
	/// <summary>
	/// Trail lifetime restored by EnableTrail.
	/// </summary>
	private float defaultTime = 0.5f;

	void Start()
	{
		InitTrails();
		InitTrailsSize();
		InitTrailsPosition();		
	}

	void Update () 
	{	
		RunSpiralTrail();
	}

	public void InitTrails()
	{
		trails = new List<GameObject>();
		for(int i = 0; i < NumberOfArms; i++)
		{
			GameObject trailsObject = (GameObject)Instantiate(TrailObject);
			trailsObject.transform.parent = transform;
			// A negative time keeps the trail hidden until EnableTrail sets defaultTime.
			trailsObject.GetComponent<TrailRenderer>().time = -1;
			trails.Add(trailsObject);	
		}
	}

	public void InitTrailsSize()
	{	
		// Requires a grandparent with a SphereCollider; its radius sets both the widths and the
		// circle size.
		ballCollider = transform.parent.parent.GetComponent<SphereCollider>();
		offsetFromCenter = ballCollider.radius * offsetFromCenterMultiplier;
		for(int i = 0; i < NumberOfArms; i++)
		{	
			// With radius 0.5, trails run from width 0.5 to 0.25; a multiplier of 2 places them 1
			// unit out.
			trails[i].GetComponent<TrailRenderer>().startWidth = ballCollider.radius;
			trails[i].GetComponent<TrailRenderer>().endWidth = (ballCollider.radius/2);
		}
	}

	public void InitTrailsPosition()
	{
		for(int i = 0; i < NumberOfArms; i++)
		{
			//Add 360/NumberOfarms * i (for loop counter) to achieve full circle position, convert to radian			
			float angle = 360f/NumberOfArms * i * (Mathf.PI / 180);

			Vector3 newPos = new Vector3(transform.position.x + Mathf.Sin (angle) * offsetFromCenter, 
										 transform.position.y + Mathf.Cos (angle) * offsetFromCenter, 
										transform.position.z);
	
			trails[i].transform.position = newPos;
			trails[i].transform.rotation = transform.rotation;
		}
	}

	public void RunSpiralTrail()
	{
		// The step is scaled by timeScale, not deltaTime, so the turn is per frame: rotateSpeed 2
		// turns 2 degrees each frame, and a timeScale of 0 stops it.
		transform.Rotate(new Vector3(0, 1, 0), rotateSpeed * Time.timeScale);
	}

	public void RunTornadoTrail()
	{
		// Orbits the parent's position about world Z at 12.5 degrees per frame at normal
		// timeScale; Update does not call this.
		transform.RotateAround(transform.parent.transform.position,  Vector3.forward, 12.5f * Time.timeScale);
	}

	public void DisableTrail()
	{
		for(int i = 0; i < NumberOfArms; i++)
		{
			trails[i].GetComponent<TrailRenderer>().time = -1;
		}
	}

	public void EnableTrail()
	{
		for(int i = 0; i < NumberOfArms; i++)
		{
			trails[i].GetComponent<TrailRenderer>().time = defaultTime;
		}
	}
}
