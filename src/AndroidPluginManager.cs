using UnityEngine;

/// <summary>
/// Creates the Java objects of the game's Android plugins, so every plugin is made the same way.
/// </summary>
public static class AndroidPluginManager
{
	public static AndroidJavaObject GetPlugin(string className)
	{
		return new AndroidJavaObject(className);
	}
}
