using UnityEngine;

namespace DradaVel
{
	/// <summary>
	/// The loading screens shown over the game, topmost last. Pop takes the topmost one off the
	/// screen once the game under it is ready.
	/// </summary>
	public static class LoadingScreen
	{
		public static void Pop()
		{
			Object[] views = Object.FindObjectsOfType(typeof(LoadingView));
			if (views.Length > 0)
			{
				((LoadingView)views[views.Length - 1]).camera.enabled = false;
				Logger.Debug("loading screen popped");
			}
		}
	}
}
