/*
 * Moves the object on the ground plane with the arrow keys, scaled by frame time. Left wins over
 * Right and Up over Down when both are held, but one horizontal and one vertical key combine into
 * diagonal motion.
 */
using UnityEngine;

public class TestingMoveControl : MonoBehaviour
{

    /// <summary>
    /// Units per second; e.g. at 50 frames per second each step is 0.04.
    /// </summary>
    float velocity = 2f;
    
    // Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKey(KeyCode.LeftArrow))
        {
			transform.position = new Vector3(this.transform.position.x - (velocity * Time.deltaTime), this.transform.position.y, this.transform.position.z);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
			transform.position = new Vector3(this.transform.position.x + (velocity * Time.deltaTime), this.transform.position.y, this.transform.position.z);
        }
        
        if (Input.GetKey(KeyCode.UpArrow))
        {
			transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + (velocity * Time.deltaTime));
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
			transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - (velocity * Time.deltaTime));
        }
	}


}
