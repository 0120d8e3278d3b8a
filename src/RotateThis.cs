/*
 * Spins this object rotateSpeed degrees per frame about its up axis.
 */
using UnityEngine;

public class RotateThis : MonoBehaviour {
	
	public float rotateSpeed;
	
	
	// Update is called once per frame
	void Update() 
	{
		transform.Rotate(Vector3.up, rotateSpeed);
	}
}
