// Stand-in for UnityEditor's MenuItem and EditorApplication: the editor is not there, so a menu
// item is only a mark, and "entering play mode" and "opening a scene" are kept as state.
using System;

namespace UnityEditor
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class MenuItem : Attribute
	{
		public string menuItem;
		public bool validate;
		public int priority;

		public MenuItem(string itemName) : this(itemName, false)
		{
		}

		public MenuItem(string itemName, bool isValidateFunction) : this(itemName, isValidateFunction, 1000)
		{
		}

		public MenuItem(string itemName, bool isValidateFunction, int priority)
		{
			this.menuItem = itemName;
			this.validate = isValidateFunction;
			this.priority = priority;
		}
	}

	public sealed class EditorApplication
	{
		private static bool s_IsPlaying;
		private static string s_CurrentScene = string.Empty;

		public static bool isPlaying
		{
			get { return s_IsPlaying; }
			set { s_IsPlaying = value; }
		}

		public static string currentScene
		{
			get { return s_CurrentScene; }
		}

		public static bool OpenScene(string path)
		{
			s_CurrentScene = path;
			return true;
		}
	}
}
