using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	// Boots the game from its start and, as a new player, starts the tutorial run with Space.
	static Game StartRun()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		Boot.Command("key Space", new StringWriter());
		Player.Run(1f);
		Game game = GameDirector.Instance.Game;
		Assert.Equal(Game.State.Playing, game.CurrentState);
		return game;
	}

	// J7: the player runs by himself; a touch jumps, a second one double jumps.
	[Fact]
	public void PlayerRunsAndJumpsTwiceOnTouch()
	{
		Game game = StartRun();
		GamePlayer player = game.Player;
		float x = player.transform.position.x;
		Player.Run(0.5f);
		Assert.True(player.transform.position.x > x);
		Assert.True(player.IsGrounded());

		float y = player.transform.position.y;
		Boot.Command("press", new StringWriter());
		Boot.Command("release", new StringWriter());
		Player.Frame();
		Player.Frame();
		Assert.True(player.transform.position.y > y);
		Assert.Equal(GamePlayer.State.InAir, player.CurrentState);

		Boot.Command("press", new StringWriter());
		Boot.Command("release", new StringWriter());
		Player.Frame();
		Assert.True(player.DoubleJump);
	}

	// J7: off the ground the player still counts as grounded for five frames (coyote frames).
	[Fact]
	public void GroundGraceLastsFiveFrames()
	{
		Game game = StartRun();
		GamePlayer player = game.Player;
		Assert.True(player.IsGrounded());
		player.controller.Move(Vector3.up * 5f);
		for (int i = 0; i < 5; i++)
			Assert.True(player.IsGrounded());
		Assert.False(player.IsGrounded());
	}

	// J10: a shield absorbs a hit and wears off; two kinds of powerup at once fire
	// MultiplePowerupsActivated.
	[Fact]
	public void ShieldAbsorbsAHitAndTwoPowerupsFireTheEvent()
	{
		Game game = StartRun();
		GamePlayer player = game.Player;
		int multiple = 0;
		game.Director.GameEventManager.OnEvent += (m, e, amount, absolute, data) =>
		{
			if (e == GameEventType.MultiplePowerupsActivated)
				multiple++;
		};

		Powerup shield = game.UsePowerup("shield", player);
		Assert.IsType<Shield>(shield);
		player.Hit(GameSession.GameDeathType.Collision);
		Assert.False(player.IsDead);
		Assert.Equal(0, multiple);

		game.UsePowerup("magnet", player);
		Assert.Equal(1, multiple);

		player.StandingStillDisabled = true;
		Player.Run(16f);
		Assert.True(shield.IsFinished);
	}

	// J10: the score doubler doubles the score multiplier while it lasts.
	[Fact]
	public void ScoreDoublerDoublesTheMultiplierWhileActive()
	{
		Game game = StartRun();
		float multiplier = game.Session.ScoreMultiplier;
		game.UsePowerup("scoredoubler", game.Player);
		Assert.Equal(multiplier * 2, game.Session.ScoreMultiplier);
		game.Player.ClearPowerups();
		Assert.Equal(multiplier, game.Session.ScoreMultiplier);
	}

	// J10: the rocket carries the player at a steady height above the run, not up into the sky.
	[Fact]
	public void RocketFliesAtASteadyHeight()
	{
		Game game = StartRun();
		game.UsePowerup("rocket", game.Player);
		Player.Run(4f);
		Assert.True(game.Player.IsFlying);
		Assert.InRange(game.Player.transform.position.y, 1f, 4f);
	}

	// J11: Rebound cancels the first falling death, and only that one.
	[Fact]
	public void ReboundCancelsTheFirstFallOnly()
	{
		Game game = StartRun();
		Rebound rebound = new Rebound();
		game.Player.ActivateBoost(game, rebound);
		game.Session.TrySetDeathType(GameSession.GameDeathType.Falling, game.Player.transform.position);

		bool cancel = false;
		rebound.OnGameOver(ref cancel);
		Assert.True(cancel);
		cancel = false;
		rebound.OnGameOver(ref cancel);
		Assert.False(cancel);
	}

	// J7, J11: with Rainbow a cloud lays the trail; a cloud taken while the last one's trail fades
	// keeps it on.
	[Fact]
	public void RainbowTrailStaysForACloudTakenWhileItFades()
	{
		Game game = StartRun();
		TrailEffect trail = game.Player.trailEffect;
		game.Player.ActivateBoost(game, new RainbowAbility());
		game.UsePowerup("cloud", game.Player);
		Player.Run(0.5f);
		Assert.True(trail.gameObject.activeSelf);
		game.Player.ClearPowerups();
		Player.Frame();
		game.UsePowerup("cloud", game.Player);
		Player.Run(1f);
		Assert.True(trail.gameObject.activeSelf);
	}

	// J12: when the player dies the helicopter lowers its claw on a rope down to him.
	[Fact]
	public void HelicopterClawComesDownOnTheDeadPlayer()
	{
		Game game = StartRun();
		Rope rope = game.Helicopter.rope;
		Assert.False(rope.gameObject.activeInHierarchy);
		game.Player.Hit(GameSession.GameDeathType.Collision);
		Player.Run(1.5f);
		Assert.True(rope.gameObject.activeInHierarchy);
		Assert.InRange(rope.End.x, game.Player.transform.position.x - 1f, game.Player.transform.position.x + 1f);
		Assert.True(rope.Start.y > rope.End.y + 2f);
	}

	// J13: the dog follows the player in a run.
	[Fact]
	public void DogFollowsThePlayer()
	{
		Game game = StartRun();
		Pet dog = game.Director.UserSettings.Pets.Create(game.Director.petDatabase.Get("Dog"));
		game.Director.UserSettings.Pets.Current = dog;
		GameObject pet = game.Director.UserSettings.Pets.CurrentPet;
		Player.Run(1f);
		Assert.InRange(pet.transform.position.x, game.Player.transform.position.x - 1.5f, game.Player.transform.position.x);
	}

	// J13: the parrot flies back for a coin the player has run past (out of his reach) and
	// collects it for the run.
	[Fact]
	public void ParrotCollectsACoinThePlayerMissed()
	{
		Game game = StartRun();
		game.Director.UserSettings.Pets.Current = game.Director.UserSettings.Pets.Create(game.Director.petDatabase.Get("Parrot"));
		Assert.NotNull(game.Director.UserSettings.Pets.CurrentPet);
		// A jump carries the player over the coins ahead.
		Boot.Command("press", new StringWriter());
		Boot.Command("release", new StringWriter());
		for (int frame = 0; frame < 150; frame++)
		{
			List<Coin> missed = new List<Coin>();
			foreach (GameElementTraits element in game.LevelSpawner.GameElementSpawner.SpawnedElements)
			{
				Coin coin = element as Coin;
				if (coin != null && !coin.IsPickedUp && coin.transform.position.x < game.Player.transform.position.x - 1f)
					missed.Add(coin);
			}
			int coins = game.Session.Coins;
			Player.Frame();
			if (missed.Exists(coin => coin.IsPickedUp))
			{
				Assert.Equal(coins + 1, game.Session.Coins);
				return;
			}
		}
		Assert.Fail("the parrot collected no missed coin");
	}

	// J52: the player's skin plays his run; a touch plays the jump, and the run comes back once he
	// lands.
	[Fact]
	public void TheSkinPlaysTheRunTheJumpAndTheLanding()
	{
		Game game = StartRun();
		AnimationPlayer animations = game.Player.GetComponentInChildren<AnimationPlayer>();
		Assert.Equal("Run", animations.CurrentAnimation.name);
		Boot.Command("press", new StringWriter());
		Boot.Command("release", new StringWriter());
		Assert.Equal("Jump", animations.CurrentAnimation.name);
		Player.Run(1f);
		Assert.Equal(GamePlayer.State.Grounded, game.Player.CurrentState);
		Assert.Equal("Run", animations.CurrentAnimation.name);
	}
}
