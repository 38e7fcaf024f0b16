using System;

/// <summary>
/// One entry of a module pool: the name of a module in the module database.
/// </summary>
[Serializable]
public class ModulePoolItem
{
	public string module;
}
