/*
 * Runs as a boost that saves the player from one fall. OnGameOver cancels the first game over
 * caused by falling and sets a flag, which lets Logic leave its wait loop. Logic then shows a
 * message, plays effects, and flies the player toward a point above the camera while hit damage is
 * zeroed and enemies ahead explode. After 1.3 seconds, and only once the player is above ground,
 * flight ends and enemies are bombed. Ended restores the movement, controls, coin effect spacing
 * and hit handling.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class Rebound : BoostBehaviour
{
	private ExplodeEnemiesLogic explodeEnemies;

	private FlyLogic flyLogic;

	private bool gameOverReached;

	private Vector3 playerFallingPosition;

	private bool rainbowActivated;

	protected override void Ended()
	{
		game.Player.StandingStillDisabled = false;
		flyLogic.End();
		game.MovementMultiplier = 1f;
		game.ControlsEnabled = true;
		Coin.ParticleEffectEvery = 0.05f;
		if (rainbowActivated)
		{
			game.Player.trailEffect.TurnOff();
		}
		game.Player.OnHit -= HandleGamePlayerOnHit;
	}

	void HandleGamePlayerOnHit (GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		// Zeroes the damage of every hit while the rescue runs. Ended removes this handler.
		hitInfo.Damage = 0;
	}

	protected override IEnumerator Logic()
	{
		while (!gameOverReached)
		{
			yield return null;
		}
		yield return null;
		InGameUI ingameView = this.game.GameMenu.GetView<InGameUI>();
		if (ingameView != null)
		{
			ingameView.messages.ShowMessage(string.Format(Language.Get("POWERUP_ACTIVATED"), Language.Get("REBOUND")), 2f);
		}
		ParticleSystem shockwave = this.game.Director.ParticleEffects.shockwave.Play(this.player.transform.position, true);
		if (shockwave != null)
		{
			// The shockwave is parented to the player so it follows the flight.
			shockwave.transform.parent = this.player.transform;
		}
		this.game.Director.Sounds.boyTrick.Play();
		this.game.Director.Sounds.characterSuperSkateActivated.Play();
		float timer = 1.3f;
		this.rainbowActivated = true;
		this.game.Player.trailEffect.TurnOn();
		this.flyLogic.Begin(this.player.transform.position, timer, false, false);
		game.Player.OnHit += HandleGamePlayerOnHit;
		while (true)
		{
			Coin.ParticleEffectEvery = 4.35f;
			// Eases the movement multiplier toward 3. At 60 fps, the first frame takes it from 1
			// to about 1.03.
			this.game.MovementMultiplier = Mathf.Lerp(this.game.MovementMultiplier, 3f, Time.deltaTime);
			// The target is one unit up along the camera's local y axis.
			Vector3 wantedPlayerPosition = this.game.gameCamera.transform.TransformPoint(new Vector3(0f, 1f, 0f));
			this.flyLogic.FlyTowards(wantedPlayerPosition);
			Vector3 attractPoint = this.player.transform.TransformPoint(new Vector3(0f, 0.5f, 0f));
			// Enemies explode around a point 2.5 units along x from a spot half a unit up the
			// player.
			this.explodeEnemies.ExplodeEnemies(attractPoint + new Vector3(2.5f, 0f, 0f));
			// Both conditions are required, so flight continues past 1.3 seconds until the player
			// is above ground.
			if (timer < 0f && this.flyLogic.IsAboveGround())
			{
				break;
			}
			timer -= Time.deltaTime;
			yield return null;
		}
		this.game.MovementMultiplier = 1f;
		this.flyLogic.End();
		BombLogic bomb = new BombLogic(this.game);
		bomb.BombEnemies(this.player.transform.position, 9f);
	}

	public override void OnGameOver(ref bool cancelGameover)
	{
		// Only a falling death is cancelled, and only once, so a second fall ends the game.
		if (game.Session.DeathType == GameSession.GameDeathType.Falling && !gameOverReached)
		{
			cancelGameover = true;
			gameOverReached = true;
			this.player.StandingStillDisabled = true;
		}
	}

	public override int OnGameOverPriority()
	{
		return 100;
	}

	/// <summary>
	/// Resets the flags, so each activation can rescue one fall.
	/// </summary>
	protected override void Started()
	{
		this.flyLogic = new FlyLogic(this.game, this.player);
		this.explodeEnemies = new ExplodeEnemiesLogic(this.game);
		this.gameOverReached = false;
		this.rainbowActivated = false;
	}
}
