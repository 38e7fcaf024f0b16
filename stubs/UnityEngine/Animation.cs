// Stand-in for Unity's legacy Animation: a list of AnimationStates, one per clip, that play and
// stop. Times follow game time (see AnimationState); nothing is posed, so Sample does nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		private List<AnimationState> m_States = new List<AnimationState>();
		private WrapMode m_WrapMode;
		private AnimationCullingType m_CullingType;

		internal bool Animating
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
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

		/// <summary>Would pose the object at the current times; there is no pose here.</summary>
		public void Sample()
		{
		}
	}
}
