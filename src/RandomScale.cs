/*
 * On each enable, sets a local scale from one random factor, so every axis moves together between
 * MinScale and MaxScale.
 */
using UnityEngine;

public class RandomScale: MonoBehaviour
{
	public Vector3 MinScale;
	public Vector3 MaxScale;

	private void OnEnable()
	{
		transform.localScale = Vector3.Lerp(MinScale, MaxScale, Random.value);
	}
}
