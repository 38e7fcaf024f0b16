using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sucks the powerups lying near the player towards him and picks them up when they reach him;
/// the run's token, which the rocket flies over, is picked up as soon as it is near.
/// </summary>
public class VacuumLogic
{
	private Game game;
	private float rangeSquared;

	private Dictionary<PowerupItem, int> sucked;
	private List<PowerupItem> done;

	public VacuumLogic(Game game, float range)
	{
		this.game = game;
		this.rangeSquared = range * range;
		this.sucked = new Dictionary<PowerupItem, int>();
		this.done = new List<PowerupItem>();
	}

	public void FindObjects(Vector3 attractPoint)
	{
		BetterList<GameElementTraits> elements = game.LevelSpawner.GameElementSpawner.SpawnedElements;

		for (int i = 0; i < elements.size; i++)
		{
			PowerupItem item = elements[i] as PowerupItem;
			TokenPickup token = elements[i] as TokenPickup;

			if (token != null && (token.transform.position - attractPoint).sqrMagnitude < rangeSquared)
				token.PickUp();

			if (item == null || item.IsPickedUp || sucked.ContainsKey(item))
				continue;

			Vector3 diff = item.transform.position - attractPoint;
			diff.z = 0f;

			if (diff.sqrMagnitude < rangeSquared)
				sucked.Add(item, item.SpawnFrameID);
		}
	}

	/// <summary>
	/// Moves each tracked powerup speed units a second towards the point; one within half a unit
	/// is picked up. Powerups respawned meanwhile are dropped.
	/// </summary>
	public void Suck(Vector3 attractPoint, float speed)
	{
		foreach (var entry in sucked)
		{
			PowerupItem item = entry.Key;

			if (item.SpawnFrameID != entry.Value || item.IsPickedUp)
			{
				done.Add(item);
				continue;
			}

			item.transform.position = Vector3.MoveTowards(item.transform.position, attractPoint, speed * Time.deltaTime);

			if ((item.transform.position - attractPoint).sqrMagnitude < 0.25f)
			{
				item.PickUp();
				done.Add(item);
			}
		}

		for (int i = 0; i < done.Count; i++)
			sucked.Remove(done[i]);

		done.Clear();
	}
}
