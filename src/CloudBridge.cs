/*
 * Shows the rainbow bridge while the cloud powerup is active or the player's flying-ended timer is
 * still running, checking on game entry and on every update. When it turns off, it stops its
 * particles and sends the player an exit for each collider it recorded.
 */
using System.Collections.Generic;
using UnityEngine;


public class CloudBridge : GameElementTraits
{
	public GameObject pivot;
	public MeshRenderer blinkableMesh;
	public ParticleSystem particleSystem;

	private float elapsed;
	private Game game;
	// The colliders on the rainbow: a hidden trigger sends them no exit, so the bridge does.
	private List<Collider> inside = new List<Collider>();


	// METHODS
	private void CheckForChange()
	{
		Powerup powerup = game.Player.GetActivePowerupFromType( PowerupType.Cloud );
		bool enabled = powerup != null || game.Player.FlyingEndedTimer > 0f;

		if ( powerup != null )
		{
			Cloud cloud = (Cloud)powerup;

			if ( cloud.TimeLeft < 2f )
			{
				// In the last two seconds the mesh blinks with a 0.2 second period; it is visible
				// while the sine is above -0.5, about two thirds of each period.
				blinkableMesh.enabled = Mathf.Sin( cloud.TimeLeft * Mathf.PI * 10 ) > -0.5f;
			}
			else
			{
				blinkableMesh.enabled = enabled;
			}
				
		}
		else
		{
			blinkableMesh.enabled = enabled;
		}

		if ( !enabled )
		{
			// Backwards, as each Exit takes its collider off the list; no copy is made each frame.
			for ( int i = inside.Count - 1; i >= 0; i-- )
			{
				Exit( inside[i] );
			}
		}

		pivot.SetActive( enabled );

		if ( enabled && !particleSystem.isPlaying )
		{
			particleSystem.Play();
		}
		else if ( !enabled && particleSystem.isPlaying )
		{
			particleSystem.Stop();
		}
	}


	private void Enter( Collider collider )
	{
		// Without a game or player the collider is not recorded, and Exit likewise does nothing.
		if ( game != null && game.Player != null )
		{
			inside.Add( collider );
			game.Player.EnterRainbow( collider.GetInstanceID() );
		}
	}


	private void Exit( Collider collider )
	{
		if ( game != null && game.Player != null )
		{
			inside.Remove( collider );
			game.Player.ExitRainbow( collider.GetInstanceID() );
		}
	}


	protected override void GameEntered( Game game, int moduleIndex )
	{
		this.game = game;
		CheckForChange();
	}


	public override void GameExited( Game game )
	{
		// Leaving the game only stops the particles; the inside list and the player's rainbow
		// state are left as they are.
		particleSystem.Stop();
	}


	public override void GameUpdated()
	{
		CheckForChange();
	}
}
