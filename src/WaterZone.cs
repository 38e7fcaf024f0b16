/*
 * Drowns the player the first time the zone is entered after GameEntered, blocks the helicopter,
 * and runs the Flow coroutine on a manual fiber. GameUpdated steps that fiber only after firing,
 * and GameExited terminates it.
 */
using System.Collections;
using UnityEngine;

public class WaterZone : GameElementTraits
{
	public AnimationCurve playerPopUpCurve;
	public ParticleSystem waterEffect;
	private Fibers.Fiber flowFiber;
	private Game game;
	private bool hasFired;

	private void Enter( Collider collider )
	{
		// hasFired makes this trigger run once per game entry.
		if ( game != null && game.Player != null && !hasFired )
		{
			hasFired = true;
			game.Helicopter.ChopperAllowed = false;
			game.Player.Drown();

			flowFiber.Push( Flow() );
		}
	}

	private IEnumerator Flow()
	{
		// Exit callback handed to the fiber that re-enables the helicopter and stops the splash
		// effect.
		yield return new Fibers.Fiber.OnExit( delegate ()
		{
			game.Helicopter.ChopperAllowed = true;

			//Stop water effect
			waterEffect.Stop();
		} );

		Vector3 waterPosition = transform.position;

		yield return FiberHelper.Wait( 0.15f );

		Vector3 sourcePosition = game.Player._transform.position;
		// The player starts 1 unit below the water surface.
		sourcePosition.y = waterPosition.y - 1f;

		Vector3 characterOffset = game.Player.skinner.skin.headTransform.position - game.Player._transform.position;
		Vector3 destPosition = game.Player._transform.position;
		// Target height puts the head 0.07 below the surface, or 0.12 for the Kuro character type.
		destPosition.y = waterPosition.y - characterOffset.y - 0.07f;

		if ( game.Player.skinner.skin.characterType == CharacterType.Kuro )
			destPosition.y -= 0.05f;

		yield return FiberAnimations.MoveTransform( game.Player._transform, sourcePosition, destPosition, playerPopUpCurve, 0.4f );

		//Water effect
		Vector3 playerPos = game.Player._transform.position;
		float time = 0;

		Vector3 centerOfBip = game.Player.skinner.skin.headTransform.position;

		waterEffect.transform.position = new Vector3( centerOfBip.x, waterPosition.y - 0.07f, centerOfBip.z );
		waterEffect.Play();

		// Starting at -π/2 makes sin equal -1, so the bob offset begins at 0 and matches where the
		// move ended. It then ranges from 0 to 0.1 at 2 radians per second.
		time = -Mathf.PI * 0.5f;
		while ( game.Player.IsDead )
		{
			game.Player._transform.position = playerPos + new Vector3( 0f, 0.05f + Mathf.Sin( time ) * 0.05f, 0f );
			time += Time.deltaTime * 2f;

			yield return null;
		}
	}

	protected override void GameEntered( Game game, int moduleIndex )
	{
		this.game = game;
		hasFired = false;
		// The fiber is created once and reused across game entries.
		if ( flowFiber == null )
			flowFiber = new Fibers.Fiber( Fibers.FiberBucket.Manual );

		waterEffect.Stop();
	}

	public override void GameExited( Game game )
	{
		if ( flowFiber != null )
			flowFiber.Terminate();
	}

	public override void GameUpdated()
	{
		if ( hasFired && flowFiber != null )
			flowFiber.Step();
	}
}
