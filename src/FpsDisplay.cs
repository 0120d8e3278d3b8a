/*
 * Measures frames per second over half-second windows of real time, so time scale does not affect
 * it, and scales per-frame steps by frame rate.
 */
using UnityEngine;

public class FpsDisplay : MonoBehaviour {

	public static FpsDisplay instance;
	private float updateInterval = 0.5f;
	
	private double lastInterval;
	private int frames = 0;
	private float fps;

	void Awake() {
		instance = this;
	}

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	void OnGUI()
	{
	}

	void Update() {
		++frames;

		float timeNow = Time.realtimeSinceStartup;

		if (timeNow > lastInterval + updateInterval) {
			fps = frames / (timeNow - (float)lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}

	public float GetCurrentFPS() {
		return (fps == 0) ? 0.01f : fps;
	}

	public float SetFixedIncrementValue(float v) {
		// Scales a step to a 60 fps baseline: at 30 fps, v = 2 gives 4. Before the first
		// measurement the step is taken at the baseline.
		return (fps == 0) ? v : 60f/fps * v;
	}
}
