using UnityEngine;

/// <summary>
/// Marks where a module places an element while the module is edited: shows an instance of the
/// element's prefab under itself while enabled.
/// </summary>
[ExecuteInEditMode]
public class GameElement : MonoBehaviour
{
	public GameObject prefab;

	public GameObject Instance { get; private set; }

	private void OnEnable()
	{
		if (prefab != null && Instance == null)
		{
			Instance = Instantiate(prefab) as GameObject;
			Instance.transform.parent = transform;
			Instance.transform.localPosition = Vector3.zero;
			Instance.transform.localRotation = Quaternion.identity;
		}
	}

	private void OnDisable()
	{
		if (Instance != null)
		{
			DestroyImmediate(Instance);
			Instance = null;
		}
	}
}
