/*
 * Shows a tutorial hint and plays its animation, with coroutines that can tween a child named
 * Finger between two vectors. Start caches that child and its starting angles, so the child must
 * exist. StartGuide and StopGuide use isPlaying to ignore repeated calls, and StopGuide also
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Indication : MonoBehaviour {
	public delegate void MyFunction();

	private RectTransform indicationObj;//contents the animation to animate
	
	private Vector3 startFrom;
	private Vector3 from = new Vector3(0,0,0);//starting angle!
	private Vector3 to = new Vector3(0,0,0);//finishing angle
	
	private float intervalTime = 0;
	private float repeatRate = 0;
	
	private bool isPlaying = false;
	
	// Use this for initialization
	void Start () {
		indicationObj = transform.Find("Finger").GetComponent<RectTransform>();//immediately contents the animation we need to move
		startFrom = indicationObj.eulerAngles;
	}

	public void HideGuide() {
		this.gameObject.SetActive(false);
	}

	public void StartGuide(Vector3 _byAngle, float _inTime, float _repeatRate) {
		if(isPlaying) return;
		this.gameObject.SetActive(true);

		// Only the clip named IndicatorAnimation is started here; the angle, time and rate
		// arguments are not passed on.
		StartCoroutine(ExtensionMethods.Play(animation, "IndicatorAnimation"));
		isPlaying = true;
	}

	public void StopGuide() {
		if(!isPlaying) return;
		isPlaying = false;
		HideGuide();
	}
	
	public IEnumerator CustomInvokeRepeating(object[] _obj) {
		yield return null;
		
		MyFunction method = (MyFunction)_obj[0];
		float interval = (float)_obj[1];
		float counter = 0;
		while (true)
		{
			// The counter gains 0.01 per frame, not per second, so an interval of 0.5 calls the
			// method about every 50 frames. The first call comes after one full interval.
			counter+=0.01f;
			
			if (counter >= interval)
			{
				counter = 0;
			}
			
			if(counter == 0)
				method();
			
			yield return null;
		}
	}
	
	public void Guide() {
		object[] _objs = new object[]{repeatRate};//specific value from VIEW script
		StopCoroutine("RotateObj");
		StartCoroutine("RotateObj", _objs);
	}

	public IEnumerator RotateObj(object[] _obj) {//if you wanna use it universal way
		float inTime = (float)_obj[0];

		float t = 0.0f;
		// t advances by unscaled frame time over inTime, so the tween ignores Time.timeScale and
		// lasts inTime seconds.
		while (t < 1.0f) {
			indicationObj.eulerAngles = MyMath.Lerp(from, to, t);
			yield return null;
			t += Time.unscaledDeltaTime/ inTime;//just mult by fps, to get rotation quanter
		}
	}

	public IEnumerator MoveObj(object[] _obj) {//if you wanna use it universal way
		float inTime = (float)_obj[0];
		
		float t = 0.0f;
		while (t < 1.0f) {
			indicationObj.transform.position = MyMath.Lerp(from, to, t);
			yield return null;
			t += Time.unscaledDeltaTime/ inTime;//just mult by fps, to get rotation quanter
		}
	}

}
