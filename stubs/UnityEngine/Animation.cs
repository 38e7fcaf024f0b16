// Stand-in for Unity's legacy Animation: a list of AnimationStates, one per clip, that play,
// blend and stop. Times follow game time (see AnimationState); nothing is posed, so Sample does
// nothing. Fades are not spread over time: CrossFade and Blend set the weights at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_States = new List<AnimationState>();
		private AnimationClip m_Clip;
		private bool m_PlayAutomatically = true;
		private WrapMode m_WrapMode;
		private AnimationCullingType m_CullingType;

		internal bool Animating
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		/// <summary>The default clip; it is one of the animations, as in Unity.</summary>
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && GetClip(value.name) == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		public bool playAutomatically
		{
			get { return m_PlayAutomatically; }
			set { m_PlayAutomatically = value; }
		}

		/// <summary>Setting it sets every state's wrap mode too.</summary>
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set
			{
				m_WrapMode = value;
				foreach (AnimationState state in m_States)
				{
					state.SetWrapMode(value);
				}
			}
		}

		public AnimationCullingType cullingType
		{
			get { return m_CullingType; }
			set { m_CullingType = value; }
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			m_States.RemoveAll(delegate(AnimationState s) { return s.name == clipName; });
		}

		public void RemoveClip(AnimationClip clip)
		{
			m_States.RemoveAll(delegate(AnimationState s) { return s.clip == clip; });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		public int GetClipCount()
		{
			return m_States.Count;
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		/// <summary>
		/// Plays the named animation at full weight and stops the others of its layer. One that is
		/// already playing goes on from where it is.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			StopLayer(state);
			if (!state.enabled)
			{
				state.time = 0f;
				state.enabled = true;
			}
			state.weight = 1f;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Blend(string animation)
		{
			Blend(animation, 1f, 0.3f);
		}

		public void Blend(string animation, float targetWeight)
		{
			Blend(animation, targetWeight, 0.3f);
		}

		/// <summary>Plays the named animation at the given weight alongside the others.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return;
			}
			if (!state.enabled)
			{
				state.time = 0f;
				state.enabled = true;
			}
			state.weight = targetWeight;
		}

		private void StopLayer(AnimationState playing)
		{
			foreach (AnimationState state in m_States)
			{
				if (state != playing && state.layer == playing.layer)
				{
					Stop(state);
				}
			}
		}

		private static void Stop(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
			state.weight = 0f;
		}

		public void Stop()
		{
			foreach (AnimationState state in m_States)
			{
				Stop(state);
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				Stop(state);
			}
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_States)
			{
				state.time = 0f;
			}
		}

		/// <summary>Would pose the object at the current times; there is no pose here.</summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}
	}
}
