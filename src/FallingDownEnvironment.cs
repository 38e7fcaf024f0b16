using UnityEngine;

/// <summary>
/// The theme's baked scene for the fall after the run ends: where the player starts falling,
/// the ground he lands on, the camera that follows him, the landing dust and the slow motion of
/// the fall.
/// </summary>
public class FallingDownEnvironment : MonoBehaviour
{
	public Transform startPosition;
	public Transform GroundPosition;
	public Camera FollowCamera;
	public ParticleSystem landingParticleSystem;
	public AnimationCurve TimeScaleCurve;
}
