// Stand-in for Unity's AnimationState: one clip's place in an Animation. While enabled on an
// enabled Animation of an active object its time follows game time (Time.time times speed); a
// clip that neither loops, ping-pongs nor clamps forever stops at its end and rewinds.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal Animation m_Animation;
		private AnimationClip m_Clip;
		private string m_Name;
		private bool m_Enabled;
		private float m_Time;
		private float m_Stamp;
		private float m_Speed = 1f;
		private float m_Weight;
		private int m_Layer;
		private WrapMode m_WrapMode;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_Animation = animation;
			m_Clip = clip;
			m_Name = name;
			m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public string name
		{
			get { return m_Name; }
		}

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float length
		{
			get { return m_Clip != null ? m_Clip.length : 0f; }
		}

		public bool enabled
		{
			get
			{
				Advance();
				return m_Enabled;
			}
			set
			{
				Advance();
				m_Enabled = value;
			}
		}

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

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		public float weight
		{
			get { return m_Weight; }
			set { m_Weight = value; }
		}

		public int layer
		{
			get { return m_Layer; }
		}

		/// <summary>The clip's wrap mode, unless set here; Default means the Animation's.</summary>
		public WrapMode wrapMode
		{
			get { return m_WrapMode != WrapMode.Default ? m_WrapMode : m_Animation.wrapMode; }
			set { m_WrapMode = value; }
		}

		// Brings the time up to the game's time.
		internal void Advance()
		{
			float now = Time.time;
			if (m_Enabled && now > m_Stamp && m_Animation.Animating)
			{
				m_Time += (now - m_Stamp) * m_Speed;
				WrapMode mode = wrapMode;
				if (mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && (m_Speed >= 0f ? m_Time >= length : m_Time <= 0f))
				{
					m_Enabled = false;
					m_Time = 0f;
				}
			}
			m_Stamp = now;
		}
	}
}
