using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modules one step of a level picks from, each equally likely.
/// </summary>
[Serializable]
public class ModulePool
{
	public List<ModulePoolItem> modules;

	public ModulePoolItem PickRandom()
	{
		if (modules == null || modules.Count == 0)
			return null;

		return modules[UnityEngine.Random.Range(0, modules.Count)];
	}
}
