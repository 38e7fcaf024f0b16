using UnityEngine;

namespace DradaVel
{
	/// <summary>
	/// The framework's log: messages go to the Unity log with a "[DradaVel]" prefix.
	/// </summary>
	public static class Logger
	{
		public static void Debug(string message)
		{
			UnityEngine.Debug.Log("[DradaVel] " + message);
		}
	}
}
