// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutOption): keeps its colour
// and skin; controls draw nothing and nobody clicks them, so buttons answer false and fields
// give back their value.
namespace UnityEngine
{
	public class GUI
	{
		private static Color s_Color = Color.white;
		private static GUISkin s_Skin;

		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static GUISkin skin
		{
			// This stub gives null until a skin is set, where Unity gives its built-in default
			// skin.
			get { return s_Skin; }
			set { s_Skin = value; }
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption(width);
		}
	}

	public sealed class GUILayoutOption
	{
		internal float value;

		internal GUILayoutOption(float value)
		{
			this.value = value;
		}
	}
}
