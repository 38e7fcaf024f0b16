using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The particle effects played in a run (puffs, shockwaves, coin sparkles). Each effect keeps a
/// few instances of its prefab, made on Initialize, and plays the next one where asked.
/// </summary>
[Serializable]
public class ParticleEffects
{
	[Serializable]
	public class Effect
	{
		public GameObject prefab;
		public int count = 3;

		private List<ParticleSystem> instances;
		private int next;
		private Transform root;

		public void Initialize(Transform root)
		{
			this.root = root;
			instances = new List<ParticleSystem>();

			if (prefab == null)
				return;

			for (int i = 0; i < count; i++)
			{
				GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
				go.transform.parent = root;
				go.SetActive(false);

				ParticleSystem system = go.GetComponent<ParticleSystem>();
				if (system != null)
					instances.Add(system);
			}
		}

		public void Deinitialize()
		{
			if (instances != null)
			{
				for (int i = 0; i < instances.Count; i++)
				{
					if (instances[i] != null)
						UnityEngine.Object.Destroy(instances[i].gameObject);
				}
			}

			instances = null;
		}

		/// <summary>
		/// Plays the next instance at the position, taking it back from where a caller parented it;
		/// restart clears what it still shows. Null when the effect is not loaded.
		/// </summary>
		public ParticleSystem Play(Vector3 position, bool restart)
		{
			if (instances == null || instances.Count == 0)
				return null;

			ParticleSystem system = instances[next];
			next = (next + 1) % instances.Count;

			if (system == null)
				return null;

			system.transform.parent = root;
			system.transform.position = position;
			system.gameObject.SetActive(true);

			if (restart)
				system.Clear();

			system.Play();

			return system;
		}
	}

	public Effect enemiesPuff;
	public Effect shockwave;
	public Effect shockwaveShield;
	public Effect coinPickup;

	private GameObject root;

	/// <summary>
	/// Makes the instances of every effect for the loaded theme.
	/// </summary>
	public void Initialize(PrefabCache prefabCache)
	{
		root = new GameObject("ParticleEffects");

		Effect[] effects = All();
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i] != null)
				effects[i].Initialize(root.transform);
		}
	}

	public void Deinitialize()
	{
		Effect[] effects = All();
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i] != null)
				effects[i].Deinitialize();
		}

		if (root != null)
		{
			UnityEngine.Object.Destroy(root);
			root = null;
		}
	}

	private Effect[] All()
	{
		return new Effect[] { enemiesPuff, shockwave, shockwaveShield, coinPickup };
	}
}
