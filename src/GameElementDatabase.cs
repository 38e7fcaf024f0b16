using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every element a theme's modules can place, one pool per element, on the theme's
/// "Game/GameElementDatabase" prefab. One database is in use at a time.
/// </summary>
public class GameElementDatabase : MonoBehaviour
{
	public List<GameElementPool> pools;

	private static GameElementDatabase database;

	private Dictionary<string, GameElementPool> poolsByName;

	public static GameElementDatabase GetDatabase()
	{
		if (database == null)
		{
			var prefab = ThemeManager.Instance.LoadAsset("Game/GameElementDatabase", typeof(GameObject)) as GameObject;
			database = prefab.GetComponent<GameElementDatabase>();
		}

		return database;
	}

	/// <summary>
	/// Forgets the database in use, so the next GetDatabase loads the current theme's.
	/// </summary>
	public static void ResetDatabase()
	{
		database = null;
	}

	/// <summary>
	/// Makes each pool's instances under root: its own count plus extraCount more.
	/// </summary>
	public void CreateObjects(Transform root, int extraCount)
	{
		poolsByName = new Dictionary<string, GameElementPool>();

		for (int i = 0; i < pools.Count; i++)
		{
			pools[i].CreateObjects(root, extraCount);
			poolsByName[pools[i].name] = pools[i];
		}
	}

	public void DestroyObjects()
	{
		for (int i = 0; i < pools.Count; i++)
			pools[i].DestroyObjects();
	}

	public GameElementPool GetPool(string name)
	{
		GameElementPool pool;
		if (poolsByName != null && poolsByName.TryGetValue(name, out pool))
			return pool;

		return null;
	}

	public void HideAll()
	{
		for (int i = 0; i < pools.Count; i++)
			pools[i].HideAll();
	}
}
