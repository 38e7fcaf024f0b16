// Stand-in for Unity's Screen: the device's display, 1280x720 pixels unless SetResolution
// changes it.
namespace UnityEngine
{
	public sealed class Screen
	{
		private static int s_Width = 1280;
		private static int s_Height = 720;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		/// <summary>Pixels per inch of a 4.7 inch 1280x720 phone.</summary>
		public static float dpi
		{
			get { return 320f; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}
}
