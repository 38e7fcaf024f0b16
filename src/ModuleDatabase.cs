using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The theme's modules, read from one text asset. Each module names the element pool of every
/// element it places; the pools are looked up in the element database while loading, so the
/// database must have made its objects first.
/// </summary>
/// <remarks>
/// Format: {"modules":[{"name":"Flat","end":[20,0,0],"staticGeometry":"Modules/Ground20",
/// "elements":[{"element":"Coin","position":[5,1,0],"rotation":[0,0,0],"scale":[1,1,1],
/// "floats":[0]}]}]}. Missing rotation, scale and floats read as zero, one and none.
/// </remarks>
public class ModuleDatabase : Object
{
	public List<Module> modules = new List<Module>();

	private Dictionary<string, Module> modulesByName = new Dictionary<string, Module>();

	public static ModuleDatabase LoadModuleDatabase(string path, GameElementDatabase elements)
	{
		var asset = ThemeManager.Instance.LoadAsset(path, typeof(TextAsset)) as TextAsset;
		var database = new ModuleDatabase();
		database.name = path;

		var root = MyMiniJSON.jsonDecode(asset.text) as Hashtable;
		foreach (Hashtable moduleData in (ArrayList)root["modules"])
		{
			var module = new Module();
			module.Name = (string)moduleData["name"];
			module.End = ReadVector(moduleData["end"], Vector3.zero);
			module.StaticGeometry = moduleData["staticGeometry"] as string;
			module.Elements = new List<SerializedGameElement>();

			var elementsData = moduleData["elements"] as ArrayList;
			if (elementsData != null)
			{
				foreach (Hashtable elementData in elementsData)
				{
					var element = new SerializedGameElement();
					element.pool = elements.GetPool((string)elementData["element"]);
					if (element.pool == null)
					{
						Debug.LogError("Module " + module.Name + " places unknown element " + elementData["element"]);
						continue;
					}

					element.position = ReadVector(elementData["position"], Vector3.zero);
					element.rotation = ReadVector(elementData["rotation"], Vector3.zero);
					element.scale = ReadVector(elementData["scale"], Vector3.one);
					element.floats = new List<float>();
					var floats = elementData["floats"] as ArrayList;
					if (floats != null)
					{
						foreach (object value in floats)
							element.floats.Add((float)(double)value);
					}
					element.size = element.pool.size;
					element.center = element.pool.center;
					module.Elements.Add(element);
				}
			}

			database.modules.Add(module);
			database.modulesByName[module.Name] = module;
		}

		ThemeManager.Instance.UnloadAsset(asset);
		return database;
	}

	private static Vector3 ReadVector(object data, Vector3 fallback)
	{
		var list = data as ArrayList;
		if (list == null)
			return fallback;

		return new Vector3((float)(double)list[0], (float)(double)list[1], (float)(double)list[2]);
	}

	/// <summary>
	/// Returns null when no module has the name.
	/// </summary>
	public Module GetModule(string name)
	{
		Module module;
		if (name != null && modulesByName.TryGetValue(name, out module))
			return module;

		return null;
	}

	public void Unload()
	{
		modules.Clear();
		modulesByName.Clear();
	}
}
