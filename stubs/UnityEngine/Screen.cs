// Stand-in for Unity's Screen: the device's display, 1280x720 pixels.
namespace UnityEngine
{
	public sealed class Screen
	{
		private static readonly int s_Width = 1280;
		private static readonly int s_Height = 720;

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
	}
}
