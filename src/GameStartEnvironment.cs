using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The theme's baked start scene: the menu's street with its camera, the marker cameras it moves
/// between (intro, idle, boards, events), the places of the characters and the pet, and where
/// the first module of a run is laid.
/// </summary>
public class GameStartEnvironment : MonoBehaviour
{
	/// <summary>
	/// The scene's only rendering camera; the other cameras only mark poses for it.
	/// </summary>
	public new Camera camera;

	public Camera IdleCamera;
	public Camera BoardCamera;
	public Camera EventCamera;
	public Camera IntroCamera;
	public Camera IntroCamera2;
	public float IntroCameraDuration = 3f;
	public AnimationCurve IntroCameraCurve;
	public float AlignToIdleDuration = 1f;
	public AnimationCurve AlignToIdleCurve;

	/// <summary>
	/// Seconds the camera takes to move to another marker camera.
	/// </summary>
	public float FadeDuration = 0.5f;

	public Transform ModuleSpawnLocation;
	public Transform locationFocus;
	public Transform locationPrev;
	public Transform locationNext;
	public Transform petLocation;
	public Transform[] characterLocations;

	private Fiber fadeFiber;

	public void Initialize(Game game)
	{
		Camera[] markers = { IdleCamera, BoardCamera, EventCamera, IntroCamera, IntroCamera2 };
		for (int i = 0; i < markers.Length; i++)
		{
			if (markers[i] != null && markers[i] != camera)
				markers[i].enabled = false;
		}
	}

	/// <summary>
	/// Called when the main menu shows again: a camera move left from the last visit stops.
	/// </summary>
	public void BackInMainMenu()
	{
		if (fadeFiber != null)
			fadeFiber.Terminate();
	}

	/// <summary>
	/// Moves the camera from where it is to the target's pose.
	/// </summary>
	public IEnumerator FadeCamera(Camera target)
	{
		var curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

		return FiberAnimations.AnimateCamera(camera, camera, target, FadeDuration, curve, curve, curve);
	}

	/// <summary>
	/// Starts moving the camera to the target, replacing a move under way.
	/// </summary>
	public void FadeToCamera(Camera target)
	{
		if (fadeFiber == null)
			fadeFiber = new Fiber(FiberBucket.Update);

		fadeFiber.Start(FadeCamera(target));
	}

	public Transform[] GetCharacterLocationTransforms()
	{
		return characterLocations;
	}
}
