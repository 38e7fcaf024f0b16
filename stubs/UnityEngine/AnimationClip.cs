// Stand-in for Unity's AnimationClip: a named clip with a length and a wrap mode; it holds no
// curves, so each (a placeholder) lasts 1 second.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		private float m_Length = 1f;
		private WrapMode m_WrapMode;

		public AnimationClip()
		{
			name = string.Empty;
		}

		/// <summary>Seconds.</summary>
		public float length
		{
			get { return m_Length; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}
	}
}
