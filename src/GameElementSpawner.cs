using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays modules one after another from a spawn position and keeps the elements of the modules
/// within a window around the camera's position spawned: elements are taken from their pools as
/// the window reaches them, stepped every update, and given back once they fall behind it or ask
/// to be despawned. A module is dropped, with its static geometry, once its end is behind the
/// window.
/// </summary>
public class GameElementSpawner
{
	private class SpawnedModule
	{
		public Module module;
		public int index;
		public Vector3 origin;
		public GameElementTraits[] templates;
		public GameElementTraits[] instances;
		public bool[] done;
		public GameObject staticGeometry;
	}

	private Game game;
	private Func<Module> nextModule;
	private Vector2 minMax;
	private float depth;
	private Vector3 defaultLocation;
	private Vector3 spawnedPosition;
	private int moduleCount;
	private List<SpawnedModule> modules = new List<SpawnedModule>();
	private BetterList<GameElementTraits> spawnedElements = new BetterList<GameElementTraits>();
	private SerializerHelper serializer = new SerializerHelper();
	private Dictionary<string, List<GameObject>> freeStaticGeometry = new Dictionary<string, List<GameObject>>();
	private List<GameObject> allStaticGeometry = new List<GameObject>();

	/// <summary>
	/// Draws the boxes of spawned elements as debug lines.
	/// </summary>
	public bool DrawBoxes = true;

	/// <summary>
	/// minMax is the window around the camera's position, depth the z of this layer; nextModule
	/// gives the module to lay next, or null when there is none.
	/// </summary>
	public GameElementSpawner(Game game, Func<Module> nextModule, Vector3 location, Vector2 minMax, float depth)
	{
		this.game = game;
		this.nextModule = nextModule;
		this.minMax = minMax;
		this.depth = depth;
		defaultLocation = location;
		spawnedPosition = location;
	}

	/// <summary>
	/// The module the last update's position lies in, or null.
	/// </summary>
	public Module CurrentModule { get; private set; }

	public BetterList<GameElementTraits> SpawnedElements
	{
		get { return spawnedElements; }
	}

	/// <summary>
	/// Where the next module will be laid.
	/// </summary>
	public Vector3 SpawnedPosition
	{
		get { return spawnedPosition; }
	}

	/// <summary>
	/// Where the first laid module that starts after x begins, or where the next one will be laid.
	/// </summary>
	public Vector3 GetModuleStartAfter(float x)
	{
		for (int m = 0; m < modules.Count; m++)
		{
			if (modules[m].origin.x > x)
				return modules[m].origin;
		}

		return spawnedPosition;
	}

	/// <summary>
	/// Despawns everything and lays the next modules from location.
	/// </summary>
	public void Clear(Vector3 location)
	{
		for (int i = modules.Count - 1; i >= 0; i--)
			RemoveModule(i);

		spawnedPosition = location;
		moduleCount = 0;
		CurrentModule = null;
	}

	public void ClearWithDefaultLocation()
	{
		Clear(defaultLocation);
	}

	public void DestroyStaticGeometry()
	{
		Clear(defaultLocation);

		for (int i = 0; i < allStaticGeometry.Count; i++)
		{
			if (allStaticGeometry[i] != null)
				UnityEngine.Object.Destroy(allStaticGeometry[i]);
		}

		allStaticGeometry.Clear();
		freeStaticGeometry.Clear();
	}

	/// <summary>
	/// Lays the next modules at this height, so the layer follows another one up and down.
	/// </summary>
	public void SetYSpawnPosition(float y)
	{
		spawnedPosition.y = y;
	}

	public void Update(float currentPosition)
	{
		Vector2 window = new Vector2(currentPosition + minMax.x, currentPosition + minMax.y);

		while (spawnedPosition.x <= window.y)
		{
			Module module = nextModule();
			if (module == null)
				break;

			AddModule(module);
		}

		CurrentModule = null;

		for (int m = 0; m < modules.Count; m++)
		{
			SpawnedModule spawned = modules[m];
			if (spawned.origin.x <= currentPosition && currentPosition < spawned.origin.x + spawned.module.End.x)
				CurrentModule = spawned.module;

			for (int i = 0; i < spawned.instances.Length; i++)
			{
				if (spawned.done[i])
					continue;

				float x = spawned.origin.x + spawned.module.Elements[i].position.x;
				GameElementTraits instance = spawned.instances[i];

				if (instance == null)
				{
					if (spawned.templates[i].ShouldSpawn(ref window, x))
						Spawn(spawned, i);
				}
				else if (instance.WantsToBeDespawned || instance.ShouldDespawn(ref window, x + RightEdge(spawned.module.Elements[i])))
				{
					Despawn(spawned, i);
					spawned.done[i] = true;
				}
				else
				{
					instance.GameUpdated();

					if (DrawBoxes)
					{
						SerializedGameElement element = spawned.module.Elements[i];
						BoundsHelper.DrawBounds(new Bounds(instance.transform.position + element.center, element.size), Color.green, 0);
					}
				}
			}
		}

		// Modules behind the window go once none of their elements is out any more.
		for (int m = modules.Count - 1; m >= 0; m--)
		{
			SpawnedModule spawned = modules[m];
			if (spawned.origin.x + spawned.module.End.x < window.x && !HasInstances(spawned))
				RemoveModule(m);
		}
	}

	private void AddModule(Module module)
	{
		var spawned = new SpawnedModule();
		int count = module.Elements.Count;
		spawned.module = module;
		spawned.index = moduleCount++;
		spawned.origin = spawnedPosition + new Vector3(0, 0, depth);
		spawned.templates = new GameElementTraits[count];
		spawned.instances = new GameElementTraits[count];
		spawned.done = new bool[count];

		for (int i = 0; i < count; i++)
			spawned.templates[i] = module.Elements[i].pool.prefab.GetComponent<GameElementTraits>();

		if (!string.IsNullOrEmpty(module.StaticGeometry))
		{
			spawned.staticGeometry = TakeStaticGeometry(module.StaticGeometry);
			if (spawned.staticGeometry != null)
			{
				spawned.staticGeometry.transform.position = spawned.origin;
				spawned.staticGeometry.SetActive(true);
			}
		}

		modules.Add(spawned);
		spawnedPosition += module.End;
	}

	private void RemoveModule(int index)
	{
		SpawnedModule spawned = modules[index];

		for (int i = 0; i < spawned.instances.Length; i++)
		{
			if (spawned.instances[i] != null)
				Despawn(spawned, i);
		}

		if (spawned.staticGeometry != null)
		{
			spawned.staticGeometry.SetActive(false);
			freeStaticGeometry[spawned.module.StaticGeometry].Add(spawned.staticGeometry);
		}

		modules.RemoveAt(index);
	}

	private GameObject TakeStaticGeometry(string path)
	{
		List<GameObject> free;
		if (!freeStaticGeometry.TryGetValue(path, out free))
		{
			free = new List<GameObject>();
			freeStaticGeometry[path] = free;
		}

		if (free.Count > 0)
		{
			GameObject go = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			return go;
		}

		var prefab = ThemeManager.Instance.LoadAsset(path, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Missing static geometry " + path);
			return null;
		}

		var instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
		allStaticGeometry.Add(instance);
		return instance;
	}

	private static bool HasInstances(SpawnedModule spawned)
	{
		for (int i = 0; i < spawned.instances.Length; i++)
		{
			if (spawned.instances[i] != null)
				return true;
		}

		return false;
	}

	private void Spawn(SpawnedModule spawned, int index)
	{
		SerializedGameElement element = spawned.module.Elements[index];
		GameElementTraits traits = element.pool.Spawn();
		Transform transform = traits.transform;

		transform.position = spawned.origin + element.position;
		transform.rotation = Quaternion.Euler(element.rotation);
		transform.localScale = element.scale;

		serializer.SetLists(element.floats);
		serializer.BeginLoad();
		traits.Load(serializer);
		traits.PrefabCreated();

		traits.gameObject.SetActive(true);
		MeasureColliders(element, traits);
		traits.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		traits.EnterGame(game, spawned.index);

		spawned.instances[index] = traits;
		spawnedElements.Add(traits);
	}

	/// <summary>
	/// The element's box as its colliders now stand (a rail's length is only known once loaded),
	/// hidden ones too (a cloud bridge is hidden while no cloud is active).
	/// </summary>
	private static void MeasureColliders(SerializedGameElement element, GameElementTraits traits)
	{
		Collider[] colliders = traits.GetComponentsInChildren<Collider>(true);
		if (colliders.Length == 0)
			return;

		Bounds bounds = colliders[0].bounds;
		for (int i = 1; i < colliders.Length; i++)
			bounds.Encapsulate(colliders[i].bounds);

		element.size = bounds.size;
		element.center = bounds.center - traits.transform.position;
	}

	/// <summary>
	/// An element goes only once its right edge is behind the window, not while the player is on it.
	/// </summary>
	private static float RightEdge(SerializedGameElement element)
	{
		return Mathf.Max(0f, element.center.x + element.size.x * 0.5f);
	}

	private void Despawn(SpawnedModule spawned, int index)
	{
		GameElementTraits traits = spawned.instances[index];
		spawned.instances[index] = null;
		spawnedElements.Remove(traits);

		traits.GameExited(game);
		spawned.module.Elements[index].pool.Despawn(traits);
	}
}
