/*
 * Plays the airplane sound and flies the plane 35 units along x over 15 seconds of unpaused game
 * time once its trait enters the game. It also fires a grind event when grinding starts on its
 * rail.
 */
using Fibers;
using UnityEngine;
using System.Collections;

public class Airplane : MonoBehaviour
{
	public GameElementTraits trait;
	
	public Rail rail;
	
	private Game game;
	
	/// <summary>
	/// The fiber advances only when Update calls Step, so the flight moves once per frame of this
	/// component.
	/// </summary>
	private Fiber fiber = new Fiber(FiberBucket.Manual);
	
	private void OnEnable ()
	{
		trait.OnEnterGame += HandleTraitOnEnterGame;
		rail.OnGrinding += HandleOnGrinding;
	}

	private void OnDisable ()
	{
		trait.OnEnterGame -= HandleTraitOnEnterGame;
		rail.OnGrinding -= HandleOnGrinding;
	}

	private void HandleTraitOnEnterGame (GameElementTraits trait, Game game)
	{
		// The game is kept so the movement coroutine can read Paused and the grind handler can
		// reach the event manager.
		this.game = game;
		game.Director.Sounds.airplane.Play ();
		fiber.Start (AnimationLogic ());
	}
	
	private IEnumerator MoveTransformInGameTime (Transform transform, Vector3 sourcePosition, Vector3 destPosition, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			// A pause holds the plane where it is until the game goes on.
			while (game.Paused)
				yield return null;
			float progress = Mathf.Clamp01 (timer / duration);
			transform.position = Vector3.Lerp (sourcePosition, destPosition, progress);
			
			// This check comes after the position is set, so the last frame, with timer past
			// duration, puts the plane exactly on destPosition (progress clamped to 1) before the
			// coroutine ends.
			if (timer > duration) 
				yield break;
			timer += Time.deltaTime;
			yield return null;
		}																		
	}
	
	private IEnumerator AnimationLogic ()
	{
		Vector3 destination = transform.position;
		yield return MoveTransformInGameTime (transform, destination, destination + new Vector3 (35f, 0f, 0f), null, 15f);
	}
	
	
	private void Update ()
	{
		fiber.Step ();
	}
	
	private void HandleOnGrinding (Rail rail, bool grinding)
	{
		// Only the start of a grind fires the event; a false value does nothing.
		if (grinding) game.Director.GameEventManager.FireEvent (GameEventType.GrindOnAirplane);
	}
}
