/*
 * Fades a full-screen CanvasGroup. On Awake it sets alpha to maxAlpha and tweens it down to
 * minAlpha; FadeToBlack tweens it back up and then runs the caller's callback. Both tweens write
 * alpha only through FadeAlpha.
 */
using UnityEngine;

public class ScreenFaderManager : MonoBehaviour
{
	public CanvasGroup buttonPlane;
	public float minAlpha;
	public float maxAlpha = 1;
	public float fadeOutSpeed = 3;
	public float fadeInSpeed = 1.5f;
	public bool isSceneStarting = true;

	void Awake ()
	{
		buttonPlane = GameObject.Find("screenFader").GetComponent<CanvasGroup>();

		if(isSceneStarting)
		{
			buttonPlane.alpha = maxAlpha;
			FadeToClear();
		}
	}  
	// Update is called once per frame
	void Update ()
	{
	}
	
	void FadeToClear()
	{
		// The speed fields are passed as tween durations in seconds, so a larger value fades more
		// slowly.
		LeanTween.value(gameObject, FadeAlpha, maxAlpha, minAlpha, fadeOutSpeed).setOnComplete(OnFadeToClearComplete);
	}

	/*scene transition animation*/
	/*set to black */
	public void FadeToBlack(System.Action _callback = null)
	{
		LeanTween.value(gameObject, FadeAlpha, minAlpha, maxAlpha, fadeInSpeed).setOnComplete(_callback);
	}

	private void OnFadeToClearComplete()
	{
		if(buttonPlane.alpha <= 0.50f)
			isSceneStarting = false;
	}

	private void FadeAlpha(float _alpha)
	{
		buttonPlane.alpha = _alpha;
	}
}
