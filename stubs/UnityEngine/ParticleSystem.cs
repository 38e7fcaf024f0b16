// Stand-in for Unity's (Shuriken) ParticleSystem: plays, pauses and stops silently; no particles
// are counted, so Clear has nothing to do. Its time follows game time and, as the system loops,
// starts over after its duration. Play, Stop, Pause and Simulate reach the particle systems of the
// children too unless asked not to.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private float m_Duration = 5f;
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_Stamp;

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_Playing && !m_Paused;
			}
		}

		/// <summary>Seconds into the system's duration.</summary>
		public float time
		{
			get
			{
				Advance();
				return m_Time;
			}
			set
			{
				Advance();
				m_Time = value;
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			Advance();
			if (!m_Playing && !m_Paused)
			{
				m_Time = 0f;
			}
			m_Playing = true;
			m_Paused = false;
			if (withChildren)
			{
				foreach (ParticleSystem child in Children())
				{
					child.Play(false);
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			if (withChildren)
			{
				foreach (ParticleSystem child in Children())
				{
					child.Stop(false);
				}
			}
		}

		public void Pause(bool withChildren)
		{
			Advance();
			m_Paused = true;
			if (withChildren)
			{
				foreach (ParticleSystem child in Children())
				{
					child.Pause(false);
				}
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
		}

		public void Simulate(float t)
		{
			Simulate(t, true);
		}

		/// <summary>Moves the system on by t seconds and leaves it paused there.</summary>
		public void Simulate(float t, bool withChildren)
		{
			Advance();
			m_Time += t;
			m_Playing = true;
			m_Paused = true;
			if (withChildren)
			{
				foreach (ParticleSystem child in Children())
				{
					child.Simulate(t, false);
				}
			}
		}

		private List<ParticleSystem> Children()
		{
			List<ParticleSystem> list = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
			list.Remove(this);
			return list;
		}

		// Brings the time up to the game's time.
		private void Advance()
		{
			float now = Time.time;
			if (m_Playing && !m_Paused && now > m_Stamp)
			{
				m_Time += now - m_Stamp;
				if (m_Time >= m_Duration)
				{
					m_Time %= m_Duration;
				}
			}
			m_Stamp = now;
		}
	}
}
