// Stand-in for Unity's AudioListener: the ears of the scene; keeps the master volume and pause.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		private static float s_Volume = 1f;
		private static bool s_Pause;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}

		public static bool pause
		{
			get { return s_Pause; }
			set { s_Pause = value; }
		}
	}
}
