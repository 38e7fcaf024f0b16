using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The powerups of the game, each a prefab under a GUID that the level's PowerupItems name.
/// </summary>
public class PowerupDatabase : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public string guid;
		public Powerup prefab;
	}

	public List<Entry> powerups = new List<Entry>();

	/// <summary>
	/// The prefab's powerup for the GUID, or null when none has it.
	/// </summary>
	public Powerup GetPowerupFromID(string guid)
	{
		for (int i = 0; i < powerups.Count; i++)
		{
			if (powerups[i].guid == guid)
				return powerups[i].prefab;
		}

		return null;
	}

	/// <summary>
	/// A new instance of the powerup for the GUID; an unknown GUID throws.
	/// </summary>
	public Powerup CreatePowerUp(string guid)
	{
		Powerup prefab = GetPowerupFromID(guid);

		if (prefab == null)
			throw new ArgumentException("Unknown powerup " + guid);

		GameObject go = (GameObject)Instantiate(prefab.gameObject);
		go.name = prefab.name;

		return go.GetComponent<Powerup>();
	}
}
