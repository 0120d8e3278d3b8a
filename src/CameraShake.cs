/*
 * Shakes the camera it sits on for a moment: each frame of the shake moves it a random small step
 * from where it would be, in real time so that a slowed game still shakes.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float shakeTime = 0.3f;
    public float shakeAmount = 0.1f;

    private float timer;
    private Vector3 offset;

    public void Shake()
    {
        timer = shakeTime;
    }

    void LateUpdate()
    {
        transform.position -= offset;
        offset = Vector3.zero;

        if (timer <= 0f) return;

        timer -= Time.unscaledDeltaTime;
        offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount;
        transform.position += offset;
    }
}
