using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Animations to yield inside a fiber. Each goes from source to dest over duration seconds of
/// Time.deltaTime, one step a frame, with the progress passed through the curve (null is linear);
/// the first step shows source and the last one lands on dest.
/// </summary>
public static class FiberAnimations
{
	/// <summary>
	/// Seconds of real time in the last frame, for animations that run while the game is paused or
	/// slowed down.
	/// </summary>
	public static float DeltaRealTime
	{
		get { return FiberCtrl.Pool.DeltaRealTime; }
	}

	public static IEnumerator MoveTransform(Transform transform, Vector3 source, Vector3 dest, AnimationCurve curve, float duration)
	{
		return Animate(duration, delegate (float t)
		{
			transform.position = Interpolate(source, dest, Evaluate(curve, t));
		});
	}

	public static IEnumerator MoveLocalTransform(Transform transform, Vector3 source, Vector3 dest, AnimationCurve curve, float duration)
	{
		return Animate(duration, delegate (float t)
		{
			transform.localPosition = Interpolate(source, dest, Evaluate(curve, t));
		});
	}

	public static IEnumerator ScaleTransform(Transform transform, Vector3 source, Vector3 dest, AnimationCurve curve, float duration)
	{
		return Animate(duration, delegate (float t)
		{
			transform.localScale = Interpolate(source, dest, Evaluate(curve, t));
		});
	}

	public static IEnumerator RotateGlobalTransform(Transform transform, Quaternion source, Quaternion dest, AnimationCurve curve, float duration)
	{
		return Animate(duration, delegate (float t)
		{
			transform.rotation = Quaternion.Slerp(source, dest, Evaluate(curve, t));
		});
	}

	/// <summary>
	/// Moves camera from source's position, rotation and field of view to dest's, each through its
	/// own curve.
	/// </summary>
	public static IEnumerator AnimateCamera(Camera camera, Camera source, Camera dest, float duration, AnimationCurve movementCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
	{
		return Animate(duration, delegate (float t)
		{
			camera.transform.position = Interpolate(source.transform.position, dest.transform.position, Evaluate(movementCurve, t));
			camera.transform.rotation = Quaternion.Slerp(source.transform.rotation, dest.transform.rotation, Evaluate(rotationCurve, t));
			camera.fieldOfView = Interpolate(source.fieldOfView, dest.fieldOfView, Evaluate(fieldOfViewCurve, t));
		});
	}

	/// <summary>
	/// Fades the label's alpha from source to dest; its colour stays.
	/// </summary>
	public static IEnumerator FadeUILabel(UILabel label, float source, float dest, AnimationCurve curve, float duration)
	{
		return Animate(duration, delegate (float t)
		{
			Color color = label.color;
			color.a = Interpolate(source, dest, Evaluate(curve, t));
			label.color = color;
		});
	}

	/// <summary>
	/// Calls apply with the progress from 0 to 1, once a frame.
	/// </summary>
	private static IEnumerator Animate(float duration, Action<float> apply)
	{
		// A double, as in Fiber.Wait, so a duration of n frames takes n frames.
		double timer = 0.0;

		while (true)
		{
			apply(duration > 0.0f ? Mathf.Clamp01((float) (timer / duration)) : 1.0f);

			if (timer >= duration)
				break;

			timer += Time.deltaTime;
			yield return null;
		}
	}

	private static float Evaluate(AnimationCurve curve, float progress)
	{
		// A null curve gives linear interpolation.
		return curve == null ? progress : curve.Evaluate(progress);
	}

	// Not clamped, so a curve that overshoots (a bounce) goes past dest.
	private static Vector3 Interpolate(Vector3 source, Vector3 dest, float t)
	{
		return source + (dest - source) * t;
	}

	private static float Interpolate(float source, float dest, float t)
	{
		return source + (dest - source) * t;
	}
}
