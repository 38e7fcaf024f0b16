/*
 * On each enable, places the object at a local position chosen between MinPosition and
 * MaxPosition, with a separate random draw for each axis.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour
{
	public Vector3 MinPosition;
	public Vector3 MaxPosition;
	
	private void OnEnable()
	{
		transform.localPosition = new Vector3(MinPosition.x + (MaxPosition.x - MinPosition.x) * Random.value,
		                                      MinPosition.y + (MaxPosition.y - MinPosition.y) * Random.value,
		                                      MinPosition.z + (MaxPosition.z - MinPosition.z) * Random.value);
	}
}
