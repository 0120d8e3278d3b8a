/*
 * Circles this object around the target about world up, at 40 degrees per second, while orbiting
 * is on.
 */
using UnityEngine;

public class Orbit : MonoBehaviour {

	public GameObject target;

	private bool isOrbiting;

	void Start () {
		isOrbiting = false;
	}

	void Update () {
		if(target!= null && isOrbiting) {
			transform.RotateAround(target.transform.position,Vector3.up,40*Time.deltaTime);	
		}
	}

	public void SetOrbitingTarget(GameObject obj) {
		target = obj;
	}

	public void TurnOnOrbit() {
		isOrbiting = true;
		// Faces the target once when turned on, so the target must be set first.
		transform.LookAt(target.transform);
	}

	public void TurnOffOrbit() {
		isOrbiting = false;
	}
}
