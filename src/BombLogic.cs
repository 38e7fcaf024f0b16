using UnityEngine;

/// <summary>
/// Blows up every enemy of the level within a radius, as a bomb going off.
/// </summary>
public class BombLogic
{
	private Game game;

	public BombLogic(Game game)
	{
		this.game = game;
	}

	public void BombEnemies(Vector3 position, float radius)
	{
		float radiusSquared = radius * radius;
		BetterList<GameElementTraits> elements = game.LevelSpawner.GameElementSpawner.SpawnedElements;

		for (int i = 0; i < elements.size; i++)
		{
			IEnemy enemy = elements[i] as IEnemy;

			if (enemy == null || !elements[i].gameObject.activeInHierarchy)
				continue;

			Vector3 diff = elements[i].transform.position - position;
			diff.z = 0f;

			if (diff.sqrMagnitude <= radiusSquared)
				enemy.Explode();
		}

		game.Director.ParticleEffects.shockwave.Play(position, true);
	}
}
