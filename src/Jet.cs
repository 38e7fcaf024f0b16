using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jet powerup
/// </summary>
public class Jet : Powerup
{

	/// <summary>
	/// The jet engine.
	/// </summary>
	public Transform jetEngine;
	
	/// <summary>
	/// The ability effect pivot.
	/// </summary>
	public GameObject abilityEffectPivot;

	/// <summary>
	/// The rocket sound loop.
	/// </summary>
	AudioSource rocketSoundLoop;
	
	/// <summary>
	/// The magnet.
	/// </summary>
	MagnetLogic magnet;
	
	/// <summary>
	/// The fly logic.
	/// </summary>
	FlyLogic flyLogic;
	
	/// <summary>
	/// The explode enemies.
	/// </summary>
	ExplodeEnemiesLogic explodeEnemies;
	
	/// <summary>
	/// The bomb logic.
	/// </summary>
	BombLogic bombLogic;
	
	/// <summary>
	/// The vacuum logic.
	/// </summary>
	VacuumLogic vacuumLogic;

	/// <summary>
	/// Ends the Powerup
	/// </summary>
	protected override void Ended()
	{
		// Null check also keeps Ended safe if Started never ran.
		if(rocketSoundLoop != null)
		{
			GameObject.Destroy(rocketSoundLoop.gameObject);
			rocketSoundLoop = null;
		}
		
		// Restores the coin particle spacing that Logic sets to 4.35 every frame.
		Coin.ParticleEffectEvery = 0.05f;
		
		game.MovementMultiplier = 1.0f;
		game.Player.OnHit -= HandleGamePlayerOnHit;
		
		flyLogic.End();
		
		game.Session.SuperSkate.LetterIndexChanged -= HandleLetterIndexChanged;
		
		abilityEffectPivot.SetActive(false);
	}
	
	/// <summary>
	/// Handles the game player on hit.
	/// </summary>
	void HandleGamePlayerOnHit (GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		// Zero damage while the rocket is active; unsubscribed in Ended.
		hitInfo.Damage = 0;
	}

	/// <summary>
	/// Handles the super skate letter index changed.
	/// </summary>
	void HandleLetterIndexChanged (GameSessionSuperSkate obj)
	{
		game.Director.GameEventManager.FireEvent(GameEventType.CollectLetterFromRocket);
	}
	
	/// <summary>
	/// Logic coroutine.
	/// </summary>
	protected override IEnumerator Logic()
	{
		// Rocket duration in seconds from the character database; the flight ends once it is below
		// 0.
		float timer = game.Director.characterDatabase.GetPowerupValue(PowerupType.Rocket, game);
		
		flyLogic.Begin(player.transform.position, timer, true, true);

		while(true)
		{			
			// Reassigned every frame, so the change holds for the whole flight.
			Coin.ParticleEffectEvery = 4.35f;
			
			// Eases speed toward 3x, closing the gap by about deltaTime of it each frame.
			game.MovementMultiplier = Mathf.Lerp(game.MovementMultiplier, 3.0f, Time.deltaTime);
		
			Vector3 wantedPlayerPosition = game.gameCamera.transform.TransformPoint(new Vector3(0.0f, 1.0f, 0.0f));
		
			flyLogic.FlyTowards(wantedPlayerPosition);
		
			//magnet the coins
			Vector3 attractPoint = player.transform.TransformPoint(new Vector3(0.0f, 0.5f, 0.0f));
			// Enemies are exploded 2.5 units along x from the attract point.
			Vector3 behindPoint = attractPoint + new Vector3(2.5f, 0.0f, 0.0f);
			magnet.FindCoins(attractPoint);
			magnet.Magnetize(attractPoint, 80.0f);
		
			explodeEnemies.ExplodeEnemies(behindPoint);
			
			vacuumLogic.FindObjects(attractPoint);
			vacuumLogic.Suck(attractPoint, 5.0f);
			// Landing waits for both time up and the fly logic being above ground, so the flight
			// can outlast timer; the blast radius is 9.
			if (timer < 0.0f && flyLogic.IsAboveGround())
			{
				bombLogic.BombEnemies(player.transform.position, 9.0f);
				break;
			}
			
			base.transform.position = player._transform.position;
			
			timer -= Time.deltaTime;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Skates the distance changed
	/// </summary>
	public override void SkateDistanceChanged (int delta)
	{
		game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithRocket, delta);
	}
	
	/// <summary>
	/// Started this instance.
	/// </summary>
	protected override void Started ()
	{
		// Helpers are recreated on every start, so no state carries between pickups.
		magnet = new MagnetLogic(game, 3.0f, 40.0f);
		flyLogic = new FlyLogic(game, player);
		explodeEnemies = new ExplodeEnemiesLogic(game);
		bombLogic = new BombLogic(game);
		vacuumLogic = new VacuumLogic(game, 3);
		
		game.Player.OnHit += HandleGamePlayerOnHit;
		
		game.Director.Sounds.powerupRocketCollect.Play();
		
		// Avoids stacking a second loop if one is still playing.
		if(rocketSoundLoop == null)
		{
			rocketSoundLoop = game.Director.Sounds.powerupRocketLoop.Play();
		}
		
		game.Director.GameEventManager.FireEvent(GameEventType.PickupRocket);
		game.Session.NotifyPowerupPickedUp(PowerupType.Rocket, game);
		
		game.Session.SuperSkate.LetterIndexChanged += HandleLetterIndexChanged;
		
		abilityEffectPivot.SetActive(game.IsSpecialAbilityActive(SpecialAbility.BoostRocket));
	}
}
