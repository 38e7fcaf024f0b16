using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Boots the game from its start, skips the intro and starts a run.
	static Game StartRun()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 12", new StringWriter());
		Boot.Command("tap Skip", new StringWriter());
		Boot.Command("wait 4", new StringWriter());
		Game game = GameDirector.Instance.Game;
		game.CurrentState = Game.State.Playing;
		Player.Run(1f);
		return game;
	}

	// The right end of an element's colliders (a rail stays while the player is still on it).
	static float RightEdge(GameElementTraits element)
	{
		float x = element.transform.position.x;
		foreach (Collider collider in element.GetComponentsInChildren<Collider>())
			x = Mathf.Max(x, collider.bounds.max.x);
		return x;
	}

	static List<GameElementTraits> Spawned(GameLevelSpawner spawner)
	{
		var list = new List<GameElementTraits>();
		BetterList<GameElementTraits> elements = spawner.GameElementSpawner.SpawnedElements;
		for (int i = 0; i < elements.size; i++)
			list.Add(elements[i]);
		return list;
	}

	// J8: ground is laid ahead of the player as he runs, with coins on it, the middle ground
	// beside it, and what falls behind the camera goes back to its pool.
	[Fact]
	public void RunStreamsModulesAheadAndDropsThoseBehind()
	{
		Game game = StartRun();
		float spawnedX = game.LevelSpawner.GameElementSpawner.SpawnedPosition.x;
		Assert.True(spawnedX > game.Player.transform.position.x + 10f);
		Assert.Contains(Spawned(game.MiddleGroundSpawner), e => e is Prop);

		Player.Run(5f);

		Assert.True(game.LevelSpawner.GameElementSpawner.SpawnedPosition.x > spawnedX);
		Assert.True(game.Player.IsGrounded());
		float cameraX = game.gameCamera.transform.position.x;
		List<GameElementTraits> spawned = Spawned(game.LevelSpawner);
		Assert.Contains(spawned, e => e is Coin);
		Assert.All(spawned, e => Assert.True(RightEdge(e) >= cameraX - 5f));
		Assert.All(spawned, e => Assert.True(e.gameObject.activeSelf));
	}

	// A pushed level plays its pools the given number of times, then the layer's own level
	// carries on; Reset drops what was pushed.
	[Fact]
	public void PushedLevelPlaysItsCountThenTheOwnLevel()
	{
		Game game = StartRun();
		var spawner = new GameLevelSpawner(game, null, Level("Rail"), LoadModules(), Vector3.zero, new Vector2(-4f, 50f), 0);
		spawner.PushLevel(Level("Start"), 2);
		spawner.GameElementSpawner.Clear(Vector3.zero);

		var names = new List<string>();
		for (float x = 0; x < 100f; x += 20f)
		{
			spawner.Update(null, x);
			names.Add(spawner.GameElementSpawner.CurrentModule.Name);
		}

		Assert.Equal(new[] { "Start", "Start", "Rail", "Rail", "Rail" }, names);
		spawner.GameElementSpawner.Clear(Vector3.zero);
	}

	static ModuleDatabase LoadModules()
	{
		return ModuleDatabase.LoadModuleDatabase("ModuleDatabaseBinary", GameElementDatabase.GetDatabase());
	}

	// A level of the given modules, one pool each.
	static Level Level(params string[] modules)
	{
		var level = new Level();
		level.pools = new List<ModulePool>();
		foreach (string module in modules)
		{
			var item = new ModulePoolItem();
			item.module = module;
			var pool = new ModulePool();
			pool.modules = new List<ModulePoolItem> { item };
			level.pools.Add(pool);
		}
		return level;
	}

	// J22: a travel line runs from its start to its end and is pushed out until it is longer
	// than asked.
	[Fact]
	public void TravelLineJoinsItsEndsAndIsLongEnough()
	{
		TestSetup.ResetPlayer();
		TravelLine.Randomizer = new System.Random(3);
		var line = new GameObject("Line").AddComponent<TravelLine>();

		line.SetEndPoints(new Vector2(0, 0), new Vector2(2, 0), 3f);

		Assert.True(line.GetRealLength() > 3f);
		Assert.True(Vector2.Distance(line.GetPosition(0), new Vector2(0, 0)) < 0.001f);
		Assert.True(Vector2.Distance(line.GetPosition(line.GetLength()), new Vector2(2, 0)) < 0.001f);
	}

	// Runs a level of the modules (names split by spaces) for the given seconds and returns the game.
	static Game RunModule(string modules, float seconds)
	{
		Game.PlayThisLevel = Level(modules.Split(' '));
		try
		{
			Game game = StartRun();
			Player.Run(seconds);
			return game;
		}
		finally
		{
			Game.PlayThisLevel = null;
		}
	}

	static T Find<T>(Game game) where T : GameElementTraits
	{
		return (T)Spawned(game.LevelSpawner).Find(e => e is T);
	}

	// J12: running into a spy cam kills, a traffic cone trips (not one a bomb has blown up), falling
	// into water drowns.
	[Fact]
	public void ObstaclesHitTripAndDrownThePlayer()
	{
		Assert.Equal(GameSession.GameDeathType.Spycam, RunModule("SpyCam", 2f).Session.DeathType);

		Game game = RunModule("Cone", 1.5f);
		Assert.True(game.Player.IsStumbling);
		Assert.False(game.Player.IsDead);

		// A cone a bomb has blown up trips nobody.
		game = RunModule("Cone", 0f);
		new BombLogic(game).BombEnemies(game.Player.transform.position, 20f);
		Player.Run(1.5f);
		Assert.False(game.Player.IsStumbling);

		game = RunModule("Water", 2f);
		Assert.True(game.Player.IsDrowning);
		Assert.Equal(GameSession.GameDeathType.Drowning, game.Session.DeathType);
	}

	// J12: landing on a spy cam breaks it and bounces the player on.
	[Fact]
	public void StompingASpyCamScoresAndJumps()
	{
		Game game = RunModule("SpyCam", 0f);
		while (game.Player.transform.position.x < 8.7f)
			Player.Frame();
		game.Player.Jump();
		Player.Run(2f);

		Assert.False(game.Player.IsDead);
		Assert.True(game.Player.transform.position.x > 12f);
	}

	// J7: the player grinds a rail while on it and stops after it; a jump zone throws him up.
	[Fact]
	public void RailsAreGroundAndJumpZonesJump()
	{
		Game game = RunModule("Rail", 0f);
		Player.Run(0.2f);
		Assert.True(game.Player.IsGrinding);
		Player.Run(1f);
		Assert.False(game.Player.IsGrinding);

		game = RunModule("Jump", 0f);
		float highest = 0f;
		for (int i = 0; i < 45; i++)
		{
			Player.Frame();
			highest = Mathf.Max(highest, game.Player.transform.position.y);
		}
		Assert.True(highest > 1f);
	}

	// J8: the elements of a run: glass breaks, the airplane flies with a named banner (and on
	// after a pause), a watcher turns to the player, an effect plays while spawned.
	[Fact]
	public void LevelElementsPlayTheirParts()
	{
		Game game = RunModule("Glass", 0f);
		WindowGlass glass = Find<WindowGlass>(game);
		for (int i = 0; i < 45 && glass.glassPivot.activeSelf; i++)
			Player.Frame();
		Assert.False(glass.glassPivot.activeSelf);
		Assert.True(glass.particleEffect.activeSelf);

		game = RunModule("Airplane", 0f);
		Airplane plane = Find<Rail>(game).GetComponent<Airplane>();
		float start = plane.transform.position.x;
		Assert.NotEqual("", Find<AirplaneMessage>(game).label.text);
		Boot.Command("key Escape", new StringWriter());
		Player.Run(0.5f);
		Assert.True(game.Paused);
		Boot.Command("key Escape", new StringWriter());
		Player.Run(0.5f);
		Assert.True(plane.transform.position.x > start + 1f);

		game = RunModule("SpyCam", 0.3f);
		Assert.NotEqual(Quaternion.identity, Find<LookAtPlayer>(game).pivotToRotate.rotation);
		Assert.True(Find<SpawnedParticleEffect>(game).GetComponent<ParticleSystem>().isPlaying);
	}

	// J13: the dog jumps for a shield, the racoon for a score doubler, even out of the player's
	// reach, but catches only some of them: one roll each.
	[Theory]
	[InlineData("Dog", "PowerupShield")]
	[InlineData("Racoon", "PowerupScoreDoubler")]
	public void APetCatchesSomeOfItsPowerupsAndLetsOthersGo(string pet, string module)
	{
		Game game = RunModule(module, 0f);
		game.Director.UserSettings.Pets.Current = game.Director.UserSettings.Pets.Create(game.Director.petDatabase.Get(pet));
		Assert.NotNull(game.Director.UserSettings.Pets.CurrentPet);
		var lifted = new List<PowerupItem>();
		int caught = 0, letGo = 0;
		for (int frame = 0; frame < 600; frame++)
		{
			foreach (GameElementTraits element in Spawned(game.LevelSpawner))
			{
				PowerupItem powerup = element as PowerupItem;
				if (powerup != null && powerup.transform.position.y < 2f)
				{
					powerup.transform.position += Vector3.up * 3f;
					lifted.Add(powerup);
				}
			}
			Player.Frame();
			caught += lifted.RemoveAll(powerup => powerup.IsPickedUp);
			letGo += lifted.RemoveAll(powerup => powerup.transform.position.x < game.Player.transform.position.x - 4f);
		}
		Assert.True(caught > 0);
		Assert.True(letGo > 0);
	}

	// J10: a powerup lying in the level is picked up by running through it.
	[Fact]
	public void APowerupInTheLevelIsPickedUpByRunningThroughIt()
	{
		Game game = RunModule("PowerupMagnet", 0f);
		for (int i = 0; i < 60 && !game.Player.IsPowerUpActive(PowerupType.Magnet); i++)
			Player.Frame();
		Assert.True(game.Player.IsPowerUpActive(PowerupType.Magnet));
	}

	// J2, J11, J14: a missed jump over a gap falls to FallingDown, and a continue stands the player
	// up after the gap; with Rebound the player is thrown back up and runs on.
	[Fact]
	public void AMissedJumpFallsAndReboundThrowsThePlayerBackUp()
	{
		Game game = RunModule("Gap Coins Coins", 2f);
		Assert.Equal(Game.State.FallingDown, game.CurrentState);
		TestSetup.Tap("Video");
		Player.Run(2f);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		Assert.True(game.Player.IsGrounded());

		game = RunModule("Gap Coins Coins", 0f);
		game.Player.ActivateBoost(game, new Rebound());
		float lowest = 0f;
		for (int i = 0; i < 120; i++)
		{
			Player.Frame();
			lowest = Mathf.Min(lowest, game.Player.transform.position.y);
		}
		Assert.True(lowest < game.LevelSpawner.GameElementSpawner.SpawnedPosition.y - 10f);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		Assert.True(game.Player.IsGrounded());
		Assert.InRange(game.Player.transform.position.y, -0.1f, 0.1f);
	}

	// J10, J11: the cloud's bridge shows once the cloud is picked up and carries the player over
	// the gap after it, even after a fast fall onto it (the engine sweeps the move); with Rainbow he
	// grinds on it. It blinks in the cloud's last seconds and goes with it, and so does the grind.
	[Fact]
	public void TheCloudsBridgeCarriesThePlayerWhileTheCloudLasts()
	{
		Game game = RunModule("PowerupCloud Coins Coins Coins", 0f);
		CloudBridge bridge = Find<CloudBridge>(game);
		Assert.True(game.Player.IsPowerUpActive(PowerupType.Cloud));
		Assert.True(bridge.pivot.activeSelf);
		Assert.InRange(game.Player.transform.position.x, 8f, 12f);
		game.Player.Move(Vector3.up * 0.6f);
		game.Player.Move(Vector3.down * 2.4f);
		Assert.InRange(game.Player.transform.position.y, -0.01f, 0.01f);
		Player.Run(1f);
		Assert.InRange(game.Player.transform.position.y, -0.1f, 0.1f);
		game.Player.ActivateBoost(game, new RainbowAbility());
		game.Player.Jump();
		Player.Run(1f);
		Assert.True(game.Player.IsGrinding);

		bool blinked = false;
		for (int i = 0; i < 300 && game.Player.IsPowerUpActive(PowerupType.Cloud); i++)
		{
			blinked |= !bridge.blinkableMesh.enabled;
			Player.Frame();
		}
		Assert.True(blinked);
		Player.Frame();
		Assert.False(bridge.pivot.activeSelf);
		Assert.False(game.Player.IsGrinding);
	}

	// J26: the pick-up-all achievement needs each of the five powerups (a second of a kind adds
	// nothing); its progress reads as the count of kinds picked up.
	[Fact]
	public void EachOfTheFivePowerupsCountsTowardsPickingUpAll()
	{
		Game game = RunModule("Coins", 0f);
		Mission all = game.Director.UserSettings.Achievements.ActiveMissions.Find(m => m.Definition.Objective == GameEventType.PickupAllPowerups);
		foreach (string powerup in new[] { "magnet", "shield", "scoredoubler", "rocket" })
		{
			game.UsePowerup(powerup, game.Player);
			game.UsePowerup(powerup, game.Player);
		}
		Assert.False(all.IsComplete);
		Assert.Equal("4/5", all.FormattedProgress(game));
		game.UsePowerup("cloud", game.Player);
		Assert.True(all.IsComplete);
	}

	// J10: the rocket's vacuum takes a powerup it flies over.
	[Fact]
	public void TheRocketsVacuumTakesAPowerupItFliesOver()
	{
		Game game = RunModule("Coins PowerupShield Coins Coins", 0f);
		game.UsePowerup("rocket", game.Player);
		Player.Run(3f);
		Assert.True(game.Player.IsPowerUpActive(PowerupType.Shield));
	}

	// J9, J10: a row of coins pays a coin streak; two powerups in a row pay a powerup streak and
	// fire MultiplePowerupsActivated.
	[Fact]
	public void ACoinRowAndAPowerupPairMakeStreaks()
	{
		Game game = RunModule("Coins", 0f);
		var coinStreaks = 0;
		game.Session.StreakCompleted += (session, bonus, isCoinStreak) => coinStreaks += isCoinStreak ? 1 : 0;
		Player.Run(3f);
		Assert.True(coinStreaks > 0);

		game = RunModule("PowerupPair", 0f);
		var powerupStreaks = 0;
		var multiple = 0;
		game.Session.StreakCompleted += (session, bonus, isCoinStreak) => powerupStreaks += isCoinStreak ? 0 : 1;
		game.Director.GameEventManager.OnEvent += (m, e, amount, absolute, data) => multiple += e == GameEventType.MultiplePowerupsActivated ? 1 : 0;
		Player.Run(1f);
		Assert.Equal(1, powerupStreaks);
		Assert.Equal(1, multiple);
	}

	// J28: once the run has gone the distance of its token, the token is laid ahead of the player;
	// running through it counts for its item, and with enough tokens the menu unlocks the item.
	[Fact]
	public void TheRunsTokenIsLaidAheadAndUnlocksItsItem()
	{
		Game game = RunModule("Coins", 0f);
		TokenManager tokens = game.Director.UserSettings.Tokens;
		for (int i = 0; i < 20 && tokens.TokenThisRun == null; i++)
			tokens.BeginRun(game);
		TokenDefinition token = tokens.TokenThisRun;
		TokenPickup pickup = null;
		for (int i = 0; i < 30 * 120 && tokens.TokenPickedUp == null; i++)
		{
			Player.Frame();
			if (pickup == null && (pickup = Find<TokenPickup>(game)) != null)
				Assert.True(pickup.transform.position.x > game.Player.transform.position.x + 10f);
		}
		Assert.Same(token, tokens.TokenPickedUp);
		Assert.Equal(1, tokens.GetTokenLevel(token.ID));

		tokens.IncrementToken(token.ID, token.Amount - 1);
		game.Player.Hit(GameSession.GameDeathType.Collision);
		for (int i = 0; i < 30 * 10 && game.CurrentState != Game.State.GameOver; i++)
			Player.Frame();
		TestSetup.Tap("Next");
		Player.Run(1f);
		Assert.Equal(tokens.GetTokenEntityName(token), game.Director.UserSettings.Characters.Current.Definition.Name);
		Assert.True(game.GameMenu.GetView<CharacterBoughtView>().gameObject.activeInHierarchy);
	}

	// J28: each run of a session lays its token and counts it, the second one here under the
	// rocket's flight, whose vacuum takes it.
	[Fact]
	public void EachRunOfASessionCountsItsToken()
	{
		Game game = RunModule("Coins", 0f);
		TokenManager tokens = game.Director.UserSettings.Tokens;
		TokenProbabilityTier tier = tokens.GetTokenDefinition("MiaToken").ProbabilityTiers[0];
		tier.ChanceTokenWillSpawnNextRun = 1;
		tier.MinDistance = tier.MaxDistance = 20;
		tokens.BeginRun(game);
		Player.Run(10f);
		Assert.Equal(1, tokens.GetTokenLevel("MiaToken"));

		TestSetup.Tap("Pause");
		TestSetup.Tap("Home");
		Player.Run(1f);
		TestSetup.Tap("Next");
		Player.Run(2f);
		TestSetup.Tap("Play");
		Player.Run(1f);
		game.UsePowerup("rocket", game.Player);
		Player.Run(5f);
		Assert.Equal(2, tokens.GetTokenLevel("MiaToken"));
	}
}
