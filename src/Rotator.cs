/*
 * Spins the object each frame by the given degrees per second about X, Y and Z, applied to either
 * the local or the world rotation.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public float xDegreesPerSecond = 1;
	public float yDegreesPerSecond;
	public float zDegreesPerSecond;
	public bool localSpace;

	void Update () {
		float delta = Time.deltaTime;
		Quaternion rotate = Quaternion.Euler(xDegreesPerSecond * delta, yDegreesPerSecond * delta, zDegreesPerSecond * delta);
		if (localSpace) transform.localRotation *= rotate;
		else transform.rotation *= rotate;
	}
	
}
