// Stand-in for Unity's AnimationClip: a named clip with a length and a wrap mode; it holds no
// curves. A clip made without a length (a placeholder) lasts 1 second.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		private float m_Length = 1f;
		private float m_FrameRate = 30f;
		private WrapMode m_WrapMode;

		public AnimationClip()
		{
			name = string.Empty;
		}

		/// <summary>Seconds. Settable here, as the stand-in has no curves to measure.</summary>
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}

		public float frameRate
		{
			get { return m_FrameRate; }
			set { m_FrameRate = value; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}
	}
}
