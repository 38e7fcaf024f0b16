/*
 * While enabled, keeps scaling the object from zero up to its original local scale over duration
 * along curve, and restores that scale when the fiber is terminated on disable.
 */
using UnityEngine;
using System.Collections;

public class TransformAnimator : MonoBehaviour
{
	public float duration = 0.5f;
	public AnimationCurve curve;
	private Fibers.Fiber fiber;
	private IEnumerator Animator ()
	{
		Vector3 localScale = transform.localScale;
		yield return new Fibers.Fiber.OnExit (() => {
			transform.localScale = localScale;
		});
		while (true) {
			yield return FiberAnimations.ScaleTransform (transform, Vector3.zero, localScale, curve, duration);
		}
	}
	private void OnDisable ()
	{
		this.fiber.Terminate ();
	}
	private void OnEnable ()
	{
		this.fiber = new Fibers.Fiber (Animator (), Fibers.FiberBucket.Manual);
	}
	private void Update ()
	{
		if (this.fiber != null) {
			this.fiber.Step ();
		}
	}
}
