/*
 * Animates a claw with a single progress value from 0 to 1. Four curves turn that value into the
 * claw's position, rotation, scale and opening.
 */
using UnityEngine;


public class Claw : MonoBehaviour
{
	public AnimationCurve PositionCurve;
	public AnimationCurve RotationCurve;
	public AnimationCurve ScaleCurve;
	public AnimationCurve OpenClawsCurve;
	public Transform anchor;
	public ParticleSystem puffParticleSystem;
	public MorphAnimator morphing;

	private float clawOpen;
	private float progress;


	// GETTERS | SETTERS
	public float ClawOpen
	{
		get { return clawOpen; }

		set
		{
			clawOpen = value;
			// The open amount maps onto the first morph channel as 0 to 100: 0.5 gives 50, and
			// values above 1 clamp to 100.
			morphing.channels[0] = Mathf.Clamp( clawOpen * 100, 0f, 100f );
		}
	}

	public Vector3 End { get; set; }
	public Quaternion EndRotation { get; set; }

	public float Progress
	{
		get { return progress; }

		set
		{
			progress = value;
			// Start, End and both rotations must be set before Progress is, since each assignment
			// recomputes the whole pose; scale grows from zero to full size.
			transform.position = Vector3.Lerp( Start, End, PositionCurve.Evaluate( progress ) );
			transform.rotation = Quaternion.Slerp( StartRotation, EndRotation, RotationCurve.Evaluate( progress ) );
			transform.localScale = Vector3.Lerp( Vector3.zero, Vector3.one, ScaleCurve.Evaluate( progress ) );
			ClawOpen = Mathf.Lerp( 0f, 1f, OpenClawsCurve.Evaluate( progress ) );
		}
	}

	public Vector3 Start { get; set; }
	public Quaternion StartRotation { get; set; }


	// METHODS
	public void Puff( Game game )
	{
		game.Director.ParticleEffects.enemiesPuff.Play( puffParticleSystem.transform.position, true );
	}
}
