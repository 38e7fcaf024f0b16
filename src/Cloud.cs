/*
 * A timed cloud powerup that announces its pickup, then counts TimeLeft down each frame until it
 * reaches zero. The starting value comes from the character database's cloud value.
 */
using System.Collections;
using UnityEngine;


public class Cloud : Powerup
{
	// GETTERS | SETTERS
	public float TimeLeft { get; private set; }


	// METHODS
	protected override void Ended()
	{
	}


	protected override IEnumerator Logic()
	{
		TimeLeft = game.Director.characterDatabase.GetPowerupValue( PowerupType.Cloud, game );

		while ( TimeLeft > 0f )
		{
			TimeLeft -= Time.deltaTime;
			yield return null;
		}
	}


	protected override void Started()
	{
		game.Director.GameEventManager.FireEvent( GameEventType.PickupCloud );
		game.Director.Sounds.powerupRainbowCollect.Play();
		game.Session.NotifyPowerupPickedUp( PowerupType.Cloud, game );
	}
}
