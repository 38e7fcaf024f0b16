using System.Collections;
using UnityEngine;

/// <summary>
/// The sky behind a camera: a gradient from the horizon colour to the top colour, starting
/// horizonOffset above the horizon and spreading over horizonDistance.
/// </summary>
public class CameraGradient : MonoBehaviour
{
	public Color topColor = Color.blue;
	public Color horizonColor = Color.white;
	public float horizonDistance = 100f;
	public float horizonOffset;

	/// <summary>
	/// Blends this sky into target's over duration seconds.
	/// </summary>
	public IEnumerator Animate(float duration, CameraGradient target)
	{
		Color sourceTop = topColor;
		Color sourceHorizon = horizonColor;
		float sourceDistance = horizonDistance;
		float sourceOffset = horizonOffset;
		float timer = 0f;

		while (true)
		{
			float t = duration > 0f ? Mathf.Clamp01(timer / duration) : 1f;

			topColor = Color.Lerp(sourceTop, target.topColor, t);
			horizonColor = Color.Lerp(sourceHorizon, target.horizonColor, t);
			horizonDistance = Mathf.Lerp(sourceDistance, target.horizonDistance, t);
			horizonOffset = Mathf.Lerp(sourceOffset, target.horizonOffset, t);

			if (t >= 1f)
				yield break;

			timer += Time.deltaTime;
			yield return null;
		}
	}
}
