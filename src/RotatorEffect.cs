/*
 * Gives each instance its own random spin: Awake picks each axis speed between the Min and Max
 * velocities and flips its sign with even odds, then Update rotates by that speed times frame
 * time.
 */
using System;
using UnityEngine;


public class RotatorEffect : MonoBehaviour
{
    Transform _transform;

	public Vector3 MinRotationVelocity;
    public Vector3 MaxRotationVelocity;
    
    private Vector3 rotationVelocity;

    private void Awake()
    {
        _transform = transform;
        rotationVelocity = new Vector3(
			Mathf.Lerp(MinRotationVelocity.x, MaxRotationVelocity.x, UnityEngine.Random.value),
			Mathf.Lerp(MinRotationVelocity.y, MaxRotationVelocity.y, UnityEngine.Random.value), 
			Mathf.Lerp(MinRotationVelocity.z, MaxRotationVelocity.z, UnityEngine.Random.value));

        // Each axis flips on its own draw, so an x range of 10 to 20 yields a value in -20..-10 or
        // 10..20.
        if (UnityEngine.Random.value < 0.5f) rotationVelocity.x = -rotationVelocity.x;
        if (UnityEngine.Random.value < 0.5f) rotationVelocity.y = -rotationVelocity.y;
        if (UnityEngine.Random.value < 0.5f) rotationVelocity.z = -rotationVelocity.z;
    }

    private void Update()
    {
        _transform.Rotate(rotationVelocity*Time.deltaTime);
    }
}
