// Stand-in for Unity's AudioClip: a sound's name; there are no samples to hear, so its length is 0.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private AudioClip()
		{
			name = string.Empty;
		}

		/// <summary>Seconds.</summary>
		public float length
		{
			get { return 0f; }
		}
	}
}
