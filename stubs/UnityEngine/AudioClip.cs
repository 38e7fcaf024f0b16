// Stand-in for Unity's AudioClip: a sound's name and length; there are no samples to hear.
// Placeholder clips from Resources have no samples, so their length is 0.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private int m_Samples;
		private int m_Channels = 1;
		private int m_Frequency = 44100;

		private AudioClip()
		{
			name = string.Empty;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}

		/// <summary>Seconds.</summary>
		public float length
		{
			get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
		}

		public int samples
		{
			get { return m_Samples; }
		}

		public int channels
		{
			get { return m_Channels; }
		}

		public int frequency
		{
			get { return m_Frequency; }
		}
	}
}
