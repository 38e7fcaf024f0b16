using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blows up the enemies the flying player runs into: those close to a point in front of him. Each
/// spawned enemy is blown up once.
/// </summary>
public class ExplodeEnemiesLogic
{
	private const float Radius = 2.5f;

	private Game game;

	/// <summary>
	/// The SpawnFrameID each enemy had when blown up; a respawned enemy can be blown up again.
	/// </summary>
	private Dictionary<GameElementTraits, int> exploded;

	public ExplodeEnemiesLogic(Game game)
	{
		this.game = game;
		this.exploded = new Dictionary<GameElementTraits, int>();
	}

	public void ExplodeEnemies(Vector3 point)
	{
		BetterList<GameElementTraits> elements = game.LevelSpawner.GameElementSpawner.SpawnedElements;

		for (int i = 0; i < elements.size; i++)
		{
			GameElementTraits element = elements[i];
			IEnemy enemy = element as IEnemy;

			if (enemy == null || !element.gameObject.activeInHierarchy)
				continue;

			int spawnFrameID;
			if (exploded.TryGetValue(element, out spawnFrameID) && spawnFrameID == element.SpawnFrameID)
				continue;

			Vector3 diff = element.transform.position - point;
			diff.z = 0f;

			if (diff.sqrMagnitude <= Radius * Radius)
			{
				exploded[element] = element.SpawnFrameID;
				enemy.Explode();
			}
		}
	}
}
