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

	/// <summary>
	/// A powerup being sucked in: its spawn, where it was caught and how far along its way it is.
	/// </summary>
	private class SuckedItem
	{
		public int spawnFrameID;
		public Vector3 position;
		public float interpolation;
	}

	private Dictionary<PowerupItem, SuckedItem> sucked;
	private List<PowerupItem> done;

	public VacuumLogic(Game game, float range)
	{
		this.game = game;
		this.rangeSquared = range * range;
		this.sucked = new Dictionary<PowerupItem, SuckedItem>();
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
			{
				SuckedItem entry = new SuckedItem();
				entry.spawnFrameID = item.SpawnFrameID;
				entry.position = item.transform.position;
				sucked.Add(item, entry);
			}
		}
	}

	/// <summary>
	/// Moves each tracked powerup in a straight line from where it was caught to the moving point,
	/// as MagnetLogic.InterpolateCoins does: speed 5 arrives in 0.2 s, however fast the player
	/// goes. One that arrives is picked up; powerups respawned meanwhile are dropped.
	/// </summary>
	public void Suck(Vector3 attractPoint, float speed)
	{
		foreach (var entry in sucked)
		{
			PowerupItem item = entry.Key;
			SuckedItem suckedItem = entry.Value;

			if (item.SpawnFrameID != suckedItem.spawnFrameID || item.IsPickedUp)
			{
				done.Add(item);
				continue;
			}

			suckedItem.interpolation = Mathf.Min(1f, suckedItem.interpolation + Time.deltaTime * speed);
			item.transform.position = Vector3.Lerp(suckedItem.position, attractPoint, suckedItem.interpolation);

			if (suckedItem.interpolation >= 1f)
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
