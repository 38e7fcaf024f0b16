using UnityEngine;

namespace DradaVel
{
	/// <summary>
	/// Loads a resource of the build by its path under Resources.
	/// </summary>
	public static class Loader
	{
		public static Object Load(string path)
		{
			Logger.Debug("load " + path);
			return Resources.Load(path);
		}
	}
}
