/*
 * Fades a full-screen pane in and out by stepping the alpha of its material colour while keeping
 * its red, green and blue, and passes a scene-finished signal to any subscriber. Awake publishes
 * the most recently woken instance as a static handle, and Start hides the pane. The caller runs
 * the two fades as coroutines.
 */
using UnityEngine;
using System.Collections;

public class Fading : MonoBehaviour {

	public static Fading instance;

	private float fadeTime;
	private float alphaOffset = 0.1f;
	public GameObject fadePane;

	public System.Action OnSceneFinished;

	void Awake() {
		instance = this;
	}

	void Start () {
		fadePane.transform.renderer.material.color = new Color(fadePane.transform.renderer.material.color.r, fadePane.transform.renderer.material.color.g, fadePane.transform.renderer.material.color.b, 0);
	}

	void Update () {
	}

	public IEnumerator FadeInEffect() {
		float alphaValue = 0;

		fadePane.transform.renderer.material.color = new Color(fadePane.transform.renderer.material.color.r, fadePane.transform.renderer.material.color.g, fadePane.transform.renderer.material.color.b, 0);

		// Alpha rises by 0.1 each frame, so the fade takes about ten frames whatever the frame
		// rate, and it ends once alpha passes 1.
		while (fadePane.transform.renderer.material.color.a <= 1f) {
			alphaValue+= alphaOffset;
			fadePane.transform.renderer.material.color = new Color(fadePane.transform.renderer.material.color.r, fadePane.transform.renderer.material.color.g, fadePane.transform.renderer.material.color.b, alphaValue);
			yield return null;
		}
	}

	public IEnumerator FadeOutEffect() {
		float alphaValue = 1;

		fadePane.transform.renderer.material.color = new Color(fadePane.transform.renderer.material.color.r, fadePane.transform.renderer.material.color.g, fadePane.transform.renderer.material.color.b, 1);

		// Mirrors the fade-in and ends only after alpha drops below 0.
		while (fadePane.transform.renderer.material.color.a >= 0) {
			alphaValue-= alphaOffset;
			fadePane.transform.renderer.material.color = new Color(fadePane.transform.renderer.material.color.r, fadePane.transform.renderer.material.color.g, fadePane.transform.renderer.material.color.b, alphaValue);
			yield return null;
		}
	}

	public void SceneFinished() {
		if(OnSceneFinished != null)
			OnSceneFinished();
	}
}
