/*
 * Randomly varies an Animator's playback speed. Every randomInterval seconds it picks a new target
 * between minSpeed and maxSpeed, and each frame it eases the current speed toward that target.
 */
using UnityEngine;

public class AnimatorSpeedRandom : MonoBehaviour {
    public Animator ani;
    public float minSpeed = 0.5f;
    public float maxSpeed = 1.5f;
    public float randomInterval = 3f;
    public float lerpFactor = 0.1f;
    float _lastRandomTime;
    float _targetSpeed = 1f;
	// Update is called once per frame
	void Update () {
        if (_lastRandomTime + randomInterval < Time.time)
        {
            _lastRandomTime = Time.time;
            _targetSpeed = Random.Range(minSpeed, maxSpeed);
        }
        // Each frame closes lerpFactor of the remaining gap, so with 0.1 a speed of 1 heading for
        // 1.5 becomes 1.05.
        ani.speed = Mathf.Lerp(ani.speed, _targetSpeed, lerpFactor);
	}
}
