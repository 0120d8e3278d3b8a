/*
 * Animates the renderer's main texture offset on an 8-second loop. The first 4 seconds scroll
 * along U, the next second holds, seconds 5 to 7 scroll along V, and the last second holds again.
 * During a hold the offset snaps to (0,0) or (0,0.5) when it lies within 0.1 of a snap point.
 */
using UnityEngine;

public class ElecBoard : MonoBehaviour {
	private int mType;
	float cTime = 0;
	private float uSpeed = 1;
	private float vSpeed = 0.25f;
	private Vector2 aSnapPos = new Vector2(0,0);
	private Vector2 bSnapPos = new Vector2(0,0.5f);
	private float snapRange = 0.1f;
	private float uMax = 1;
	private float vMax = 1;
	private float maxTime = 8;
	private Vector2 curPos = new Vector2(0,0);

	// Update is called once per frame
	void Update () 
	{
		// After passing 8 the timer resets to 0; a frame where cTime is exactly 0 matches no
		// range, so mType keeps its previous value.
		cTime += 1*Time.deltaTime;
		if(cTime > maxTime)
		{
			cTime = 0;		
		}
		
		if(cTime > 0 && cTime <= 4) 
		{
			mType = 1;	
		}
		else if(cTime > 4 && cTime <= 5) 
		{
			mType = 0;	
		}
		else if(cTime > 5 && cTime <= 7) 
		{
			mType = 2;	
		}
		else if(cTime > 7 && cTime <= 8) 
		{
			mType = 0;	
		}
		
		// Per-frame steps: at 60 fps u is about 0.0167, so U wraps once a second; v at 0.25 per
		// second covers 0.5 in the 2-second V phase, reaching bSnapPos.y.
		float u = Time.deltaTime * uSpeed;
		float v = Time.deltaTime * vSpeed;
		
		// Wrapping happens before this frame's move, so the written offset can exceed 1 for one
		// frame (for example 0.99 + 0.02 = 1.01) before it returns to 0.
		if(curPos.x > uMax)
		{
			curPos.x = 0;	
		}
		
		if(curPos.x < 0)
		{
			curPos.x = uMax;	
		}
				
		if(curPos.y > vMax)
		{
			curPos.y = 0;	
		}
		
		if(curPos.y < 0)
		{
			curPos.y = vMax;	
		}
		
		switch(mType)
		{			
			case 0:
				// Holds read the offset back from the material, which replaces this frame's
				// wrapped curPos; for example (1.05, 0.02) then snaps to (0,0) via the second
				// test.
				curPos = renderer.material.mainTextureOffset;
				
				if(curPos.x < snapRange && curPos.x > -snapRange
					&& curPos.y < snapRange && curPos.y > -snapRange)
				{
					curPos = aSnapPos;
				}
				if(curPos.x < 1 + snapRange && curPos.x > 1 - snapRange
					&& curPos.y < snapRange && curPos.y > -snapRange)
				{
					curPos = aSnapPos;
				}
				if(curPos.x < snapRange && curPos.x > -snapRange
					&& curPos.y < bSnapPos.y + snapRange && curPos.y > bSnapPos.y - snapRange)
				{
					curPos = bSnapPos;
				}
				renderer.material.mainTextureOffset = curPos;
				break;
			case 1:
				curPos = new Vector2(curPos.x + u , curPos.y);
				renderer.material.mainTextureOffset = curPos;
				break;
			case 2:
				curPos = new Vector2(curPos.x, curPos.y + v);
				renderer.material.mainTextureOffset = curPos;
				break;
			 
		}
	}
}
