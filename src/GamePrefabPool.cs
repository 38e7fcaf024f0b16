using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of one prefab under this object, reused: Get hands out a released one (or makes a
/// new one) and Release puts it back.
/// </summary>
public class GamePrefabPool : MonoBehaviour
{
	public GameObject prefab;

	private List<GameObject> free = new List<GameObject>();

	public T Get<T>() where T : Component
	{
		GameObject go;

		if (free.Count > 0)
		{
			go = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			go = Instantiate(prefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = prefab.transform.localScale;
		}

		go.SetActive(true);
		return go.GetComponent<T>();
	}

	public void Release(GameObject go)
	{
		go.SetActive(false);
		free.Add(go);
	}
}
