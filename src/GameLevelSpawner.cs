using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layer of the world (the level, the middle ground, the background or the clouds): picks
/// the modules of its level, one from each pool in turn, and hands them to its element spawner.
/// Levels pushed on top (the boost start, the tutorial) are played their given number of times
/// before the layer's own level carries on.
/// </summary>
public class GameLevelSpawner
{
	private class LevelEntry
	{
		public Level level;
		public int poolIndex;
		// Times left to play the level through; 0 means for ever.
		public int repeats;
	}

	private Level level;
	private ModuleDatabase modules;
	private List<LevelEntry> stack = new List<LevelEntry>();
	private GameElementSpawner spawner;

	/// <summary>
	/// minMax is the window around the camera's position that is kept spawned, depth the z the
	/// layer is laid at.
	/// </summary>
	public GameLevelSpawner(Game game, GameElementDatabase elements, Level level, ModuleDatabase modules, Vector3 spawnLocation, Vector2 minMax, float depth)
	{
		this.level = level;
		this.modules = modules;
		spawner = new GameElementSpawner(game, NextModule, spawnLocation, minMax, depth);
		Reset();
	}

	public GameElementSpawner GameElementSpawner
	{
		get { return spawner; }
	}

	/// <summary>
	/// The spawner that owns the modules' static geometry: the same one as GameElementSpawner.
	/// </summary>
	public GameElementSpawner ModuleGameElementSpawner
	{
		get { return spawner; }
	}

	/// <summary>
	/// All themes share one middle-ground depth, so one window.
	/// </summary>
	public static Vector2 GetMiddlegroundMinMax(ThemeTypes theme)
	{
		return new Vector2(-10f, 40f);
	}

	public static Vector2 GetBackgroundMinMax(ThemeTypes theme)
	{
		return new Vector2(-30f, 80f);
	}

	/// <summary>
	/// Plays level count times (through all its pools each time) before what was playing.
	/// </summary>
	public void PushLevel(Level level, int count)
	{
		if (level == null)
			return;

		var entry = new LevelEntry();
		entry.level = level;
		entry.repeats = Mathf.Max(1, count);
		stack.Add(entry);
	}

	/// <summary>
	/// Drops pushed levels and starts the layer's own level from its first pool.
	/// </summary>
	public void Reset()
	{
		stack.Clear();

		if (level != null)
		{
			var entry = new LevelEntry();
			entry.level = level;
			stack.Add(entry);
		}
	}

	public void Update(Camera camera, float currentPosition)
	{
		spawner.Update(currentPosition);
	}

	private Module NextModule()
	{
		// A level naming no known module gives up after a few tries instead of looping.
		for (int tries = 0; tries < 16 && stack.Count > 0; tries++)
		{
			LevelEntry entry = stack[stack.Count - 1];
			List<ModulePool> pools = entry.level.pools;

			if (pools == null || pools.Count == 0)
			{
				stack.RemoveAt(stack.Count - 1);
				continue;
			}

			ModulePool pool = pools[entry.poolIndex];
			entry.poolIndex++;

			if (entry.poolIndex >= pools.Count)
			{
				entry.poolIndex = 0;

				if (entry.repeats > 0 && --entry.repeats == 0)
					stack.RemoveAt(stack.Count - 1);
			}

			ModulePoolItem item = pool.PickRandom();
			Module module = item != null ? modules.GetModule(item.module) : null;

			if (module != null)
				return module;

			Debug.LogError("Level names unknown module " + (item != null ? item.module : "(none)"));
		}

		return null;
	}
}
