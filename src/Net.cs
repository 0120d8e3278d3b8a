/*
 * Drives the net's Animator when something hits it. Initialize must run first: it finds the
 * Animator on "badminton_net" and derives a top height, a mid height and a horizontal threshold
 * from the collider bounds. RunHitNetAnimation sets Ball_Direction from the impact's z sign, then
 * fires one of six triggers chosen by horizontal band and upper or lower half. ButtonClicked fires
 * a trigger directly by number.
 */
using UnityEngine;

public class Net : MonoBehaviour {
	
	public Animation targetNetAnimation;

	private float netHeight;
	private float partialSizeX;
	private float partialOffsetX;
	private Animator netAnimator;
	
	private float maxX;
	private float maxX1;
	private float midY;
	
	public void Initialize()
	{
		netAnimator = GameObject.Find("badminton_net").GetComponent<Animator>();
		
		// Half the collider height, added to the pivot for netHeight and removed again for midY;
		// with a height of 2 and position y 1, netHeight is 2 and midY is 1.
		float range = collider.bounds.size.y * 0.5f;
		netHeight = transform.position.y + range;
		
		maxX = collider.bounds.extents.x;
		// One third of the half-width; for extents.x 3 this is 1, so x above 1 is Right, below -1
		// is Left, and anything else is Center.
		maxX1 = maxX / 3;
		
		midY = netHeight - range;
	}
	
	public void RunHitNetAnimation(Vector3 _impactPoint)
	{
		Vector3 impactPosition = _impactPoint;
		float x = impactPosition.x;
		float y = impactPosition.y;
		float z = impactPosition.z;
		
		int direction = 0;

		// Any z that is not positive, including exactly 0, gives direction 1.
		if(z > 0)
		{
			netAnimator.SetInteger("Ball_Direction", -1);
		}
		else
		{
			netAnimator.SetInteger("Ball_Direction", 1);
		}

		// Thresholds are measured from world x = 0, not from the net's position, and y exactly at
		// midY counts as Bottom.
		if(x > 0)
		{
			if(x > maxX1)
			{
				//Right
				if(y > midY)
				{
					//Top
					direction = 3;
				}
				else
				{
					//Bottom
					direction = 6;
				}
			}
			else
			{
				//Center
				if(y > midY)
				{
					//Top
					direction = 1;
				}
				else
				{
					//Bottom
					direction = 4;
				}
			}
		}
		else if(x < -maxX1)
		{
			//Left
			if(y > midY)
			{
				//Top
				direction = 2;
			}
			else
			{
				//Bottom
				direction = 5;
			}
		}
		else
		{
			//Center
			if(y > midY)
			{
				//Top
				direction = 1;
			}
			else
			{
				//Bottom
				direction = 4;
			}
		}

		PlayNetAnimation(direction);
	}

	public void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.name == "Ball")
		{
		}
	}

	/// <summary>
	/// Values outside 1 to 6 set no trigger.
	/// </summary>
	public void PlayNetAnimation(int _value)
	{
		switch(_value)
		{
			case 1:
				netAnimator.SetTrigger("Top_Center");
				break;
			case 2:
				netAnimator.SetTrigger("Top_Left");
				break;
			case 3:
				netAnimator.SetTrigger("Top_Right");
				break;
			case 4:
				netAnimator.SetTrigger("Bottom_Center");
				break;
			case 5:
				netAnimator.SetTrigger("Bottom_Left");
				break;
			case 6:
				netAnimator.SetTrigger("Bottom_Right");
				break;
		}
	}

	/// <summary>
	/// Holds 0 until Initialize has run.
	/// </summary>
	public float GetNetHeight()
	{
		return netHeight;
	}

	public void ButtonClicked(int _value)
	{
		PlayNetAnimation(_value);
	}
}
