/*
 * Magnet powerup. Started ends each other Magnet in the player's active powerups, attaches the
 * pivot to the skin root and builds a MagnetLogic with acceleration 15. It also subscribes to coin
 * pickups and starts effects and events. Logic then gathers coins in range while the timer runs
 * and pulls tracked coins toward the pivot every frame. Ended unsubscribes, returns the pivot to
 * this object and stops the effects.
 */
using UnityEngine;
using System.Collections;

public class Magnet : Powerup
{

	public Transform pivot;
	public float range = 3f;
	public ParticleSystem particleEffect;
	public GameObject abilityEffectPivot;
	
	private MagnetLogic magnet;
	protected override void Ended()
	{
		this.magnet.PickedUpCoin -= HandlePickedUpCoin;
		
		this.pivot.parent = this.transform;
		this.particleEffect.Stop();
		abilityEffectPivot.SetActive(false);
	}
	
	void HandlePickedUpCoin ()
	{
		this.game.Director.GameEventManager.FireEvent(GameEventType.PickupCoinsWithMagnet);
	}
	
	protected override IEnumerator Logic() {
		// Restores the coin particle interval to 0.05 when the fiber exits, however Logic ends.
		yield return new Fibers.Fiber.OnExit(delegate () {
			// Reset
			Coin.ParticleEffectEvery = 0.05f;
		});
		
		// The timer starts at the Magnet value from the character database and counts down in
		// seconds.
		var timer = this.game.Director.characterDatabase.GetPowerupValue(PowerupType.Magnet, this.game);
		
		while(true) {

			// Coin sucking animation
			Coin.ParticleEffectEvery = 4.35f;
			
			var attractPoint = pivot.transform.position;
						
			// New coins are gathered only while time remains; coins already tracked keep being
			// pulled after that.
			if (timer > 0f) {
				this.magnet.FindCoins(attractPoint);
			}
			
			// Magnetize runs every frame, even on the last one. The loop ends only when the timer
			// is below zero and every tracked coin is picked up, which also holds when no coin is
			// tracked.
			if(this.magnet.Magnetize(attractPoint) == true && timer < 0f) {
				break;
			} else {
				timer -= Time.deltaTime;
				yield return null;
			}
		}
	}
	
	public override void SkateDistanceChanged (int delta)
	{
		this.game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithMagnet, delta);
	}
	protected override void Started()
	{
		// Ends each Magnet found in the player's ActivePowerups list.
		for(int i = 0; i < this.player.ActivePowerups.Count; i++) {
			var powerup = this.player.ActivePowerups[i];
			if(powerup is Magnet) {
				powerup.End();
			}
		}
		
		// Reparenting to the skin root makes the attract point follow the player until Ended puts
		// the pivot back.
		this.pivot.parent = this.player.skinner.skin.rootTransform;
		this.pivot.localPosition = Vector3.zero;
		this.pivot.localRotation = Quaternion.AngleAxis(90f, new Vector3(0,0,1));
		this.magnet = new MagnetLogic(this.game, range, 15f);
		this.magnet.PickedUpCoin += HandlePickedUpCoin;
		this.particleEffect.Play();
		game.Director.Sounds.powerupMagnetCollect.Play();
		game.Director.GameEventManager.FireEvent(GameEventType.PickupMagnet);
		game.Session.NotifyPowerupPickedUp(PowerupType.Magnet, this.game);
		abilityEffectPivot.SetActive(game.IsSpecialAbilityActive(SpecialAbility.BoostMagnet));
	}
	
	/// <summary>
	/// Acceleration and Range forward to the MagnetLogic created in Started, so they need Started
	/// to have run.
	/// </summary>
	public float Acceleration {
		get { return this.magnet.Acceleration; }
		set { this.magnet.Acceleration = value; }
	}
	
	public float Range {
		get { return this.magnet.Range; }
		set { this.magnet.Range = value; }
	}
}
