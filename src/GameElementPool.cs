using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The instances of one element prefab. They are made up front under the pool root and lent out
/// to the spawners, so no element is instantiated during a run; when the pool runs dry one more is
/// made.
/// </summary>
[Serializable]
public class GameElementPool
{
	public string name;
	public GameObject prefab;
	public int count;

	[NonSerialized]
	public Vector3 size;

	[NonSerialized]
	public Vector3 center;

	[NonSerialized]
	private Transform root;

	[NonSerialized]
	private List<GameElementTraits> all;

	[NonSerialized]
	private List<GameElementTraits> free;

	public void CreateObjects(Transform root, int extraCount)
	{
		this.root = root;
		all = new List<GameElementTraits>();
		free = new List<GameElementTraits>();

		// The box of the prefab around its own origin, for drawing spawned elements.
		Vector3 position = prefab.transform.position;
		Bounds bounds = BoundsHelper.GetBoundsFromGameObject(true, new GameObject[] { prefab });
		size = bounds.size;
		center = bounds.center - position;

		for (int i = 0; i < count + extraCount; i++)
			free.Add(CreateObject());
	}

	private GameElementTraits CreateObject()
	{
		var go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		go.transform.parent = root;
		go.SetActive(false);

		var traits = go.GetComponent<GameElementTraits>();
		all.Add(traits);
		return traits;
	}

	public void DestroyObjects()
	{
		if (all == null)
			return;

		for (int i = 0; i < all.Count; i++)
		{
			if (all[i] != null)
				UnityEngine.Object.Destroy(all[i].gameObject);
		}

		all = null;
		free = null;
	}

	/// <summary>
	/// Deactivates every instance that is not lent out.
	/// </summary>
	public void HideAll()
	{
		if (free == null)
			return;

		for (int i = 0; i < free.Count; i++)
			free[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// Lends out an instance, inactive; the spawner places it and activates it.
	/// </summary>
	public GameElementTraits Spawn()
	{
		if (free.Count == 0)
			return CreateObject();

		var traits = free[free.Count - 1];
		free.RemoveAt(free.Count - 1);
		return traits;
	}

	public void Despawn(GameElementTraits traits)
	{
		traits.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		traits.gameObject.SetActive(false);
		if (free != null)
			free.Add(traits);
	}
}
