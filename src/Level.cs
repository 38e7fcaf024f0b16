using System;
using System.Collections.Generic;

/// <summary>
/// A level is a row of module pools: one module is picked from each pool in turn, and after the
/// last pool the level starts over from the first.
/// </summary>
[Serializable]
public class Level
{
	public List<ModulePool> pools;
}
