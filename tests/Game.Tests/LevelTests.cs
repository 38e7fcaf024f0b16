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
		Assert.All(spawned, e => Assert.True(e.transform.position.x >= cameraX - 5f));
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

	static Level Level(string module)
	{
		var item = new ModulePoolItem();
		item.module = module;
		var pool = new ModulePool();
		pool.modules = new List<ModulePoolItem> { item };
		var level = new Level();
		level.pools = new List<ModulePool> { pool };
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
}
