/*
 * Keeps the shadow projector on this object 5 units above followObj, updating in the physics step.
 */
using UnityEngine;

public class ProjectorLookAt : MonoBehaviour {

	public GameObject followObj;
	
	private Projector shadowProjector;
	private float offsetY = 5f;
	
	void Awake()
	{
		
		if(followObj == null)
		{
			Debug.LogError("ProjectorLookAt: Did not setup the leg to the script!");
		}
		// followObj must be assigned; Awake only logs when it is missing.
		shadowProjector = gameObject.GetComponent<Projector>();


		
	}
	
	void FixedUpdate ()
	{
		
		if(shadowProjector != null)
		{
			shadowProjector.transform.position = new Vector3(followObj.transform.position.x, followObj.transform.position.y + offsetY, followObj.transform.position.z);
		}
	}
}
