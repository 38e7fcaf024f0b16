// Stand-in for Unity's AudioSource: plays a clip silently. The play position follows game time
// (Time.time times pitch); a clip that is not looped stops once its length has passed, and never
// before the frame after Play, so a placeholder clip of no length plays for one frame. A disabled
// source, or one on an inactive object, stops.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool m_Loop;
		private bool m_Mute;
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_Stamp;
		private int m_StartFrame;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				Advance();
				m_Pitch = value;
			}
		}

		public bool loop
		{
			get { return m_Loop; }
			set
			{
				Advance();
				m_Loop = value;
			}
		}

		public bool mute
		{
			get { return m_Mute; }
			set { m_Mute = value; }
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_Playing && !m_Paused;
			}
		}

		/// <summary>Starts the clip from its beginning, or goes on after Pause.</summary>
		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			if (!m_Paused)
			{
				m_Time = 0f;
			}
			m_Playing = true;
			m_Paused = false;
			m_Stamp = Time.time;
			m_StartFrame = Time.frameCount;
		}

		public void Pause()
		{
			Advance();
			if (m_Playing)
			{
				m_Paused = true;
			}
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		// Brings the play position up to the game's time.
		private void Advance()
		{
			float now = Time.time;
			if (m_Playing && (!enabled || gameObject == null || !gameObject.activeInHierarchy))
			{
				Stop();
			}
			if (m_Playing && !m_Paused)
			{
				float length = m_Clip != null ? m_Clip.length : 0f;
				if (now > m_Stamp)
				{
					m_Time += (now - m_Stamp) * m_Pitch;
				}
				if (m_Loop)
				{
					if (length > 0f)
					{
						m_Time %= length;
					}
				}
				else if (m_Time >= length && Time.frameCount > m_StartFrame)
				{
					Stop();
				}
			}
			m_Stamp = now;
		}
	}
}
