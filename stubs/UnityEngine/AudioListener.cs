// Stand-in for Unity's AudioListener: the ears of the scene; keeps the master volume.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		private static float s_Volume = 1f;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}
	}
}
