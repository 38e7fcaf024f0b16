/*
 * Runs as a boost that listens to the player's PowerupUsed and RainbowHit events while it is
 * active. Each rainbow hit turns grinding on or off for that collider ID and records the ID in a
 * set, so Ended can switch off grinding for any collider still touched. A Cloud powerup turns on
 * the trail and doubles the score multiplier until that powerup ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;

public class RainbowAbility : BoostBehaviour
{
	private HashSet<int> rainbowCollisions;

	protected override void Ended()
	{
		player.PowerupUsed -= HandlePowerupUsed;

		player.RainbowHit -= HandleRainbowHit;
		foreach (int id in rainbowCollisions)
		{
			player.SetGrinding(id, false);
		}
	}

	void HandleEnded(Powerup powerUp)
	{
		powerUp.OnEnded -= HandleEnded;

		game.Player.trailEffect.TurnOff();
		// This halves the multiplier to undo the doubling applied in HandlePowerupUsed, and it
		// unsubscribes first so it runs once per powerup.
		game.Session.ScoreMultiplier = game.Session.ScoreMultiplier/2;
	}

	void HandlePowerupUsed (GamePlayer player, Powerup powerup)
	{
		if (powerup.powerupType == PowerupType.Cloud)
		{
			game.Player.trailEffect.TurnOn();
			powerup.OnEnded += HandleEnded;
			game.Session.ScoreMultiplier = game.Session.ScoreMultiplier*2;
		}
	}

	void HandleRainbowHit (GamePlayer player, int colliderID, bool enter)
	{
		if (enter)
		{
			rainbowCollisions.Add(colliderID);
			player.SetGrinding(colliderID, true);
		}
		else
		{
			rainbowCollisions.Remove(colliderID);
			player.SetGrinding(colliderID, false);
		}
	}

	protected override IEnumerator Logic()
	{
		while (true)
		{
			yield return null;
		}
	}

	protected override void Started()
	{
		player.PowerupUsed += HandlePowerupUsed;

		player.RainbowHit += HandleRainbowHit;
		// Ended walks this set, so Started must run before Ended.
		rainbowCollisions = new HashSet<int>();
	}
}
