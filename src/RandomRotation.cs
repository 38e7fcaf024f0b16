/*
 * On each enable, sets a local rotation from Euler angles in degrees, each axis drawn separately
 * between MinRotation and MaxRotation. For example, a y range of 0 to 360 allows any heading.
 */
using UnityEngine;

public class RandomRotation: MonoBehaviour
{
	public Vector3 MinRotation;
	public Vector3 MaxRotation;

	private void OnEnable()
	{
		transform.localRotation = Quaternion.Euler(MinRotation.x + (MaxRotation.x - MinRotation.x) * Random.value,
		                                           MinRotation.y + (MaxRotation.y - MinRotation.y) * Random.value,
		                                           MinRotation.z + (MaxRotation.z - MinRotation.z) * Random.value);
	}
}
